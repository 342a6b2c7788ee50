/*
 * Spawns special coins on the dozer table from a shared static pool. GenerateSpecialCoin(),
 * triggered by the GenerateSpecialCoin notification, first applies the KIIP_COIN first-time and
 * 24-hour rules, then rolls a number and maps it to a coin key through cumulative ranges built by
 * UpdateSpecialCoinControllerLocalReferences. The keyed overload fetches a coin through
 * GetSpecialCoinFromPool, which reuses a parked object or instantiates the prefab named in
 * metadata and records it in the game state. It then poses the coin and pushes nearby bodies aside
 * with ApplyPushForce. AddSpecialCoinInPool takes coins back and keeps at most three per key.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SpecialCoinGenerationController : MonoBehaviour
{
    /// <summary>
    /// Singleton instance, created lazily by GetSpecialCoinGenerationController.
    /// </summary>
    [NonSerialized]
    public static SpecialCoinGenerationController specialCoinGenerationController;

    private Probability probabilityInstance;

    /// <summary>
    /// Spawn point for the next coin. GenerateSpecialCoin() re-randomizes it before each roll, and
    /// GenerateKiipCoin uses whatever value it currently holds.
    /// </summary>
    public Vector3 dozerCenterPoint = new Vector3(0, 6f, -0.9f);

    private GameStateController gameStateController;

    private MetaDataController metaDataController;

    private GameObject generatedItem;

    /// <summary>
    /// Inclusive lower bounds of the eleven roll ranges, indexed in the order GenerateSpecialCoin()
    /// tests them. Until UpdateSpecialCoinControllerLocalReferences runs, every range is 0..0, so
    /// only a roll of 0 matches, and it spawns a silver coin.
    /// </summary>
    private int[] coinStartRange = new int[11];

    /// <summary>
    /// Inclusive upper bounds, paired index by index with coinStartRange.
    /// </summary>
    private int[] coinEndRange = new int[11];

    /// <summary>
    /// Per-key lists of inactive coins, shared by every instance. It is seeded with twelve keys,
    /// including GIANT_COIN, which the roll never selects; that coin appears only through direct
    /// calls to the keyed overload.
    /// </summary>
    [NonSerialized]
    public static Hashtable specialCoinsPool;

    private int itemCount;

    public SpecialCoinGenerationController()
    {
        this.dozerCenterPoint = new Vector3(0, 6f, -0.9f);
        this.coinStartRange = new int[11];
        this.coinEndRange = new int[11];
    }

    /// <summary>
    /// Returns the singleton, creating a new GameObject that carries this component on the first
    /// call. The pool is seeded only while it is null, so an existing pool and its parked coins are
    /// kept.
    /// </summary>
    public static SpecialCoinGenerationController GetSpecialCoinGenerationController()
    {
        if (specialCoinGenerationController == null)
        {
            if (Constants.DEBUG) Debug.Log("Creating first instance of SpecialCoinGenerationController");
            GameObject gameObject = new GameObject("Special Coin Generation Controller");
            specialCoinGenerationController = (SpecialCoinGenerationController)gameObject.AddComponent(typeof(SpecialCoinGenerationController));
            if (specialCoinsPool == null)
            {
                specialCoinsPool = new Hashtable();
                specialCoinsPool.Add(Constants.SILVER_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.GIANT_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.XP15_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.XP30_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.XP45_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.BUCKET_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.LUCKY_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.SLOTS_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.SHOWER_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.WALL_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.RED_COIN, new UnityScript.Lang.Array());
                specialCoinsPool.Add(Constants.KIIP_COIN, new UnityScript.Lang.Array());
            }
        }
        return specialCoinGenerationController;
    }

    /// <summary>
    /// Subscribes to the GenerateSpecialCoin notification, which drives the parameterless overload.
    /// </summary>
    public virtual void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "GenerateSpecialCoin");
    }

    /// <summary>
    /// Random spawn entry point. The KIIP_COIN first-time flag takes priority: when the flag is
    /// absent or equal to 1, it is set to 0 and saved, GenerateKiipCoin runs and no roll happens.
    /// That path returns before dozerCenterPoint is re-randomized, so it uses the previous point.
    /// </summary>
    public virtual void GenerateSpecialCoin()
    {
        if (Constants.DEBUG) Debug.Log("Generating special coin.");
        this.gameStateController = GameStateController.GetGameStateController();
        if (PlayerPrefs.HasKey(Constants.IS_KIIP_FIRST_TIME))
        {
            if (PlayerPrefs.GetInt(Constants.IS_KIIP_FIRST_TIME) == 1)
            {
                PlayerPrefs.SetInt(Constants.IS_KIIP_FIRST_TIME, 0);
                PlayerPrefs.Save();
                this.GenerateKiipCoin();
                return;
            }
        }
        else
        {
            PlayerPrefs.SetInt(Constants.IS_KIIP_FIRST_TIME, 0);
            PlayerPrefs.Save();
            this.GenerateKiipCoin();
            return;
        }
        // The ranges are tested in order and the first match spawns. For example, with silver 30
        // and side wall 10, silver covers 0..29 and wall 30..39, so a roll of 35 spawns WALL_COIN.
        // A roll above the last range's end spawns nothing.
        int roll = Utility.GenerateRandomNumber(0, 99);
        if (Constants.DEBUG) Debug.Log("random for special type: " + roll);
        // Random x between -1.3 and 1.3 and random z between -0.7 and 3, at a fixed height of
        // 3.45.
        this.dozerCenterPoint = new Vector3(Utility.GenerateRandomNumber(-1.3f, 1.3f), 3.45f, Utility.GenerateRandomNumber(-0.7f, 3f));
        if (roll >= this.coinStartRange[0] && roll <= this.coinEndRange[0])
            this.GenerateSpecialCoin(Constants.SILVER_COIN, this.dozerCenterPoint);
        else if (roll >= this.coinStartRange[1] && roll <= this.coinEndRange[1])
            this.GenerateSpecialCoin(Constants.WALL_COIN, this.dozerCenterPoint);
        else if (roll >= this.coinStartRange[2] && roll <= this.coinEndRange[2])
            this.GenerateSpecialCoin(Constants.RED_COIN, this.dozerCenterPoint);
        else if (roll >= this.coinStartRange[3] && roll <= this.coinEndRange[3])
            this.GenerateSpecialCoin(Constants.BUCKET_COIN, this.dozerCenterPoint);
        else if (roll >= this.coinStartRange[4] && roll <= this.coinEndRange[4])
            this.GenerateSpecialCoin(Constants.SHOWER_COIN, this.dozerCenterPoint);
        else if (roll >= this.coinStartRange[5] && roll <= this.coinEndRange[5])
            this.GenerateSpecialCoin(Constants.XP30_COIN, this.dozerCenterPoint);
        else if (roll >= this.coinStartRange[6] && roll <= this.coinEndRange[6])
            this.GenerateSpecialCoin(Constants.XP15_COIN, this.dozerCenterPoint);
        else if (roll >= this.coinStartRange[7] && roll <= this.coinEndRange[7])
            this.GenerateSpecialCoin(Constants.XP45_COIN, this.dozerCenterPoint);
        else if (roll >= this.coinStartRange[8] && roll <= this.coinEndRange[8])
            this.GenerateSpecialCoin(Constants.LUCKY_COIN, this.dozerCenterPoint);
        else if (roll >= this.coinStartRange[9] && roll <= this.coinEndRange[9])
            this.GenerateSpecialCoin(Constants.SLOTS_COIN, this.dozerCenterPoint);
        else if (roll >= this.coinStartRange[10] && roll <= this.coinEndRange[10])
        {
            // The last range only attempts a KIIP_COIN; GenerateKiipCoin may still spawn nothing.
            this.GenerateKiipCoin();
        }
    }

    /// <summary>
    /// Spawns a KIIP_COIN only when IS_KIIP_ON_TABLE is 0 and, if KIIP_COIN_TIME is stored, at
    /// least 1440 minutes (24 hours) have passed since that time. Setting IS_KIIP_ON_TABLE to 1
    /// prevents another spawn while the flag stays 1.
    /// </summary>
    private void GenerateKiipCoin()
    {
        if (Constants.DEBUG) Debug.Log("Going TO Generate Kiip Coin");
        if (PlayerPrefs.HasKey(Constants.KIIP_COIN_TIME))
        {
            // The stored string goes through DateTime.Parse, so it must be in a format Parse
            // accepts. The difference is truncated to whole minutes: 1439.9 minutes counts as 1439
            // and blocks the spawn.
            DateTime lastKiipTime = DateTime.Parse(PlayerPrefs.GetString(Constants.KIIP_COIN_TIME));
            if (Constants.DEBUG) Debug.Log("last kiip Basket time: " + lastKiipTime);
            DateTime now = Utility.GetTime();
            if (Constants.DEBUG) Debug.Log("Current time: " + now);
            int minutesSinceLastKiip = (int)now.Subtract(lastKiipTime).TotalMinutes;
            if (Constants.DEBUG) Debug.Log("Difference in minutes for kiip generation : " + minutesSinceLastKiip);
            if (minutesSinceLastKiip >= 1440)
            {
                if (PlayerPrefs.GetInt(Constants.IS_KIIP_ON_TABLE) == 0)
                {
                    this.GenerateSpecialCoin(Constants.KIIP_COIN, this.dozerCenterPoint);
                    PlayerPrefs.SetInt(Constants.IS_KIIP_ON_TABLE, 1);
                    PlayerPrefs.Save();
                }
            }
            else if (Constants.DEBUG) Debug.Log("Last kiip redeemed" + minutesSinceLastKiip + " minutes ago, wait for 24 hrs to complete");
        }
        else if (PlayerPrefs.GetInt(Constants.IS_KIIP_ON_TABLE) == 0)
        {
            if (Constants.DEBUG) Debug.Log("====kiip coin spawned kiip on table was : " + PlayerPrefs.GetInt(Constants.IS_KIIP_ON_TABLE));
            PlayerPrefs.SetInt(Constants.IS_KIIP_ON_TABLE, 1);
            PlayerPrefs.Save();
            this.GenerateSpecialCoin(Constants.KIIP_COIN, this.dozerCenterPoint);
        }
    }

    /// <summary>
    /// Places one coin of the given key. GIANT_COIN ignores spawnPoint, takes a fixed pose, posts
    /// PlayGiantSound and gets no push. Other coins are laid flat with an x rotation of 270 at
    /// spawnPoint and then shove their neighbours through ApplyPushForce. The position must be set
    /// before the push because the raycasts start from it.
    /// </summary>
    public virtual void GenerateSpecialCoin(string specialCoinKey, Vector3 spawnPoint)
    {
        if (this.gameStateController == null)
            this.gameStateController = GameStateController.GetGameStateController();
        if (Constants.DEBUG) Debug.Log("Going to generate special coin: " + specialCoinKey);
        if ((Constants.DEBUG)) Debug.Log("Going to generate Special coin");
        if (this.metaDataController == null)
            this.metaDataController = MetaDataController.GetMetaDataController();
        this.itemCount++;
        this.generatedItem = this.GetSpecialCoinFromPool(specialCoinKey);
        Vector3 euler = default(Vector3);
        if (specialCoinKey == Constants.GIANT_COIN)
        {
            spawnPoint = new Vector3(-0.1542759f, 12.01496f, -3.06429f);
            euler = new Vector3(10.6507f, 180, 180);
            NotificationCenter.DefaultCenter().PostNotification(this, "PlayGiantSound");
        }
        else
            euler = new Vector3(270, 0, 0);
        this.generatedItem.transform.eulerAngles = euler;
        this.generatedItem.transform.position = spawnPoint;
        if (specialCoinKey != Constants.GIANT_COIN)
            this.ApplyPushForce(this.generatedItem);
    }

    /// <summary>
    /// Refreshes the controller references and rebuilds the cumulative ranges from the current
    /// Probability; call it before rolling and whenever probabilities change. Each range starts one
    /// past the previous end and spans that coin's value: silver 30, wall 10 and red 5 give 0..29,
    /// 30..39 and 40..44. A value of 0 gives end = start - 1, an empty range no roll matches, and
    /// the next range starts at the same number.
    /// </summary>
    public virtual void UpdateSpecialCoinControllerLocalReferences()
    {
        Probability probability = ProbabilityController.GetProbabilityController().GetProbability();
        this.metaDataController = MetaDataController.GetMetaDataController();
        this.gameStateController = GameStateController.GetGameStateController();
        this.coinStartRange[0] = 0;
        this.coinEndRange[0] = probability.GetSilverCoin() - 1;
        this.coinStartRange[1] = this.coinEndRange[0] + 1;
        this.coinEndRange[1] = probability.GetSideWallCoin() - 1 + this.coinStartRange[1];
        this.coinStartRange[2] = this.coinEndRange[1] + 1;
        this.coinEndRange[2] = probability.GetRedCoin() - 1 + this.coinStartRange[2];
        this.coinStartRange[3] = this.coinEndRange[2] + 1;
        this.coinEndRange[3] = probability.GetBucketCoin() - 1 + this.coinStartRange[3];
        this.coinStartRange[4] = this.coinEndRange[3] + 1;
        this.coinEndRange[4] = probability.GetCoinShower() - 1 + this.coinStartRange[4];
        this.coinStartRange[5] = this.coinEndRange[4] + 1;
        this.coinEndRange[5] = probability.GetXP30Coin() - 1 + this.coinStartRange[5];
        this.coinStartRange[6] = this.coinEndRange[5] + 1;
        this.coinEndRange[6] = probability.GetXP15Coin() - 1 + this.coinStartRange[6];
        this.coinStartRange[7] = this.coinEndRange[6] + 1;
        this.coinEndRange[7] = probability.GetXP45Coin() - 1 + this.coinStartRange[7];
        this.coinStartRange[8] = this.coinEndRange[7] + 1;
        this.coinEndRange[8] = probability.GetLuckyCoin() - 1 + this.coinStartRange[8];
        this.coinStartRange[9] = this.coinEndRange[8] + 1;
        this.coinEndRange[9] = probability.GetSlotCoin() - 1 + this.coinStartRange[9];
        this.coinStartRange[10] = this.coinEndRange[9] + 1;
        this.coinEndRange[10] = probability.GetKiipCoin() - 1 + this.coinStartRange[10];
    }

    /// <summary>
    /// Returns an active coin for key, or null when metadata has no item for it. A pooled coin is
    /// taken from the front of its list, and its gravity and non-kinematic physics are restored.
    /// Otherwise the prefab at RESOURCE_PATH + prefab path + prefab name is instantiated at
    /// (200,200,200), away from the table, then tagged, given its SpecialCoinItem through
    /// SetTableItem and textured if an image exists under the same path. In both cases a new
    /// TableStateItem tied to the coin's transform is added to the game state, so each fetch adds
    /// one record.
    /// </summary>
    public virtual GameObject GetSpecialCoinFromPool(string key)
    {
        GameObject gameObject = null;
        if (this.metaDataController == null)
            this.metaDataController = MetaDataController.GetMetaDataController();
        SpecialCoinItem specialCoinItem = this.metaDataController.GetSpecialCoinItem(key);
        GameObject specialCoin;
        if (specialCoinItem == null)
        {
            if (Constants.DEBUG) Debug.Log("Special Coin Key Not found: " + key);
            specialCoin = null;
        }
        else
        {
            // key must be one of those seeded in specialCoinsPool.
            UnityScript.Lang.Array pooledCoins = (UnityScript.Lang.Array)specialCoinsPool[key];
            if (pooledCoins.length > 0)
            {
                gameObject = (GameObject)pooledCoins[0];
                pooledCoins.RemoveAt(0);
                gameObject.GetComponent<Rigidbody>().useGravity = true;
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
                gameObject.SetActiveRecursively(true);
            }
            else
            {
                GameObject prefab = (GameObject)Resources.Load(Constants.RESOURCE_PATH + specialCoinItem.GetPrefabPath() + specialCoinItem.GetPrefabName());
                if (Constants.DEBUG) Debug.Log("---" + Constants.RESOURCE_PATH + specialCoinItem.GetPrefabPath() + specialCoinItem.GetPrefabName());
                gameObject = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(200, 200, 200), prefab.transform.rotation);
                gameObject.tag = "SpecialCoins";
                gameObject.SendMessage("SetTableItem", specialCoinItem);
                Texture texture = (Texture)Resources.Load(Constants.RESOURCE_PATH + specialCoinItem.GetPrefabPath() + specialCoinItem.GetImageName());
                if (texture != null)
                {
                    gameObject.GetComponent<Renderer>().material.mainTexture = texture;
                    // The normal map is the image name plus _Normal, applied only when the
                    // material's shader has a _BumpMap property.
                    UnityEngine.Object normalMap = Resources.Load(Constants.RESOURCE_PATH + specialCoinItem.GetPrefabPath() + specialCoinItem.GetImageName() + "_Normal");
                    if (gameObject.GetComponent<Renderer>().material.HasProperty("_BumpMap") && normalMap != null)
                        gameObject.GetComponent<Renderer>().material.SetTexture("_BumpMap", (Texture)normalMap);
                }
            }
            TableStateItem tableStateItem = new TableStateItem();
            tableStateItem.SetItemId(specialCoinItem.GetItemId());
            tableStateItem.SetCategory(Constants.SPECIAL_COIN_TYPE);
            tableStateItem.SetItemType(specialCoinItem.GetItemType());
            tableStateItem.SetSubType(specialCoinItem.GetSubType());
            tableStateItem.SetTransform(gameObject.transform);
            if (this.gameStateController == null)
                this.gameStateController = GameStateController.GetGameStateController();
            this.gameStateController.AddTableStateItem(tableStateItem);
            specialCoin = gameObject;
        }
        return specialCoin;
    }

    /// <summary>
    /// Deactivates the coin. If its list holds fewer than three coins, the coin is parked at
    /// (110,100,100) with gravity off and kinematic on; otherwise it is destroyed. key must be one
    /// of those seeded in specialCoinsPool.
    /// </summary>
    public virtual void AddSpecialCoinInPool(string key, GameObject specialCoin)
    {
        specialCoin.SetActiveRecursively(false);
        UnityScript.Lang.Array pooledCoins = (UnityScript.Lang.Array)specialCoinsPool[key];
        if (pooledCoins.length < 3)
        {
            pooledCoins.Add(specialCoin);
            specialCoin.transform.position = new Vector3(110, 100, 100);
            specialCoin.GetComponent<Rigidbody>().useGravity = false;
            specialCoin.GetComponent<Rigidbody>().isKinematic = true;
        }
        else
            UnityEngine.Object.Destroy(specialCoin);
    }

    /// <summary>
    /// Clears room around a newly placed coin. Four horizontal rays from its position find bodies
    /// to the right, left, front and back. Each body hit gets an impulse explosion of 8 centred on
    /// the coin with radius 8. The coin in turn gets an explosion force of 7 times that body's mass
    /// from the hit point, with radius 3 and upward modifier 2.5, for example 3.5 for a body of
    /// mass 0.5.
    /// </summary>
    public virtual void ApplyPushForce(GameObject generatedItem)
    {
        if (Constants.DEBUG) Debug.Log("Calling ApplyPushForce");
        float force = 8f;
        float radius = 8f;
        int upwardsModifier = 0;
        float distance = 2;
        RaycastHit hit = default(RaycastHit);
        // With no maxDistance argument, each ray runs until it hits a collider; distance only
        // scales the direction vector.
        if (Physics.Raycast(generatedItem.transform.position, Vector3.right * distance, out hit) && (bool)hit.rigidbody)
        {
            hit.rigidbody.AddExplosionForce(force, generatedItem.transform.position, radius, upwardsModifier, ForceMode.Impulse);
            generatedItem.GetComponent<Rigidbody>().AddExplosionForce(7 * hit.rigidbody.mass, hit.transform.position, 3, 2.5f);
        }
        if (Physics.Raycast(generatedItem.transform.position, Vector3.left * distance, out hit) && (bool)hit.rigidbody)
        {
            hit.rigidbody.AddExplosionForce(force, generatedItem.transform.position, radius, upwardsModifier, ForceMode.Impulse);
            generatedItem.GetComponent<Rigidbody>().AddExplosionForce(7 * hit.rigidbody.mass, hit.transform.position, 3, 2.5f);
        }
        if (Physics.Raycast(generatedItem.transform.position, Vector3.forward * distance, out hit) && (bool)hit.rigidbody)
        {
            hit.rigidbody.AddExplosionForce(force, generatedItem.transform.position, radius, upwardsModifier, ForceMode.Impulse);
            generatedItem.GetComponent<Rigidbody>().AddExplosionForce(7 * hit.rigidbody.mass, hit.transform.position, 3, 2.5f);
        }
        if (Physics.Raycast(generatedItem.transform.position, Vector3.back * distance, out hit) && (bool)hit.rigidbody)
        {
            hit.rigidbody.AddExplosionForce(force, generatedItem.transform.position, radius, upwardsModifier, ForceMode.Impulse);
            generatedItem.GetComponent<Rigidbody>().AddExplosionForce(7 * hit.rigidbody.mass, hit.transform.position, 3, 2.5f);
        }
        // Four upward rays start a quarter of localScale.x off centre along +x, -x, +z and -z, for
        // example 0.3 for a scale of 1.2. A body found above each offset gets a sideways impulse
        // of 5 in that same direction.
        if (Physics.Raycast(generatedItem.transform.position + new Vector3(generatedItem.transform.localScale.x / 4, 0, 0), Vector3.up * 0.4f, out hit) &&
            (bool)hit.rigidbody)
            hit.rigidbody.AddForce(Vector3.right * (5), ForceMode.Impulse);
        if (Physics.Raycast(generatedItem.transform.position - new Vector3(generatedItem.transform.localScale.x / 4, 0, 0), Vector3.up * 0.4f, out hit) &&
            (bool)hit.rigidbody)
            hit.rigidbody.AddForce(Vector3.left * (5), ForceMode.Impulse);
        if (Physics.Raycast(generatedItem.transform.position + new Vector3(0, 0, generatedItem.transform.localScale.x / 4), Vector3.up * 0.4f, out hit) &&
            (bool)hit.rigidbody)
            hit.rigidbody.AddForce(Vector3.forward * (5), ForceMode.Impulse);
        if (Physics.Raycast(generatedItem.transform.position - new Vector3(0, 0, generatedItem.transform.localScale.x / 4), Vector3.up * 0.4f, out hit) &&
            (bool)hit.rigidbody)
            hit.rigidbody.AddForce(Vector3.back * (5), ForceMode.Impulse);
    }

}
