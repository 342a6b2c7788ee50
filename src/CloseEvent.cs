/*
 * Tapping or clicking this object resumes the game, posts UpdateParticles, shows the HUD and hides
 * the prize cabinet and menu panels.
 */
using UnityEngine;

[System.Serializable]
public class CloseEvent : MonoBehaviour
{
	public UIPanel HUD;
	public UIPanel PrizeCabinet;
	public UIPanel Menu;

	public virtual void OnTap ()
	{
		GameStateController.isGameRunning = true;
		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateParticles");
		HUD.gameObject.SetActive(true);
		PrizeCabinet.gameObject.SetActive(false);
		Menu.gameObject.SetActive(false);
	
	}

	public virtual void OnClick ()
	{
		OnTap ();
	}
}
