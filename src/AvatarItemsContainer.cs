/*
 * Opens the item panel, hides the part buttons and, for the "hair" part, adds one AvatarPart copy
 * per hair sprite under itemsContainer.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarItemsContainer : MonoBehaviour
{
	public List<Sprite> hairSprites;
	public GameObject avatarPartsButtonsContainer;
	public AvatarPart avatarPart;
	public GameObject itemsContainer;

	public void FillItemsContainer(string avatarPart)
	{
		gameObject.SetActive(true);
		avatarPartsButtonsContainer.SetActive(false);
		// Only the exact string "hair" fills the panel; any other name shows it without adding
		// items.
		if (avatarPart == "hair")
		{
			FillContainerWith(hairSprites, EnumHelpers.AvatarPartTypes.Hair);
		}
	}

	private void FillContainerWith(List<Sprite> sprites, EnumHelpers.AvatarPartTypes partType)
	{
		// Earlier items are not removed, so each call adds another full set.
		foreach (var sprite in sprites)
		{
			AvatarPart itemPart = Instantiate(this.avatarPart, itemsContainer.transform, true);
			// Instantiate keeps world position and scale while parenting, so the local scale is
			// set back to 1 afterwards.
			itemPart.gameObject.transform.localScale = new Vector3(1, 1, 1);
			itemPart.SetPartImage(sprite, partType);
		}
	}
}
