/*
 * Shows the player's counts for each prize set and enables a set's redemption button when all four
 * parts are held. Start reads the set IDs from metadata and fills in the redeem descriptions. It
 * then calls UpdateLabels, which switches prizes to the player's collection; UpdateLabels also
 * reruns on each UpdateLabels notification.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PrizeCounts : MonoBehaviour
{
    /// <summary>
    /// Holds the distinct set IDs, each being the part of a metadata key before the comma, in
    /// sorted order.
    /// </summary>
    public System.Collections.ArrayList prizeArray = new System.Collections.ArrayList();
    /// <summary>
    /// Four labels per set, in set order: part j of set i uses label 4*i + j - 1, so ten sets fill
    /// all 40.
    /// </summary>
    public UILabel[] labelArray = new UILabel[40];
    public UISprite[] btnArray = new UISprite[10];
    public UIImageButton[] redemptionBtnArray = new UIImageButton[10];
    public GameObject[] prizeButtons = new GameObject[10];
    public int labelIndex = 0;
    public System.Collections.Hashtable prizes;
    public UILabel[] redeemMsgLabels = new UILabel[10];

    public virtual void Start() 
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "AnimateButton");
        NotificationCenter.DefaultCenter().AddObserver(this, "UpdateLabels");
        prizes = MetaDataController.GetMetaDataController().GetMetaDataInstance().GetPrizeItems();
        System.Collections.IEnumerator enumerator = prizes.GetEnumerator();
        while (enumerator.MoveNext()) 
        {
            System.Collections.DictionaryEntry pair = ((System.Collections.DictionaryEntry)(enumerator.Current));
            // ","[0] is the ',' character, so a key like "103,2" gives set "103".
            string[] keyArr = (pair.Key.ToString().Split(","[0]));
            if (!prizeArray.Contains(keyArr[0])) 
                prizeArray.Add(keyArr[0]);
        }
        prizeArray.Sort();
        
        // Order matters: SetRedeemText reads prizes while it still holds the metadata, before
        // UpdateLabels replaces it with the player's prizes.
        SetRedeemText();
        UpdateLabels();
    }

    public virtual void UpdateLabels() 
    {
        labelIndex = 0;
        int prizeCount = 0;
        prizes = GameStateController.GetGameStateController().GetPrizes();
        for (int i = 0; i < prizeArray.Count; i++) 
        {
            prizeCount = 0;
            for (int j = 1; j < 5; j++)
            {
                // Looks up the key "set,part" for parts 1 to 4; a missing part shows 0.
                if (prizes.Contains(prizeArray[i].ToString() + "," + j)) 
                {
					PrizeItem p = (PrizeItem)prizes[prizeArray[i].ToString() + "," + j];
                    labelArray[labelIndex].text = string.Empty + p.GetCount();
                    prizeCount++;
                }
                else 
                {
                    labelArray[labelIndex].text = "0";
                }
                labelIndex++;
            }
            //Enable or Disable redemption button
            if (prizeCount == 4) 
            {
                // A set counts as complete when all four keys exist, whatever their counts.
                // Complete sets get depth 4 and the Enabled tag on their redemption button; others
                // get depth 0 and Disabled.
                btnArray[i].depth = 4;
                redemptionBtnArray[i].tag = "Enabled";
            }
            else 
            {
                btnArray[i].depth = 0;
                redemptionBtnArray[i].tag = "Disabled";
            }
        }
    }

    public virtual void SetRedeemText() 
    {
        for (int i = 0; i < prizeArray.Count; i++) 
        {
           // Each set's description comes from its part 1 entry.
           PrizeItem p = (PrizeItem)prizes[prizeArray[i] + "," + 1];
            redeemMsgLabels[i].text = p.GetBonusDescription();
        }
    }

    public virtual void AnimateButton(Notification notification) 
    {
        int index = (int)notification.data;
        // The index is used as posted, and the button pulses for 3 s.
        iTween.PunchScale(prizeButtons[index], iTween.Hash("time", 3, "x", 1.2f, "y", 1.2f));
    }
}
