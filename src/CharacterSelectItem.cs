/*
 * Component holding one entry's character index and an Image reference, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectItem : MonoBehaviour {

    public int characterIndex;
    public Image characterImage;
}
