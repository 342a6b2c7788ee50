/*
 * Records one item placed on the table: its Unity Transform plus item type, subtype, id and
 * category. GameState keys its table state by the Transform, so SetTransform must be called before
 * the item is added there.
 */
using System;
using UnityEngine;

[Serializable]
public class TableStateItem {
 

   private Transform transform;
   private int itemType;
   private int subType;
   private int itemId;
   private int category;

   public TableStateItem() {
   		transform = null;
      itemType = -1;
      subType = -1;
      itemId = -1;
      category = -1;
   }
   
   
   /// <summary>
   /// Only the four item fields are stored; the Transform stays null until SetTransform is called.
   /// </summary>
   public TableStateItem(int px, int py, int pz, int rx, int ry, int rz, int itemType, int subType, int itemId, int category){
   		this.itemType = itemType;
   		this.itemId = itemId;
   		this.subType = subType;
   		this.category = category;
    }

 
  /// <summary>
  /// Changing the Transform after the item is in GameState leaves the item stored under the old
  /// key.
  /// </summary>
  public virtual void SetTransform(Transform transform) {

            this.transform = transform;
        }
        public virtual Transform GetTransform() {

            return this.transform;
        }
        
        public virtual void SetItemType(int type) {

            this.itemType = type;
        }

        public virtual int GetItemType() {

            return this.itemType;
        }

        public virtual void SetSubType(int subType) {

            this.subType = subType;
        }

        public virtual int GetSubType() {

            return this.subType;
        }

        public virtual void SetItemId(int itemId) {

            this.itemId = itemId;
        }

        public virtual int GetItemId() {

            return this.itemId;
        }

        public virtual int GetCategory() {

            return this.category;
        }

        public virtual void SetCategory(int category) {

            this.category = category;
        }

}
