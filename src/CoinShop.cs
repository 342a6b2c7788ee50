/*
 * Switches the coin shop between its coin and spin tabs and shows the player's coin and slot-card
 * counts. Start selects the coin tab and subscribes to three notifications named after the
 * methods, so other objects can switch tabs or refresh the counts.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class CoinShop : MonoBehaviour
{

	public UISprite coinTabEnabled;
	public UISprite coinTabDisabled;
	public UISprite spinTabEnabled;
	public UISprite spinTabDisabled;
	public GameObject coinTab;
	public GameObject spinTab;
	public UILabel spinCount;
	public UILabel coinCount;
	public GameStateController gameState;

	public virtual void Start()
	{
		ShowCoinTab();
		NotificationCenter.DefaultCenter().AddObserver(this, "ShowCoinTab");
		NotificationCenter.DefaultCenter().AddObserver(this, "ShowSpinTab");
		NotificationCenter.DefaultCenter().AddObserver(this, "SpinCoinCount");
		SpinCoinCount();
	}

	/// <summary>
	/// A sprite at depth 103 is drawn over one at 100. The selected tab shows its enabled sprite
	/// and the other tab shows its disabled one.
	/// </summary>
	public virtual void ShowSpinTab()
	{
        ((UIWidget) spinTabEnabled).depth = 103;
        ((UIWidget) spinTabDisabled).depth = 100;
        ((UIWidget) coinTabDisabled).depth = 103;
        ((UIWidget) coinTabEnabled).depth = 100;
		coinTab.active = false;
		spinTab.active = true;
        SpinCoinCount();
	}

	public virtual void ShowCoinTab()
	{
        ((UIWidget) spinTabEnabled).depth = 100;
        ((UIWidget) spinTabDisabled).depth = 103;
        ((UIWidget) coinTabDisabled).depth = 100;
        ((UIWidget) coinTabEnabled).depth = 103;
		coinTab.active = true;
		spinTab.active = false;
        SpinCoinCount();
	}

	public virtual void SpinCoinCount()
	{
		// The controller is looked up once and cached.
		if (gameState == null)
		{
			gameState = GameStateController.GetGameStateController();
		}
		coinCount.text = gameState.GetCoins() + string.Empty;
		spinCount.text = gameState.GetSlotCard() + string.Empty;
	}
}
