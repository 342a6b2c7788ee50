/*
 * Pulses the gutter material between two colours while a bool notification says bucket mode is on,
 * and resets it to colorStart when it is off. While the flag is on, GutterGlow and
 * RepeatGutterGlow restart each other every 0.05 seconds, and each step checks bucketFlag again.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;



[System.Serializable]

public class GuttersGlow : MonoBehaviour {

    public Color colorStart;

    public Color colorEnd;

    public float duration;

    public bool bucketFlag;

    public GuttersGlow() {
        this.duration = 1f;
    }

    public virtual void Start() {
        NotificationCenter.DefaultCenter().AddObserver(this, "GutterGlowNotification");
        // Posting false straight after subscribing resets the shared material, and so every
        // renderer using it, to colorStart at startup.
        NotificationCenter.DefaultCenter().PostNotification(this, "GutterGlowNotification", false);
    }

    public virtual void GutterGlowNotification( Notification notification) {
        this.bucketFlag = (bool)notification.data;
        if (this.bucketFlag) {
            StartCoroutine(GutterGlow());
        } else {
            this.GetComponent<Renderer>().sharedMaterial.color = this.colorStart;
        }
    }

    public virtual IEnumerator GutterGlow() {
        // With duration 1, at Time.time 1.3 PingPong gives 0.7, a colour 70% of the way to
        // colorEnd.
        var lerp = Mathf.PingPong(Time.time, this.duration);
        this.GetComponent<Renderer>().sharedMaterial.color = Color.Lerp(this.colorStart, this.colorEnd, lerp);
        if (this.bucketFlag) {
            yield return new WaitForSeconds(0.05f);
            RepeatGutterGlow();
        } else {
            this.GetComponent<Renderer>().sharedMaterial.color = this.colorStart;
        }
    }

    public virtual void RepeatGutterGlow() {
        if (this.bucketFlag) {
            StartCoroutine(GutterGlow());
        } else {
            this.GetComponent<Renderer>().sharedMaterial.color = this.colorStart;
        }
    }
}
