/*
 * Makes a draggable container that characters drink from and that can be refilled with water,
 * juice or tea. Each OnDraggingOverCharacter call on an eligible character drinks one unit, shows
 * the character's mouth and sets the liquid's y scale to drinkAmount/100. At the floor of 10 the
 * liquid is hidden. Refill shows the matching content object, scales the liquid to full over 0.5 s
 * and sets drinkAmount to 100, staying busy until the tween ends.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class InteractableDrinkable : InteractableWithCharacter
{
    public Transform contentGroup;

    public GameObject waterContent;
    public GameObject juiceContent;
    public GameObject teaContent;

    Interactable interactable;
    Character drinkingCharacter;
    DrinkTypes drinkType;

    bool isBusy;
    bool isDrinking;

    /// <summary>
    /// Fill level as a percent of the liquid's height: 10 counts as empty and 100 as full.
    /// </summary>
    int drinkAmount = 10;

    public override void OnDraggingOverCharacter(Character character)
    {
        // Babies, cats and sleeping characters never drink, and no one can drink while a refill
        // animation runs.
        if (character.CharacterType == CharacterType.Baby
            || character.CharacterType == CharacterType.Cat
            || isBusy || character.isSleeping)
            {
                return;
            }

        drinkingCharacter = character;

        Drink();     
    }

    public override void OnDraggingExitCharacter(Character character)
    {
        if (character.CharacterType != CharacterType.Baby && !isBusy)
        {
            isBusy = false;
            if (drinkingCharacter != null)
                drinkingCharacter.characterAnimation.SetMouthVisible(false);
            drinkingCharacter = null;
        }
        isDrinking = false;
    }  

    public bool Refill(DrinkTypes newDrink)
    {
        if (isBusy)
            return false;
        

        // True only if the content object for newDrink exists; every other content object is
        // switched off along the way.
        bool isValidRefill = false;
        if (waterContent != null)
        {
            waterContent.SetActive(newDrink == DrinkTypes.WATER);
            isValidRefill = (newDrink == DrinkTypes.WATER);
        }
        if (juiceContent != null)
        {
            juiceContent.SetActive(newDrink == DrinkTypes.JUICE);
            if (!isValidRefill)
                isValidRefill = (newDrink == DrinkTypes.JUICE);
        }
        if (teaContent != null)
        {
            teaContent.SetActive(newDrink == DrinkTypes.TEA);
            if (!isValidRefill)
                isValidRefill = (newDrink == DrinkTypes.TEA);
        }


        if (isValidRefill)
        {
            isBusy = true;
            contentGroup.gameObject.SetActive(true);
            drinkType = newDrink;
            contentGroup.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                isBusy = false;
            });
            drinkAmount = 100;

            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnLiquidRefill, ZenraNia.SoundKitChannel.SFX_CHANNEL);

            return true;
        }
        return false;
    }

    public bool CanBeRefilled()
    {
        // Refill is offered once fewer than 60 units remain, e.g. after 41 drinks from full (100 −
        // 41 = 59).
        if (drinkAmount < 60 && !isBusy)
            return true;
        return false;
    }

    void Drink()
    {
        // No drinking while the item is worn or while it is not being dragged.
        if (interactable.InteractableWearable != null && interactable.InteractableWearable.IsWeared)
            return;

        if(!interactable.DragAndDrop.IsDragging)
        {
            return;
        }

        drinkAmount--;

        // Resets to 10 so the level never stays below the empty mark.
        if (drinkAmount < 10)
        {
            isDrinking = false;
            drinkingCharacter.characterAnimation.SetMouthVisible(false);
            drinkAmount = 10;
        }
        else if (drinkingCharacter != null)
        {
            if (!isDrinking)
            {
                isDrinking = true;
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.CharacterDrinking, ZenraNia.SoundKitChannel.SFX_CHANNEL);
            }
            drinkingCharacter.characterAnimation.SetMouthVisible(true);
        }

        UpdateView();
    }

    void UpdateView()
    {
        // For example, a drinkAmount of 55 gives a y scale of 0.55.
        contentGroup.localScale = new Vector3(1, drinkAmount * 0.01f, 1);

        if (drinkAmount <= 10)
        {
            contentGroup.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        interactable = GetComponent<Interactable>();

        UpdateView();
    }
}
