/*
 * Only the first Avatar to run Awake becomes the static instance, and ChangeHair swaps the sprite
 * on its hair renderer.
 */
using UnityEngine;

public class Avatar : MonoBehaviour
{
	public static Avatar instance;
	public SpriteRenderer hair;

	private void Awake()
	{
		// Later Avatars leave instance unchanged.
		if (instance == null)
		{
			instance = this;
		}
	}

	public void ChangeHair(Sprite sprite)
	{
		hair.sprite = sprite;
	}
}
