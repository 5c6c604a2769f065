/*
 * One selectable avatar item: SetPartImage stores its sprite and type, and ChangeAvatarPart passes
 * that sprite to Avatar.instance for hair items only.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarPart : MonoBehaviour
{
	public Image partImage;
	public EnumHelpers.AvatarPartTypes partType;

	public void SetPartImage(Sprite sprite, EnumHelpers.AvatarPartTypes partType)
	{
		partImage.sprite = sprite;
		this.partType = partType;
	}

	public void ChangeAvatarPart()
	{
		if (partType == EnumHelpers.AvatarPartTypes.Hair)
		{
			Avatar.instance.ChangeHair(partImage.sprite);
		}
	}
}
