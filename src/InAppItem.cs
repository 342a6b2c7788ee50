/*
 * Serializable record of one in-app purchase offer: product identifier, reward amount, prices,
 * sale settings, display order and an HD flag, each read and written through virtual accessors.
 */
using System;

[Serializable]
public class InAppItem {
	
 	private String productIdentifier;    
	private int  rewardAmount;   
	/// <summary>
	/// Held as an int, not a bool, and IsSaleEnabled returns it unchanged.
	/// </summary>
	private int  isSaleEnabled;   
    private int  saleVolume;    
    private int  salePrice;
    private int  price;
    private int displayOrder;
    private int HD;
    private String extraVolume;
    /// <summary>
    /// Numeric fields start at -1 to mark them as unset, and strings start empty. HD is not
    /// assigned here and keeps its default of 0.
    /// </summary>
    public InAppItem (){
    productIdentifier = string.Empty;
    rewardAmount = -1;
    isSaleEnabled = -1;
    saleVolume = -1;
    salePrice = -1;
    price = -1;
    displayOrder = -1;
    extraVolume = string.Empty;
	}    
  
 public virtual void SetProductIdentifier(String productIdentifier) {
     this.productIdentifier = productIdentifier;
 }

 public virtual String GetProductIdentifier() {
     return this.productIdentifier;
 }
 
 public virtual void SetExtraVolume(String extra) {
     this.extraVolume = extra;
 }

 public virtual String GetExtraVolume() {
     return this.extraVolume;
 }
 
  public virtual void SetRewardAmount(int reward) {
     this.rewardAmount = reward;
 }
 
 public virtual int GetRewardAmount() {
     return this.rewardAmount;
 }

 public virtual void SetSaleEnabled(int isSaleEnabled) {
     this.isSaleEnabled = isSaleEnabled;
 }

  public virtual int IsSaleEnabled() {
     return this.isSaleEnabled;
 }

 public virtual void SetSaleVolume(int saleVolume) {
     this.saleVolume = saleVolume;
 }

 public virtual int GetSaleVolume() {
     return this.saleVolume;
 }

 public virtual void SetSalePrice(int salePrice) {
     this.salePrice = salePrice;
 }
 
  public virtual int GetSalePrice() {
     return this.salePrice;
 }

 public virtual void SetPrice(int price) {
     this.price = price;
 }

 public virtual  int GetPrice() {
     return this.price;
 }

 public virtual void SetHD(int hd) {
     this.HD = hd;
 }

 /// <summary>
 /// Returns the raw int given to SetHD, or 0 if SetHD was never called.
 /// </summary>
 public virtual int IsHD() {
     return this.HD;
 }

 
 /// <summary>
 /// Returns -1 until SetDisplayOrder is called.
 /// </summary>
 public virtual int  GetDisplayOrder() {
     return displayOrder;
 }

 
 public virtual void SetDisplayOrder(int displayOrder) {
     this.displayOrder = displayOrder;
 }
}
