/*
 * Extends TableItem with a name, image name and description for a special coin kind. Its overrides
 * only call the TableItem versions. The item type and subtype, which Metadata joins into its
 * "itemType,subType" key, therefore come from the base fields.
 */
using System;

[Serializable]
public class SpecialCoinItem : TableItem {

   private String name;
   private String imageName;
   private String description;
  
  /// <summary>
  /// Sets only the three strings to empty; the implicit base constructor has already put
  /// TableItem's numbers at -1 and its prefab strings at empty.
  /// </summary>
  public SpecialCoinItem() {
      name = string.Empty;
      imageName = string.Empty;
      description = string.Empty;
      
   }
   
   /// <summary>
   /// The first three arguments are this class's strings. The remaining nine pass unchanged to
   /// TableItem in its order: itemId, category, itemType, subType, xpValue, coinValue,
   /// activationTime, prefabPath, prefabName.
   /// </summary>
   public SpecialCoinItem(String name, String imageName, String description, int itemId, int category, int itemType, int subType, int xpValue, int coinValue, 
    long activationTime, 
    String prefabPath, String prefabName)
    : base(itemId, category, itemType, subType, xpValue, coinValue, activationTime, prefabPath, prefabName) {
   		this.name = name;
        this.imageName = imageName;
        this.description = description;
   }
   
   
  
   /// <summary>
   /// Each override from here on returns or sets exactly what TableItem does, so a change to base
   /// behaviour changes this class too.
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


        /// <summary>
        /// The description is stored as given, including null; the constructor default is an empty
        /// string.
        /// </summary>
        public virtual void SetDescription(String description) {

            this.description = description;
        }

        public virtual String GetDescription() {

            return this.description;
        }

}
