/*
 * Switches a character's visible clothing, hair, beard and eye objects by activating the matching
 * GameObjects in each group and deactivating the rest. Hair and beard arrays hold four colours per
 * style, so the active index is style * 4 + (colour - 1), with hairColorNum running from 1 to 4.
 * Because of this, changing the colour also refreshes the beard. Awake caches the Character, whose
 * CharacterType decides which outfit set, hair range and start values apply.
 */
using UnityEngine;

public class CharacterOutfit : MonoBehaviour
{
    [Header("Outfits")]
    public GameObject[] Dress1Outfit;
    public GameObject[] Dress2Outfit;
    public GameObject[] Pijama1Outfit;
    public GameObject[] Pijama2Outfit;
    public GameObject[] Shirt1Outfit;
    public GameObject[] Shirt2Outfit;
    public GameObject Diaper1;
    public GameObject Diaper2;
    public GameObject Diaper3;

    [Header("Beard")]
    public GameObject[] Beards;

    [Header("Hair")]
    public GameObject[] HairCuts;

    [Header("Eye Colors")]
    public GameObject[] EyeColors;

    private Character character;

    private const int maxBeards = 3;
    private const int maxHairs = 5;
    private const int maxBabyHairs = 2;
    private int numBeard;
    private int hairNum;
    private int hairColorNum = 1;

    public void ChangeOutfit(OutfitType outfit)
    {
        // CharacterType is tested as flags: any bit shared with Any_GrownUp selects the clothing
        // arrays. Types that are neither these nor Baby leave the outfit unchanged.
        if ((character.CharacterType & CharacterType.Any_GrownUp) > 0)
        {
            for (int i = 0; i < Dress1Outfit.Length; i++)
            {
                Dress1Outfit[i].SetActive(outfit == OutfitType.DRESS1);
            }

            for (int i = 0; i < Dress2Outfit.Length; i++)
            {
                Dress2Outfit[i].SetActive(outfit == OutfitType.DRESS2);
            }

            for (int i = 0; i < Pijama1Outfit.Length; i++)
            {
                Pijama1Outfit[i].SetActive(outfit == OutfitType.PIJAMA1);
            }

            for (int i = 0; i < Pijama2Outfit.Length; i++)
            {
                Pijama2Outfit[i].SetActive(outfit == OutfitType.PIJAMA2);
            }

            for (int i = 0; i < Shirt1Outfit.Length; i++)
            {
                Shirt1Outfit[i].SetActive(outfit == OutfitType.SHIRT1);
            }

            for (int i = 0; i < Shirt2Outfit.Length; i++)
            {
                Shirt2Outfit[i].SetActive(outfit == OutfitType.SHIRT2);
            }

            character.characterOutfit = outfit;
        }
        else if (character.CharacterType == CharacterType.Baby)
        {
            Diaper1.SetActive(outfit == OutfitType.DIAPER1);
            Diaper2.SetActive(outfit == OutfitType.DIAPER2);
            Diaper3.SetActive(outfit == OutfitType.DIAPER3);

            character.characterOutfit = outfit;
        }
    }

    public void ToggleBeard(bool isRandom = false)
    {
        if (character.CharacterType == CharacterType.Adult_Male)
        {
            // A random call resets to beard style 0; otherwise styles cycle 0, 1, 2, 0.
            if (isRandom)
            {
                numBeard = 0;
            }
            else
            {
                numBeard++;
            }

            if (numBeard >= maxBeards)
            {
                numBeard = 0;
            }

            UpdateBeardView();
        }
    }

    public void SetRandomEyeColor()
    {
        // Integer Random.Range excludes the upper bound, so any index of EyeColors can be picked
        // and exactly that one is shown.
        int eye = Random.Range(0, EyeColors.Length);
        for (int i = 0; i < EyeColors.Length; i++)
        {
            EyeColors[i].SetActive(eye == i);
        }
    }

    private void UpdateBeardView()
    {
        // Example: beard style 2 with colour 3 gives 2 * 4 + 3 - 1 = 10. If no index matches,
        // every beard is hidden.
        int newBeardNum = numBeard * 4 + hairColorNum - 1;
        for (int i = 0; i < Beards.Length; i++)
        {
            Beards [i].SetActive(i == newBeardNum);
        }
    }

    public void ToggleHairCut(bool isStart = false)
    {
        // Start values: adults use style 5, Kid_Male 0, Kid_Female 4 and Baby a random 0 or 1.
        // Other types keep their previous hairNum.
        if (isStart)
        {
            if (character.CharacterType == CharacterType.Adult_Male)
            {
                hairNum = 5;
            }
            else if (character.CharacterType == CharacterType.Adult_Female)
            {
                hairNum = 5;
            }
            else if (character.CharacterType == CharacterType.Kid_Male)
            {
                hairNum = 0;
            }
            else if (character.CharacterType == CharacterType.Kid_Female)
            {
                hairNum = 4;
            }
            else if (character.CharacterType == CharacterType.Baby)
            {
                hairNum = Random.Range(0, maxBabyHairs);
            }
        }
        else
        {
            hairNum++;
        }

        // Grown-up types wrap only after exceeding maxHairs, so styles 0 through 5 are all
        // reachable. Babies wrap at maxBabyHairs, giving only 0 and 1.
        if ((character.CharacterType & CharacterType.Any_GrownUp) > 0 && hairNum > maxHairs)
        {
            hairNum = 0;
        }
        else if (character.CharacterType == CharacterType.Baby && hairNum >= maxBabyHairs)
        {
            hairNum = 0;
        }

        // Example: style 5 with colour 3 gives 5 * 4 + 3 - 1 = 22.
        int newHairNum = hairNum * 4 + hairColorNum - 1;
        for (int i = 0; i < HairCuts.Length; i++)
        {
            HairCuts [i].SetActive(i == newHairNum);
        }
    }

    public void ToggleHairColor(bool isStart = false)
    {
        // At start, grown-up types take colour 3 and Baby colour 1; other types keep the current
        // value.
        if (isStart)
        {
            if ((character.CharacterType & CharacterType.Any_GrownUp) > 0)
            {
                hairColorNum = 3;
            }
            else if (character.CharacterType == CharacterType.Baby)
            {
                hairColorNum = 1;
            }
        }
        else
        {
            hairColorNum++;
        }

        if (hairColorNum > 4)
        {
            hairColorNum = 1;
        }

        int newHairNum = hairNum * 4 + hairColorNum - 1;
        for (int i = 0; i < HairCuts.Length; i++)
        {
            HairCuts [i].SetActive(i == newHairNum);
        }

        // The beard uses the same colour offset, so it is shown again in the new colour.
        UpdateBeardView();
    }

    void Awake()
    {
        // ChangeOutfit and the toggle methods read character, so they depend on Awake having run.
        character = GetComponent<Character>();
    }
}
