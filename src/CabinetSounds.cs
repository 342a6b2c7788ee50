/*
 * Plays the swipe clip on the attached AudioSource whenever a PlaySwipeSound notification arrives
 * and the sound preference is on.
 */
using UnityEngine;

[System.Serializable]
public class CabinetSounds : MonoBehaviour
{
    public AudioClip redeemSound;
    public AudioClip swipeSound;

    public virtual void Start() 
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "PlaySwipeSound");
    }

    public virtual void PlaySwipeSound() 
    {
        // A missing SOUND preference counts as 1, so sound is on by default; Play restarts the
        // source with the swipe clip.
        if (PlayerPrefs.GetInt(Constants.SOUND, 1) == 1) 
        {
            GetComponent<AudioSource>().clip = swipeSound;
            GetComponent<AudioSource>().Play();
        }
    }
}
