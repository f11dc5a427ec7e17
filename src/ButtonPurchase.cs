/*
 * Buy button for one upgrade level of a shop selection.
 */
using UnityEngine;

public class ButtonPurchase : MonoBehaviour
{
	public GameObject selection;
	public int level;
	
	void OnClick ()
	{
		// level is 1-based. If that level's padlock sprite is inactive, a confirmation opens;
		// otherwise a warning opens.
		if (!selection.GetComponent<ShopSelectionButton>().spritesPadlock[level-1].active)
		{
			selection.GetComponent<ShopSelectionButton>().OpenConfirmation(level);
		}
		else
		{
			selection.GetComponent<ShopSelectionButton>().OpenWarning(level);
		}
	}
}
