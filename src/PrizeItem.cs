/*
 * Extends TableItem with the data a winnable prize adds: display name, image name, sell price,
 * reward type, amount and id, a bonus description and an owned count. The overrides in the middle
 * only forward to TableItem. The item type and subtype that GameState and Metadata join into an
 * "itemType,subType" key therefore come from the base fields. GameState.AddPrizeItem raises the
 * count field and DecrementPrizeCount lowers it.
 */
using System;

[Serializable]
public class PrizeItem : TableItem {

   private String name;
   private String imageName;
   private int  sellPrice;
   private int  rewardType;
   private int  rewardAmount;
   private int rewardId;
   private String bonusDescription;
   /// <summary>
   /// How many of this prize the player holds. It starts at 0 here, is forced to 1 when GameState
   /// first stores the item, and the entry is dropped once the count falls to 0 or below.
   /// </summary>
   private int count;

   /// <summary>
   /// Only the prize fields are set here; the implicit base TableItem constructor has already run
   /// and put its fields at -1 or empty.
   /// </summary>
   public PrizeItem() {
      name = string.Empty;
      imageName = string.Empty;
      sellPrice = -1;
      rewardType = -1;
      rewardAmount = -1;
      rewardId = -1;
      count = 0;
      bonusDescription = string.Empty;
      
   }
   
   /// <summary>
   /// The first eight arguments fill this class, and the last nine go to TableItem in its own
   /// order: itemId, category, itemType, subType, xpValue, coinValue, activationTime, prefabPath,
   /// prefabName. The count is stored as given, but GameState.AddPrizeItem resets it to 1 on a
   /// first add.
   /// </summary>
   public PrizeItem(
   String name, 
    String imageName, 
     int sellPrice, 
     int rewardType, 
                int rewardAmount, 
                int rewardId, String bonusDescription, int count,
    int itemId, int category, int itemType, int subType, int xpValue, int coinValue,
    long activationTime, String prefabPath, String prefabName )
    : base(itemId, category, itemType, subType, xpValue, coinValue, activationTime, prefabPath, prefabName)
   {
   			this.name = name;
        this.imageName = imageName;
        this.sellPrice = sellPrice;
        this.rewardType = rewardType;
        this.rewardAmount = rewardAmount;
        this.rewardId = rewardId;
        this.bonusDescription = bonusDescription;
        this.count = count;
   }
   
   
  
   /// <summary>
   /// This and the other overrides call straight through to the base, so their behaviour matches
   /// TableItem exactly.
   /// </summary>
   public override void SetItemId(int itemId) {
            base.SetItemId(itemId);
        }

        public override int GetItemId() {
            return base.GetItemId();
        }


        public virtual void SetName(String name) {

            this.name = name;
        }

        public virtual String GetName() {

            return this.name;
        }


        public virtual void SetImageName(String imageName) {

            this.imageName = imageName;
        }

        public virtual String GetImageName() {

            return this.imageName;
        }


        public virtual void SetSellPrice(int sellPrice) {

            this.sellPrice = sellPrice;
        }

        public virtual int GetSellPrice() {

            return this.sellPrice;
        }
        public override void SetItemType(int itemType) {
            base.SetItemType(itemType);
        }

        public override int GetItemType() {
            return base.GetItemType();
        }

        public override int GetSubType() {
            return base.GetSubType();
        }

        public override void SetSubType(int subType) {
            base.SetSubType(subType);
        }

        public override void SetXpValue(int xpValue) {
            base.SetXpValue(xpValue);
        }

        public override int GetXpValue() {
            return base.GetXpValue();
        }


        public override void SetCoinValue(int coinValue) {
            base.SetCoinValue(coinValue);
        }

        public override int GetCoinValue() {
            return base.GetCoinValue();
        }


        public override int GetCategory() {
            return base.GetCategory();
        }

        public override void SetCategory(int category) {
            base.SetCategory(category);
        }

        public override String GetPrefabPath() {
            return base.GetPrefabPath();
        }

        public override void SetPrefabPath(String prefabPath) {
            base.SetPrefabPath(prefabPath);
        }

        public override String GetPrefabName() {
            return base.GetPrefabName();
        }

        public override void SetPrefabName(String prefabName) {
            base.SetPrefabName(prefabName);
        }

        public virtual void SetRewardType(int rewardType) {

            this.rewardType = rewardType;
        }

        public virtual int GetRewardType() {

            return this.rewardType;
        }


        public virtual void SetRewardAmount(int rewardAmount) {

            this.rewardAmount = rewardAmount;
        }

        public virtual int GetRewardAmount() {

            return this.rewardAmount;
        }


        public virtual void SetRewardId(int rewardId) {

            this.rewardId = rewardId;
        }

        public virtual int GetRewardId() {

            return this.rewardId;
        }


        public virtual void SetBonusDescription(String bonusDescription) {

            this.bonusDescription = bonusDescription;
        }

        public virtual String GetBonusDescription() {

            return this.bonusDescription;
        }


        /// <summary>
        /// Stored without checks, so a negative count is kept; GameState reads this value to decide
        /// when to remove the prize.
        /// </summary>
        public virtual void SetCount(int count) {

            this.count = count;
        }

        public virtual int GetCount() {

            return this.count;
        }

}
