/*
 * Counts coins that land in the basket or in either gutter, and raises popup notifications when
 * this trigger catches a coin or a prize. The per-zone counts are kept in GameStateController, and
 * DropCoins later reads them to tune coin rotation.
 */
using UnityEngine;
using System;

[Serializable]
public class BasicCoinEvents : MonoBehaviour {

	public GameStateController gameStateController ;
	public BasicCoinEvents () {}

	// Use this for initialization
	void Start ()
	{
		gameStateController = GameStateController.GetGameStateController ();
	}

	void OnTriggerEnter (Collider other) {

		// While the bucket coin is active, every trigger carrying this script counts as the
		// basket, gutters included.
		if(transform.gameObject.name == "basket" || gameStateController.GetIsBucketCoinActive())
		{
			if(other.tag == "Coins") {
				gameStateController.IncrementBasketCoins();
				NotificationCenter.DefaultCenter().PostNotification (this, "DisplayCoinPopup");
			}
		
			if(other.tag == "Prizes") 
			{
				
				NotificationCenter.DefaultCenter().PostNotification (this, "DisplayPrizePopup");
			}
		}
		else
		{
			if(other.tag == "Coins" && transform.gameObject.name == "gutter_left")
				gameStateController.IncrementLeftGutterCoins();

			if(other.tag == "Coins" && transform.gameObject.name == "gutter_right")
				gameStateController.IncrementRightGutterCoins();
		}
	}
}
