/*
 * Attached to every coin, special coin and prize on the table; it works out what happens when the
 * item falls into a collection zone. OnTriggerEnter picks the outcome from the other collider's
 * name and this object's tag: the basket pays rewards, the gutters only recycle or destroy, and
 * "SpaceBasket" recycles without paying. Coins and special coins go back to their pools, while
 * prizes are destroyed. Collision sounds are limited by the isSoundPlayed and isSliderSoundPlayed
 * flags, which are reset when a special coin is pooled. SetTableItem must be called before any
 * trigger, because every branch reads tableItem.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;



[System.Serializable]

public class TableItemCollection : MonoBehaviour {

    private GameStateController gameStateController;

    private MetaDataController metaDataController;

    private DailyChallengeController dailyChallengeController;

    private CoinGenerationController coinGenerationController;

    private SpecialCoinGenerationController specialCoinGenerationController;

    private TimerController timerController;

    public bool isSoundPlayed;

    public bool isSliderSoundPlayed;

    private TableItem tableItem;

    public AudioClip[] SoundClips;

    /// <summary>
    /// Sorted distinct prize types taken from the meta-data keys in Start; ConfigureNotification
    /// depends on it.
    /// </summary>
    public ArrayList prizeArray;

    /// <summary>
    /// Holds the meta-data prize items after Start, and is then replaced by the player's owned
    /// prizes whenever ConfigureNotification runs.
    /// </summary>
    public Hashtable prizes;

    public TableItemCollection() {
        this.prizeArray = new ArrayList();
    }

    public virtual void Start() {
        this.gameStateController = GameStateController.GetGameStateController();
        this.metaDataController = MetaDataController.GetMetaDataController();
        this.dailyChallengeController = DailyChallengeController.GetDailyChallengeController();
        this.specialCoinGenerationController = SpecialCoinGenerationController.GetSpecialCoinGenerationController();
        this.timerController = TimerController.GetTimerController();
        this.prizes = MetaDataController.GetMetaDataController().GetMetaDataInstance().GetPrizeItems();
        // Keys have the form "type,subtype", so "3,2" adds type "3" once, however many subtypes it
        // has.
        foreach (DictionaryEntry entry in this.prizes) {
            string[] temp = entry.Key.ToString().Split(',');
            if (!this.prizeArray.Contains(temp[0])) {
                this.prizeArray.Add(temp[0]);
            }
        }

        this.prizeArray.Sort();
    }

    public virtual void OnTriggerEnter(Collider other) {
        GameStateController.isGameStateChanged = true;
        // The controllers are fetched again here in case the trigger fires before Start has cached
        // them.
        if (this.gameStateController == null) {
            this.gameStateController = GameStateController.GetGameStateController();
        }

        if (this.metaDataController == null) {
            this.metaDataController = MetaDataController.GetMetaDataController();
        }

        // The item leaves the table state before any handling, whatever collider it entered.
        this.gameStateController.RemoveTableStateItem(this.gameObject.transform);
        // While a bucket coin is active, every trigger counts as the basket, gutters included.
        if (this.gameStateController.GetIsBucketCoinActive()) {
            BasketItem();
        } else {
            if (other.name == "gutter_left" || other.name == "gutter_right") {
                GutterItem();
            } else {
                if (other.name == "basket") {
                    BasketItem();
                }
            }

            // This check is separate from the ones above; the name it matches differs from the
            // gutter and basket names, so at most one branch runs.
            if (other.name == "SpaceBasket") {
                if (this.tag == "Coins") {
                    this.gameStateController.AddCoinToPoolAndRelocate(this.gameObject);
                } else {
                    if (this.tag == "SpecialCoins") {
                        string key;
                        key = this.tableItem.GetItemType() + "," + this.tableItem.GetSubType();
                        // Removing a special coin also clears any state it kept on the table: the
                        // on-table preference for one key and the shake flag for the giant coin.
                        if (key == Constants.KIIP_COIN) {
                            PlayerPrefs.SetInt(Constants.IS_KIIP_ON_TABLE, 0);
                        } else {
                            if (key == Constants.GIANT_COIN) {
                                this.gameObject.SendMessage("SetGiantShakeFlag", false);
                            }
                        }

                        this.isSliderSoundPlayed = false;
                        this.isSoundPlayed = false;
                        this.specialCoinGenerationController.AddSpecialCoinInPool(key, this.gameObject);
                    } else {
                        if (this.tag == "Prizes") {
                            PrizeItem prizeItem;
                            prizeItem = (PrizeItem) this.tableItem;
                            this.gameStateController.DecrementPrizeOnTableCount();
                            this.gameStateController.UpdatePrizesOnTableHash(prizeItem.GetItemType() + "," + prizeItem.GetSubType(), 0);
                            Destroy(this.gameObject);
                            Resources.UnloadUnusedAssets();
                        }
                    }
                }
            }
        }
    }

    public virtual void OnCollisionEnter(Collision other) {
        var otherName = other.gameObject.name;
        var otherTag = other.gameObject.tag;
        var currentTag = this.transform.gameObject.tag;
        int soundFlag;
        soundFlag = PlayerPrefs.GetInt(Constants.SOUND, 1);
        // A sound plays only when sound is on, the game is running, the item has not yet had its
        // sound, and clip 0 is set. Otherwise isSoundPlayed is set, so a collision while muted or
        // paused silences the item until its flags are reset.
        if (soundFlag == 1 && GameStateController.isGameRunning && (!this.isSoundPlayed && this.SoundClips[0] != null)) {
            this.GetComponent<AudioSource>().clip = this.SoundClips[0];
            if (currentTag == "Coins") {
                // A coin plays one slider sound on its first collision, using clip 3 if it hit
                // another coin and clip 0 otherwise. Hitting the object named "Table" plays again
                // and ends all further sounds.
                if (!this.isSliderSoundPlayed) {
                    if (otherTag == "Coins" && this.SoundClips[3] != null) {
                        this.GetComponent<AudioSource>().clip = this.SoundClips[3];
                    }

                    this.GetComponent<AudioSource>().Play();
                    this.isSliderSoundPlayed = true;
                }

                if (otherName == "Table") {
                    this.GetComponent<AudioSource>().Play();
                    this.isSoundPlayed = true;
                }
            } else {
                // Special coins and prizes play a single sound on their first collision.
                if (currentTag == "SpecialCoins" || currentTag == "Prizes") {
                    this.GetComponent<AudioSource>().Play();
                    this.isSoundPlayed = true;
                }
            }
        } else {
            this.isSoundPlayed = true;
        }
    }

    public virtual void BasketItem() {
        // SoundClips needs at least two entries here; clip 2 is used for gutters and clip 3 for
        // coin-on-coin hits.
        if (this.SoundClips[1] != null && PlayerPrefs.GetInt(Constants.SOUND, 1) == 1 && GameStateController.isGameRunning) {
            this.GetComponent<AudioSource>().clip = this.SoundClips[1];
            this.GetComponent<AudioSource>().Play();
        }

        if (Constants.COIN_TYPE == this.tableItem.GetCategory() || Constants.PRIZE_TYPE == this.tableItem.GetCategory()) {
            // Only positive coin and XP values are credited, and only for items whose category is
            // coin or prize.
            if (this.tableItem.GetCoinValue() > 0) {
                this.gameStateController.IncrementCoins(this.tableItem.GetCoinValue());
            }

            if (this.tableItem.GetXpValue() > 0) {
                this.gameStateController.IncrementXp(this.tableItem.GetXpValue());
            }
        }

        if (this.gameObject.tag == "Coins") {
            this.gameStateController.AddCoinToPoolAndRelocate(this.gameObject);
            if (DailyChallengeController.GetDailyChallengeController().IsChallengeAvailable()) {
                this.dailyChallengeController.UpdateDailyChallengeStatus(Constants.TASK_TYPE_COIN, Constants.NO_ITEM_TYPE, 1);
            }
        } else {
            // A special coin is rewarded first, then a popup is announced with its item type. Its
            // sound flags and giant shake flag are reset before it is pooled, so it comes back
            // clean.
            if (this.gameObject.tag == "SpecialCoins") {
                string key;
                key = this.tableItem.GetItemType() + "," + this.tableItem.GetSubType();
                HandleSpecialCoin(key);
                NotificationCenter.DefaultCenter().PostNotification(this, "DisplaySpecialCoinPopup", this.tableItem.GetItemType());
                Debug.Log("AFTER ---------------KIIIIIP    " + this.tableItem.GetItemType());
                this.isSliderSoundPlayed = false;
                this.isSoundPlayed = false;
                if (key == Constants.GIANT_COIN) {
                    this.gameObject.SendMessage("SetGiantShakeFlag", false);
                }

                this.specialCoinGenerationController.AddSpecialCoinInPool(key, this.gameObject);
                Debug.Log("Daily Challenge + " + DailyChallengeController.GetDailyChallengeController().IsChallengeAvailable());
                if (DailyChallengeController.GetDailyChallengeController().IsChallengeAvailable()) {
                    this.dailyChallengeController.UpdateDailyChallengeStatus(Constants.TASK_TYPE_SPECIAL_COIN, this.tableItem.GetItemType(), 1);
                }
            } else {
                if (this.gameObject.tag == "Prizes") {
                    PrizeItem prizeItem;
                    string key;
                    PrizeItem tempPrizeItem;
                    int minPrizeCount;
                    prizeItem = (PrizeItem) this.tableItem;
                    key = prizeItem.GetItemType() + "," + prizeItem.GetSubType();
                    // The prize is added to the player's collection before ConfigureNotification
                    // runs, so that check counts it.
                    this.gameStateController.AddPrize(prizeItem);
                    this.gameStateController.DecrementPrizeOnTableCount();
                    this.gameStateController.UpdatePrizesOnTableHash(key, 0);
                    StartCoroutine(ConfigureNotification());
                    minPrizeCount = this.gameStateController.GetMinimumPrizeCount(prizeItem.GetItemType());
                    tempPrizeItem = this.gameStateController.GetPrizeItem(key);
                    // The prize window opens only on the exact count. Example: with a minimum of
                    // 3, the third copy opens it and a fourth does not.
                    if (tempPrizeItem.GetCount() == minPrizeCount) {
                        NotificationCenter.DefaultCenter().PostNotification(this, "OpenPrizeWindow", prizeItem.GetItemType());
                    }

                    Kiip.saveMoment("Prize Moment");
                }

                // This branch runs for any tag other than "Coins" and "SpecialCoins", and each
                // such object is destroyed afterwards.
                if (DailyChallengeController.GetDailyChallengeController().IsChallengeAvailable()) {
                    this.dailyChallengeController.UpdateDailyChallengeStatus(Constants.TASK_TYPE_PRIZE, this.tableItem.GetItemType(), 1);
                }

                Destroy(this.gameObject);
                // Unused assets are released once the destroyed object no longer holds them.
                Resources.UnloadUnusedAssets();
            }
        }
    }

    public virtual void GutterItem() {
        if (this.SoundClips[2] != null && PlayerPrefs.GetInt(Constants.SOUND, 1) == 1 && GameStateController.isGameRunning) {
            this.GetComponent<AudioSource>().clip = this.SoundClips[2];
            this.GetComponent<AudioSource>().Play();
        }

        // A coin in the gutter earns no coins. Its value goes to the shake multiplier instead, and
        // the coin returns to the pool.
        if (this.gameObject.tag == "Coins") {
            if (this.tableItem.GetCoinValue() > 0) {
                NotificationCenter.DefaultCenter().PostNotification(this, "IncrementShakeMultiplier", this.tableItem.GetCoinValue());
            }

            this.gameStateController.AddCoinToPoolAndRelocate(this.gameObject);
        } else {
            if (this.gameObject.tag == "SpecialCoins") {
                string key;
                this.isSliderSoundPlayed = false;
                this.isSoundPlayed = false;
                key = this.tableItem.GetItemType() + "," + this.tableItem.GetSubType();
                if (key == Constants.GIANT_COIN) {
                    this.gameObject.SendMessage("SetGiantShakeFlag", false);
                } else {
                    if (key == Constants.KIIP_COIN) {
                        PlayerPrefs.SetInt(Constants.IS_KIIP_ON_TABLE, 0);
                    }
                }

                this.specialCoinGenerationController.AddSpecialCoinInPool(key, this.gameObject);
            } else {
                // Prizes lost in the gutter are only removed from the on-table bookkeeping.
                // Objects with other tags skip this and are simply destroyed.
                if (this.gameObject.tag == "Prizes") {
                    PrizeItem prizeItem;
                    prizeItem = (PrizeItem) this.tableItem;
                    this.gameStateController.UpdatePrizesOnTableHash(prizeItem.GetItemType() + "," + prizeItem.GetSubType(), 0);
                    this.gameStateController.DecrementPrizeOnTableCount();
                }

                Destroy(this.gameObject);
                Resources.UnloadUnusedAssets();
            }
        }
    }

    /// <summary>
    /// Counts the player's owned subtypes 1 to 4 for each type in prizeArray. Any type with exactly
    /// three sets the prize-redeem preference to 1. It finishes before returning an empty
    /// enumerator, and an empty prizeArray sets nothing.
    /// </summary>
    public virtual IEnumerator ConfigureNotification() {
        var count = 0;
        if (this.gameStateController == null) {
            this.gameStateController = GameStateController.GetGameStateController();
        }

        this.prizes = this.gameStateController.GetPrizes();
        for (int i = 0; i < this.prizeArray.Count; i++) {
            count = 0;
            for (int j = 1; j < 5; j++) {
                if (this.prizes.Contains(this.prizeArray[i].ToString() + "," + j)) {
                    count += 1;
                }
            }

            if (count == 3) {
                PlayerPrefs.SetInt("prizeRedeemNotificationShouldbeScheduled", 1);
            }
        }

        return UnityRuntimeServices.EmptyEnumerator;
    }

    public virtual void SetTableItem(TableItem tableItem) {
        this.tableItem = tableItem;
    }

    public virtual TableItem GetTableItem() {
        return this.tableItem;
    }

    /// <summary>
    /// The reward itself is decided in GameStateController from the "type,subtype" key and the
    /// item's data.
    /// </summary>
    public virtual void HandleSpecialCoin(string key) {
        this.gameStateController.RewardAgainsSpecialCoin(key, this.tableItem);
    }
}
