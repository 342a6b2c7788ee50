/*
 * Fills the coin shop's four offer slots from MetaDataController, at Start and whenever an
 * UpdateLabels notification is posted. Slot i shows the in-app item with display order i.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;


[Serializable]
public class UpdateCoinShopLabels : MonoBehaviour
{

	public UILabel[] labels;
	
	public UILabel[] tags;
	
	public UISprite[] saleTag;
	
	public UIImageButton[] buttons;
	
	public UpdateCoinShopLabels() 
    {
        this.labels = new UILabel[] { null, null, null, null };
        this.tags = new UILabel[] { null, null, null, null };
        this.saleTag = new UISprite[] { null, null, null, null };
        this.buttons = new UIImageButton[] { null, null, null, null, null, null, null };
	}

	public virtual void Start()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "UpdateLabels");
		UpdateLabels();
	}

	public virtual void UpdateLabels()
	{
		MetaDataController metaDataController = MetaDataController.GetMetaDataController();
		string temp = string.Empty;
		int rewardAmount = 0;
		InAppItem inAppItem = null;
		for (int i = 0; i < 4; i++)
		{
			inAppItem = metaDataController.GetInAppItemForDisplayOrder(i);
			// A slot with no item is skipped and keeps whatever it showed before; a reward of zero
			// or less likewise leaves its label unchanged.
			if (inAppItem != null)
			{
				rewardAmount = inAppItem.GetRewardAmount();
				if (rewardAmount > 0)
				{
                    labels[i].text = "get " + rewardAmount + "\nDonuts";
				}
				if (inAppItem.IsSaleEnabled() != 0)
				{
					saleTag[i].enabled = true;
				}
				else
				{
					saleTag[i].enabled = false;
				}
				if (i == 0)
				{
					tags[i].text = string.Empty;
				}
				else
				{
					// Slot 0 never touches buttons. For slots 1 to 3, the extra volume as text
					// picks between buttons i and i+3. For example, slot 2 with 20 shows '20%',
					// enables buttons[2] and disables buttons[5]. Text containing 'undefined' does
					// the reverse and leaves the tag as it was.
					temp = string.Empty + inAppItem.GetExtraVolume();
					if (!temp.Contains("undefined"))
					{
						tags[i].text = temp + "%";
						buttons[i].enabled = true;
						buttons[i + 3].enabled = false;
					}
					else
					{
						buttons[i].enabled = false;
						buttons[i + 3].enabled = true;
					}
				}
			}
		}
	}
}
