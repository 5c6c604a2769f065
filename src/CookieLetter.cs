/*
 * Holds one letter and an active flag; setting Letter also writes it into LetterText, which
 * therefore must be assigned first.
 */
using TMPro;
using UnityEngine;

public class CookieLetter : MonoBehaviour
{
	public TextMeshPro LetterText;
	private char _letter;
	private bool _isActive;
	public char Letter
	{
		get { return _letter; }
		set { _letter = value; LetterText.text = _letter.ToString(); }
	}

	public bool IsActive
	{
		get { return _isActive; }
		set { _isActive = value; }
	}
}
