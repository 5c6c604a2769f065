/*
 * Assigns character sprites on enable and stores the tapped character statically before opening
 * the opponent finder menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelectManager : MonoBehaviour
{
    public List<CharacterSelectItem> allCharacters;
    public List<Sprite> allCharacterSprites;

    public static CharacterSelectItem selectedCharacter;
    void OnEnable()
    {
        for (int i = 0; i < allCharacters.Count; i++)
        {
            // Pairs by index, so allCharacterSprites needs at least as many entries as
            // allCharacters.
            allCharacters[i].characterImage.sprite = allCharacterSprites[i];
        }
    }

    public void Select(CharacterSelectItem character)
    {
        selectedCharacter = character;
        OnlineMenuManager.instance.GoToOpponentFinderMenu();
    }


}
