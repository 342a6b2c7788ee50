/*
 * Bobs a group of arrows up and down and pulses a sprite's colour every frame. The ShowArrows and
 * HideArrows notifications switch the panel holding them on and off.
 */
using System;
using UnityEngine;
[Serializable]
public class ArrowsAnimations : MonoBehaviour
{
	public GameObject arrows;
	public UISprite text;
	public GameObject panel;
	public Color colorStart, colorEnd;
	
	//Called on the first frame
	public virtual void Start ()
	{
		NotificationCenter.DefaultCenter().AddObserver (this, "ShowArrows");
		NotificationCenter.DefaultCenter().AddObserver (this, "HideArrows");
	}
	
	public virtual void ShowArrows ()
	{
		panel.active = true;
	}

	public virtual void HideArrows ()
	{
		panel.active = false;
	}	
	
	
	public virtual void Update ()
	{
		// PingPong climbs from 0 to 1 over one second and falls back over the next, so at
		// Time.time 1.5 it gives 0.5 and places the arrows at local y 0.
		float lerpPos = Mathf.PingPong(Time.time, 1);
		arrows.transform.localPosition = Vector3.Lerp(new Vector3(0,10,0),new Vector3(0,-10,0),lerpPos);
		
		float lerp = Mathf.PingPong(Time.time, 1);
		text.color = Color.Lerp (colorStart, colorEnd, lerp);
		
		
	}
}
