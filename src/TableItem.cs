/*
 * Base record for items that can sit on the table: id, category, item type and subtype, XP and
 * coin values, an activation time, and where to load the item's prefab. PrizeItem and
 * SpecialCoinItem extend it. Metadata keys item catalogues by item type and subtype joined as
 * "itemType,subType".
 */
using System;

[Serializable]
public class TableItem {
   /// <summary>
   /// Every number starts at -1 and both prefab strings start empty, so a field that was never set
   /// can be told apart from a real 0.
   /// </summary>
   public TableItem() {
      itemId = -1;
      itemType = -1;
      subType = -1;
      xpValue = -1;
      coinValue = -1;
      activationTime = -1;
      category = -1;
      prefabPath = string.Empty;
      prefabName = string.Empty;
      
   }
   
   /// <summary>
   /// Argument order differs from field order: category comes second, before itemType. Subclasses
   /// pass their values in this same order.
   /// </summary>
   public TableItem(int itemId, int category, int itemType, int subType, int xpValue, int coinValue, long activationTime, String preabPath, String prefabName){
   	 	this.itemId = itemId;
        this.category = category;
        this.itemType = itemType;
        this.subType =subType;
        this.xpValue = xpValue;
        this.coinValue =coinValue;
        this.activationTime = activationTime;
        prefabPath = preabPath;
        this.prefabName = prefabName;
   }
   
   private int itemId;
   private int category;
   private int itemType;  
   
   private int subType;
   private int xpValue;
   private int coinValue;
   /// <summary>
   /// Held as a long, unlike the other numbers.
   /// </summary>
   private long activationTime;
   private String prefabPath;
   private String prefabName;

    	public virtual int GetItemId() {
            return this.itemId;
        }


        public virtual void SetItemId(int itemId) {

            this.itemId = itemId;
        }

        public virtual int GetCategory() {

            return this.category;
        }

        public virtual void SetCategory(int category) {

            this.category = category;
        }

        /// <summary>
        /// With GetSubType, this forms the key that Metadata and GameState build; for example, type
        /// 3 and subtype 7 give "3,7".
        /// </summary>
        public virtual int GetItemType() {

            return this.itemType;
        }

        public virtual void SetItemType(int itemType) {

            this.itemType = itemType;
        }

        public virtual int GetSubType() {

            return this.subType;
        }

        public virtual void SetSubType(int subType) {

            this.subType = subType;
        }

        public virtual int GetXpValue() {

            return this.xpValue;
        }

        public virtual void SetXpValue(int xpValue) {

            this.xpValue = xpValue;
        }

        public virtual int GetCoinValue() {

            return this.coinValue;
        }

        public virtual void SetCoinValue(int coinValue) {

            this.coinValue = coinValue;
        }

        public virtual long GetActivationTime() {

            return this.activationTime;
        }

        public virtual void SetActivationTime(long activationTime) {

            this.activationTime = activationTime;
        }

        public virtual String GetPrefabPath() {

            return this.prefabPath;
        }

        public virtual void SetPrefabPath(String prefabPath) {

            this.prefabPath = prefabPath;
        }

        public virtual String GetPrefabName() {

            return this.prefabName;
        }

        public virtual void SetPrefabName(String prefabName) {

            this.prefabName = prefabName;
        }  	
}
