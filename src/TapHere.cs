/*
 * Animates the tap hint: the object named "TapHere" pulses its sprite colour, and the object named
 * "TapHereArrow" bobs between up and down. Both respond to notifications, but only TapHere starts
 * the game service. After DestroyTapArea hides the hint, it may call activateGameCircle, which
 * initialises AGSClient or, if the service is already ready, posts ActivateLeaderboard.
 */
using Boo.Lang.Runtime;
using UnityEngine;



[System.Serializable]

public class TapHere : MonoBehaviour {

    public Color colorStart;

    public Color colorEnd;

    public float duration;

    public Vector3 up;

    public Vector3 down;

    public float translateDuration;

    public UISprite tapHere;

    public float scaleFactor;

    public float standardHeight;

    public Vector3 newScale;

    public float currentHeight;

    public TapHere() {
        this.duration = 1f;
        this.up = new Vector3(-38.2f, -154, 0);
        this.down = new Vector3(-38.2f, -194, 0);
        this.translateDuration = 1f;
        this.scaleFactor = 1;
        this.standardHeight = 960;
    }

    public virtual void Start() {
        this.currentHeight = Screen.height;
        NotificationCenter.DefaultCenter().AddObserver(this, "DestroyTapArea");
        NotificationCenter.DefaultCenter().AddObserver(this, "activateGameCircle");
    }

    public virtual void Update() {
        if (this.gameObject.name == "TapHere") {
            // Dividing by duration keeps the value in 0–1. Example: at Time.time 1.25 with
            // duration 1 it is 0.75.
            var lerpOpacity = Mathf.PingPong(Time.time, this.duration) / this.duration;
            this.tapHere.color = Color.Lerp(this.colorStart, this.colorEnd, lerpOpacity);
        } else {
            if (this.gameObject.name == "TapHereArrow") {
                var lerpTranslate = Mathf.PingPong(Time.time, this.translateDuration) / this.translateDuration;
                // At 0.75 the arrow's y is −154 + 0.75 × (−40) = −184.
                this.gameObject.transform.localPosition = Vector3.Lerp(this.up, this.down, lerpTranslate);
            }
        }
    }

    public virtual void DestroyTapArea() {
        GameStateController.isTapAreaVisible = false;
        this.tapHere.enabled = false;
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        // The game service starts only when the configured package name matches the second
        // constant.
        if (Constants.ANDROID_PACKAGE_NAME == Constants.AMAZON_PACKAGE_NAME) {
            this.activateGameCircle();
        }
    }

    public virtual void activateGameCircle() {
        // Only the "TapHere" object sets up the service, so two objects receiving the same
        // notification cannot start it twice.
        if (this.gameObject.name == "TapHere") {
            Debug.Log(" ---------  activateGameCircle()  ------------ ");
            if (!AGSClient.IsServiceReady()) {
                Debug.Log(" ---------  Game Circle Service Not Ready  ------------ ");
                // The handlers are removed before they are added, so repeat calls never leave
                // duplicate subscriptions.
                AGSClient.ServiceReadyEvent -= new System.Action(this.serviceReadyHandler);
                AGSClient.ServiceNotReadyEvent -= new System.Action<string>(this.serviceNotReadyHandler);
                AGSClient.ServiceReadyEvent += new System.Action(this.serviceReadyHandler);
                AGSClient.ServiceNotReadyEvent += new System.Action<string>(this.serviceNotReadyHandler);
                bool isSandbox;
                bool waitForGameCircleLocalAuthentication;
                bool waitForOptInSilentSignIn;
                isSandbox = true;
                waitForGameCircleLocalAuthentication = false;
                waitForOptInSilentSignIn = false;
                // Init runs in sandbox mode, waiting neither for local authentication nor for a
                // silent opt-in sign-in.
                AGSClient.Init(isSandbox, waitForGameCircleLocalAuthentication, waitForOptInSilentSignIn);
            } else {
                Debug.Log(" ---------  Game Circle Service Ready  ------------ ");
                NotificationCenter.DefaultCenter().PostNotification(this, "ActivateLeaderboard");
            }
        }
    }

    public virtual void serviceNotReadyHandler(string error) {
        Debug.Log("Game Circle Loader----Service is not ready----" + error);
    }

    public virtual void serviceReadyHandler() {
        Debug.Log("Game Circle Loader---- Service is ready");
        NotificationCenter.DefaultCenter().PostNotification(this, "ActivateLeaderboard");
    }
}
