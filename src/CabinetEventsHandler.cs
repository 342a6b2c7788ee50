/*
 * Turns a tap on a cabinet control into notifications, chosen by the tapped GameObject's name:
 * close, the page buttons, or one of ten redemption buttons.
 */
using UnityEngine;

[System.Serializable]
public class CabinetEventsHandler : MonoBehaviour
{
    public virtual void OnClick() 
    {
        OnTap();
    }

    public virtual void OnTap() 
    {
        string name = transform.gameObject.name;
        // Names outside the listed cases do nothing.
        switch (name) 
        {
            case "close-btn":
                NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
                break;
            case "prev-btn":
            case "next-btn":
                // The button's own name is the payload that Cabinet.PrizeCabinetEventHandler
                // compares against.
                NotificationCenter.DefaultCenter().PostNotification(this, "PrizeCabinetEventHandler", gameObject.name);
                break;
            case "redemption_101":
            case "redemption_102":
            case "redemption_103":
            case "redemption_104":
            case "redemption_105":
            case "redemption_106":
            case "redemption_107":
            case "redemption_108":
            case "redemption_109":
            case "redemption_110":
                // Only a button tagged Enabled redeems. Its tag is set to Disabled before the
                // redeem notice, so a second tap is ignored until something retags it.
                if (gameObject.transform.tag == "Enabled") 
                {
                    if (PlayerPrefs.GetInt(Constants.SOUND, 1) == 1)
                        NotificationCenter.DefaultCenter().PostNotification(this, "PlayRedeemSound");

                    gameObject.transform.tag = "Disabled";
                    // For "redemption_105" the split gives "105", which RedeemPrize receives as a
                    // string.
                    string[] redeemBtnArr = name.Split('_');
                    NotificationCenter.DefaultCenter().PostNotification(this, "RedeemPrize", redeemBtnArr[1]); 
                    NotificationCenter.DefaultCenter().PostNotification(this, "UpdateLabels");
                }
                break;            
        }
    }
}
