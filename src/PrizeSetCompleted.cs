/*
 * Opens the prize cabinet on the page that holds a finished set and pulses that set's button, in
 * response to OpenPrizeWindow notices carrying the set's item type.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PrizeSetCompleted : MonoBehaviour
{
    /// <summary>
    /// The display order of the ten sets; a set's position divided by 3 gives its cabinet page.
    /// </summary>
    private int[] redemptionSequence = new int[10];

    public virtual void Start() 
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OpenPrizeWindow");
        redemptionSequence[0] = 103;
        redemptionSequence[1] = 102;
        redemptionSequence[2] = 110;
        redemptionSequence[3] = 106;
        redemptionSequence[4] = 109;
        redemptionSequence[5] = 105;
        redemptionSequence[6] = 101;
        redemptionSequence[7] = 108;
        redemptionSequence[8] = 104;
        redemptionSequence[9] = 107;

    }

    public virtual IEnumerator OpenPrizeWindow(Notification notification) 
    {
        int itemType = (int)notification.data;
        int index = -1;
        for(int i=0; i< redemptionSequence.Length; i++)
        {
            if(redemptionSequence[i] == itemType)
            {
            index = i;
            break;
            }
        }
        if (index != -1)
        {
        // Three sets per page: 106 is at index 3, giving page 1, and 107 is at index 9, giving
        // page 3. An item type not in the list does nothing.
        int pageNumber = index / 3;
        NotificationCenter.DefaultCenter().PostNotification(this, "HideCoinPopup");
        NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
        NotificationCenter.DefaultCenter().PostNotification(this, "ShowPrizeCabinet");
        // A brief wait separates ShowPrizeCabinet from SetPage, and the 1 s wait matches the
        // cabinet's slide time before the button pulses.
        yield return new WaitForSeconds(0.01F);
        NotificationCenter.DefaultCenter().PostNotification(this, "SetPage", pageNumber);
        yield return new WaitForSeconds(1);
        NotificationCenter.DefaultCenter().PostNotification(this, "AnimateButton", index);
        }
        

    }
}
