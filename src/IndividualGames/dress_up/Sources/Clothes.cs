/*
 * Lets an item of clothing be dropped on a character to swap outfits with them. On a valid drop,
 * ChangeClothes gives the character this item's outfit and stores the character's old outfit in
 * the item. UpdateView then shows the one child object that matches the stored outfit. The drop
 * also plays particles, a success sound and, for a standing character, a dress animation followed
 * half a second later by a voice line for that character type.
 */
using DG.Tweening;
using ZenraNia;
using UnityEngine;

public class Clothes : InteractableWithCharacter {
	public OutfitType outfitType;
	public CharacterType characterType;

    [Header ("View")]
    public GameObject Shirt1;
    public GameObject Shirt2;
    public GameObject Dress1;
    public GameObject Dress2;
    public GameObject Pijama1;
    public GameObject Pijama2;

	public Interactable interactable;

    /// <summary>
    /// Hovering a character over this item has no effect.
    /// </summary>
    public override void OnDraggingOverCharacter (Character character) {        
    }

    public override void OnDraggingExitCharacter (Character character) {        
    }
    
    public override bool OnReleasedOnCharacter (Character character) {
        // characterType is tested as a bit mask: the drop counts when it shares any bit with the
        // character's type and the character is not sleeping.
        if ((characterType & character.CharacterType) > 0 && !character.isSleeping) {            
            ChangeClothes (character);
            
			// World to screen pixels, raised so the particles appear above the character: 50
			// pixels for the Any_Adult mask and 10 pixels for any other.
			Vector3 pos = Camera.main.WorldToScreenPoint (character.transform.position);

			if (characterType == CharacterType.Any_Adult) {
				pos.y += 50;
			} else {
				pos.y += 10;
			}

            EffectsController.instance.ShowSuccessParticles (pos);
            GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnSuccess, SoundKitChannel.SFX_CHANNEL);

            // Lying or sitting characters still change clothes but get no dress animation and no
            // voice.
            if (!character.isLying && !character.isSitting) {
                character.characterAnimation.ShowAnimation (CharacterAnimation.DRESS);
             
                DOTween.Sequence ()
                    .AppendInterval (0.5f)
                    .AppendCallback(()=>{
                        PlayCharacterVoice (character);
                    });
            }
		}

		// Returns false on every path, whether or not the clothes were changed.
		return false;
	}

    /// <summary>
    /// Swaps outfits: if the character wore PIJAMA1 and this item held DRESS2, the character gets
    /// DRESS2 and the item now shows PIJAMA1.
    /// </summary>
    public void ChangeClothes (Character character) {
        OutfitType previousOutfit = character.characterOutfit;

        character.GetComponent<CharacterOutfit>().ChangeOutfit(outfitType);
        outfitType = previousOutfit;
        UpdateView ();
    }
    
    private void PlayCharacterVoice (Character character) {
        // Only single-type values have a voice. A combined mask value matches no case and stays
        // silent.
        switch (character.CharacterType) {
            case CharacterType.Adult_Male:
                GameManager.instance.soundKit.PlayClip (SceneSound.instance.FatherChangeClothes, SoundKitChannel.VOICE_CHANNEL);
                break;
            
            case CharacterType.Adult_Female:
                GameManager.instance.soundKit.PlayClip (SceneSound.instance.MotherChangeClothes, SoundKitChannel.VOICE_CHANNEL);
                break;

            case CharacterType.Kid_Male:
                GameManager.instance.soundKit.PlayClip (SceneSound.instance.SonChangeClothes, SoundKitChannel.VOICE_CHANNEL);
                break;
                
            case CharacterType.Kid_Female:
                GameManager.instance.soundKit.PlayClip (SceneSound.instance.DaughterChangeClothes, SoundKitChannel.VOICE_CHANNEL);
                break;
                
            case CharacterType.Baby:
                GameManager.instance.soundKit.PlayClip (SceneSound.instance.BabyChangeClothes, SoundKitChannel.VOICE_CHANNEL);
                break;
        }
    }

    private void UpdateView () {
        // At most one view object is active. An outfit value that matches none of the six hides
        // them all.
        Shirt1.SetActive(outfitType == OutfitType.SHIRT1);
        Shirt2.SetActive(outfitType == OutfitType.SHIRT2);
        Dress1.SetActive(outfitType == OutfitType.DRESS1);
        Dress2.SetActive(outfitType == OutfitType.DRESS2);
        Pijama1.SetActive(outfitType == OutfitType.PIJAMA1);
        Pijama2.SetActive(outfitType == OutfitType.PIJAMA2);
    }
    
	private void Start () {
        UpdateView ();
	}
}
