/*
 * Starts a game from the welcome popup, either on a click or when a StartGame notification
 * arrives. Both routes run StartGame, which marks the game running, hides the popup's parent,
 * makes the HUD visible and posts follow-up notifications.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class WelcomePopupEvents : MonoBehaviour
{

    public GameObject welcomePopup;

    public UIPanel HUDPanel;

    public virtual void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "StartGame");
    }

    public virtual void OnClick()
    {
        StartGame();
    }

    public virtual void StartGame()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "GamePlayEvent");
        GameStateController.isGameRunning = true;
        GameObject gameObject = GameObject.FindGameObjectWithTag("MainCamera");
        gameObject.SendMessage("UpdateConfigurations");
        this.welcomePopup.transform.parent.gameObject.active = false;
        HUDPanel.alpha = 1f;
        NotificationCenter.DefaultCenter().PostNotification(this, "UpdateParticles");
        // DisplayDailyMessage is posted only when GetShowDailyMessage returns a nonzero value.
        if ((GameStateController.GetGameStateController().GetShowDailyMessage()) != 0) NotificationCenter.DefaultCenter().PostNotification(this, "DisplayDailyMessage");
    }

}
