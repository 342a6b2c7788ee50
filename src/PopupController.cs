/*
 * Shows the game's popups in response to four notifications. These are an escalating coin popup
 * for one, two, three or more banked coins, timed prize and level-up popups, and special coin
 * popups. For coin popups, the first notice starts the DisplayPopup coroutine, and each further
 * notice within its 3.5 s window advances currentPopup to the next sprite. When the window ends,
 * ProbabilityController is asked for a reward sized by the last sprite reached. A lucky special
 * coin instead cycles through five shuffled sprites and passes the landed sprite's coin type to
 * GameStateController.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PopupController : MonoBehaviour
{
    /// <summary>
    /// A value of -1 means no coin popup is showing; 0 to 3 index popupList, with 3 being coin
    /// attack.
    /// </summary>
    public int currentPopup = -1;
    public GameObject[] popupList = new GameObject[4];
    public GameObject popup;
    public GameObject prizePopup;
    public GameObject LevelUpPopup;
    public GameObject specialCoinPopup;
    public UISprite[] specialCoinPopupList = new UISprite[12];
    /// <summary>
    /// specialCoinPopupIndex is the sprite chosen for the current special coin;
    /// currentSpecialCoinDisplayed is the one shown last, which is hidden before the next is shown.
    /// </summary>
    private int specialCoinPopupIndex = 0;
    private int currentSpecialCoinDisplayed;
   

    /// <summary>
    /// Parallel to popupArr: ShuffleArray swaps both arrays at the same indices, so
    /// popupGameObjects[k] stays paired with popupArr[k]. Only the first five entries are shuffled.
    /// </summary>
    public GameObject[] popupGameObjects = new GameObject[6];
    private ProbabilityController probabilityController;
    private bool isLuckyAnimationRunning;
    /// <summary>
    /// Counts the animation ticks run so far, which is also the next popupArr index to show.
    /// </summary>
    private int luckyAnimationRepeatCount;
    private UISprite[] popupArr = new UISprite[5]; //for shuffling
    public AudioClip popupSound;
    public AudioClip luckyPopupSound;
    /// <summary>
    /// Set when the coin attack step has already generated its reward, so DisplayPopup skips its
    /// own.
    /// </summary>
    private bool coinAttack;

    public virtual void Start() 
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "DisplayCoinPopup");
        NotificationCenter.DefaultCenter().AddObserver(this, "DisplayPrizePopup");
        NotificationCenter.DefaultCenter().AddObserver(this, "DisplayLevelPopup");
        NotificationCenter.DefaultCenter().AddObserver(this, "DisplaySpecialCoinPopup");
       
        probabilityController = ProbabilityController.GetProbabilityController();
        // RomoveAnchor runs one second after Start.
        Invoke("RomoveAnchor", 1);

        // Builds popupArr from specialCoinPopupList, skipping indices 1, 3, 4, 6 and 7 and the
        // last two slots. Of the twelve sprites, one a special coin from 2,0 to 13,0, that leaves
        // indices 0, 2, 5, 8 and 9 for popupArr's five slots.
        for (int i = 0, j = 0; i < specialCoinPopupList.Length - 2; i++) 
        {
            switch (i) 
            {
                case 1: continue;
                case 3: continue;
                case 4: continue;
                case 6: continue;
                case 7: continue;
            }
            popupArr[j] = specialCoinPopupList[i];
            j++;
        }
    }

    /// <summary>
    /// Disables the UIAnchor on each of the four popups, leaving their positions to the iTween
    /// moves below.
    /// </summary>
    public virtual void RomoveAnchor() 
    {
        (popup.GetComponent("UIAnchor") as Behaviour).enabled = false;
        (prizePopup.GetComponent("UIAnchor") as Behaviour).enabled = false;
        (LevelUpPopup.GetComponent("UIAnchor") as Behaviour).enabled = false;
        (specialCoinPopup.GetComponent("UIAnchor") as Behaviour).enabled = false;
    }


    public virtual void DisplayCoinPopup(Notification notification) 
    {
        if (currentPopup == -1) 
        {
            // StartCoroutine runs DisplayPopup up to its first wait right away, which clears
            // coinAttack and starts the slide-in before currentPopup is set below.
            StartCoroutine(DisplayPopup());
            if (PlayerPrefs.GetInt(Constants.SOUND, 1) == 1)
                GetComponent<AudioSource>().PlayOneShot(popupSound);
        }

        // Each notice hides the previous sprite and moves one step up; at 3 no case matches, so
        // the popup stays on coin attack. For example, three notices within the window go -1, 0,
        // 1, 2, and the coroutine then requests a reward for 3 coins.
        switch (currentPopup) 
        {
            case -1: 
                currentPopup = 0; 
                break;
            case 0:   
                (popupList[0].GetComponent("UISprite") as Behaviour).enabled = false;
                currentPopup = 1; 
                break;
            case 1:
                (popupList[1].GetComponent("UISprite") as Behaviour).enabled = false;
                currentPopup = 2;
                Handheld.Vibrate();
                break;
            case 2:                 
                (popupList[2].GetComponent("UISprite") as Behaviour).enabled = false;
                currentPopup = 3;
                Handheld.Vibrate();
                probabilityController.GenerateRandomReward(4); //Spawn all prizes when it is coin attack
                // With coinAttack set, the coroutine does not issue a second reward when the
                // window ends.
                coinAttack = true;
                break;
        }
        (popupList[currentPopup].GetComponent("UISprite") as Behaviour).enabled = true;
    }

    private IEnumerator DisplayPopup() 
    {
        coinAttack = false;
        // Slides in over 1.5 s and holds until 3 s, then slides out over 0.5 s. It then hides
        // whichever sprite currentPopup points at by that time.
        iTween.MoveTo(popup, iTween.Hash("time", 1.5f, "y", -0.7f, "easeType", iTween.EaseType.easeOutElastic));
        yield return new WaitForSeconds(3);
        iTween.MoveTo(popup, iTween.Hash("time", 0.5f, "y", -1.2f));
        yield return new WaitForSeconds(0.5f);
        (popupList[currentPopup].GetComponent("UISprite") as Behaviour).enabled = false;
        if (!coinAttack)
            probabilityController.GenerateRandomReward(currentPopup + 1); //Generate rewards after prev coin popup
        // Resetting to -1 lets the next coin notice start a fresh popup.
        currentPopup = -1;
    }

    public virtual void DisplayPrizePopup() 
    {
        // Moves the popup to (0, 0.5) and scales it to full size over 1 s. HidePrizePopup runs at
        // 2 s and, with time 0, snaps it to y -0.5 at near-zero scale.
        iTween.MoveTo(prizePopup, iTween.Hash("time",1, "x", 0, "y", 0.5f));
        iTween.ScaleTo(prizePopup, iTween.Hash("time", 1, "x", 1, "y", 1));
        Invoke("HidePrizePopup", 2f);
    }

    public virtual void HidePrizePopup() 
    {
        iTween.MoveTo(prizePopup, iTween.Hash("time", 0, "x", 0, "y", -0.5f));
        iTween.ScaleTo(prizePopup, iTween.Hash("time",0, "x", 0.0001f, "y", 0.0001f));
       
    }

    public virtual void DisplayLevelPopup() 
    {
        // Uses the same show-and-hide timing as the prize popup.
        iTween.MoveTo(LevelUpPopup, iTween.Hash("time", 1, "x", 0, "y", 0.5f));
        iTween.ScaleTo(LevelUpPopup, iTween.Hash("time", 1, "x", 1, "y", 1));
        Invoke("HideLevelPopup", 2f);
    }

    public virtual void HideLevelPopup() 
    {
        iTween.MoveTo(LevelUpPopup, iTween.Hash("time", 0, "x", 0, "y", -0.5f));
        iTween.ScaleTo(LevelUpPopup, iTween.Hash("time", 0, "x", 0.0001f, "y", 0.0001f));

    }

    public virtual void DisplaySpecialCoinPopup(Notification notification) 
    {
        // Special coin notices are dropped while the lucky animation runs.
        if (isLuckyAnimationRunning)
            return;
        int coinIndex = (int)notification.data;
        // The sprite index is the coin index minus 2, so coin 5 uses sprite 3. The red coin uses
        // sprite 1 instead, and a giant coin shows no popup.
        specialCoinPopupIndex = coinIndex - 2;
        if (coinIndex+","+0 == Constants.RED_COIN)
            specialCoinPopupIndex = 1;
        else if (coinIndex+","+0 == Constants.GIANT_COIN)
            return;

        if (PlayerPrefs.GetInt(Constants.SOUND, 1) == 1)
            GetComponent<AudioSource>().PlayOneShot(popupSound);

        iTween.MoveTo(specialCoinPopup, iTween.Hash("time", 1F, "y", 0f));
        //turn-off last special coin, since it may miss the event to turn off and it may affect lucky coin animation

        popupArr[popupArr.Length - 1].enabled = false;
        // Hides the sprite shown by the previous notice, then shows and records the new one.
        specialCoinPopupList[currentSpecialCoinDisplayed].enabled = false;
        specialCoinPopupList[specialCoinPopupIndex].enabled = true;
        currentSpecialCoinDisplayed = specialCoinPopupIndex;

        // Cancelling any pending hide gives a popup that arrives within 2 s of the last one its
        // own full display time.
        CancelInvoke("HideSpecialCoinPopup");

        string specialCoinType  = coinIndex + "," + 0;
        if (specialCoinType == Constants.LUCKY_COIN) 
        {
            isLuckyAnimationRunning = true;
            ShuffleArray();
            luckyAnimationRepeatCount = 0;
            // The first tick runs at 1.2 s and then every 0.15 s, so the fifth and last tick comes
            // at 1.8 s.
            InvokeRepeating("LuckyCoinAnimation", 1.2f, 0.15f);
            if (PlayerPrefs.GetInt(Constants.SOUND, 1) == 1) 
            {
                GetComponent<AudioSource>().clip = luckyPopupSound;
                GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            // Non-lucky coins slide out after 2 s.
            Invoke("HideSpecialCoinPopup", 2);
        }

    }

    private void HideSpecialCoinPopup() 
    {
        iTween.MoveTo(specialCoinPopup, iTween.Hash("time", 1F, "y",-1.2F));
    }

    private void LuckyCoinAnimation()
    {
        // On the first tick (count 0) there is no earlier popupArr sprite, so entry 6 of
        // specialCoinPopupList is hidden instead. Later ticks hide the sprite from the tick
        // before.
        int popupIndex = luckyAnimationRepeatCount - 1;
        if (popupIndex < 0)
            specialCoinPopupList[6].enabled = false;
        else 
        {
            popupArr[popupIndex].enabled = false;
        }

        popupArr[luckyAnimationRepeatCount].enabled = true;
        luckyAnimationRepeatCount++;

        // After the fifth tick, the last sprite shown, popupArr[4], is the result. Its paired
        // object is punch-scaled, the repeat is cancelled, and the popup hides 2 s later.
        if (luckyAnimationRepeatCount >= popupArr.Length) 
        {
            iTween.PunchScale(popupGameObjects[luckyAnimationRepeatCount-1], iTween.Hash("time", 1.5F, "x", 500F, "y", 400F));
            CancelInvoke("LuckyCoinAnimation");
            isLuckyAnimationRunning = false;
            Invoke("HideSpecialCoinPopup", 2);

            // Maps the landed sprite name to a coin type; a name not listed keeps SILVER_COIN.
            string coinType = Constants.SILVER_COIN;
            switch (popupArr[luckyAnimationRepeatCount-1].spriteName) 
            {
                case "bonuscoin":
                    coinType = Constants.SILVER_COIN;
                    break;
                case "bucketcoin":
                    coinType = Constants.BUCKET_COIN;
                    break;
                case "coinshower":
                    coinType = Constants.SHOWER_COIN;
                    break;
                case "giantcoin":
                    coinType = Constants.GIANT_COIN;
                    break;
                case "xpbonus":
                    coinType = Constants.XP30_COIN;
                    break;
                case "premiumreward":
                    coinType = Constants.KIIP_COIN;
                    break;
                case "spintoken":
                    coinType = Constants.SLOTS_COIN;
                    break;
                case "wallcoin":
                    coinType = Constants.WALL_COIN;
                    break;
            }
            GameStateController.GetGameStateController().RewardAgainsSpecialCoin(coinType);
        }
    }

    private void ShuffleArray() 
    {
        // Walks from the end, swapping index i with r = GenerateRandomNumber(0, i) and moving each
        // sprite together with its object.
        for (int i = popupArr.Length - 1; i > 0; i--) 
        {
            int r = Utility.GenerateRandomNumber(0, i);
            UISprite tmp = popupArr[i];
            GameObject tmp2 = popupGameObjects[i];
            popupArr[i] = popupArr[r];
            popupGameObjects[i] = popupGameObjects[r];
            popupArr[r] = tmp;
            popupGameObjects[r] = tmp2;
        }
    }

}
