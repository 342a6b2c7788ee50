/*
 * Slides the HUD side drawer between a retracted x and a position 90 units to its left, tracking
 * which way it last moved. Start records both positions, re-reads them a second later, and starts
 * a repeating ten-second auto-open. MoveHudPanel toggles the drawer and DefaultHudPanel only
 * retracts it. All three movers share the canMove lock, which MoveComplete releases after the
 * one-second tween.
 */
using UnityEngine;

[System.Serializable]
public class HudPanel : MonoBehaviour
{
	public bool canMoveForward = true;
	public GameObject hudPanel;
	public bool canMove = true;
	public UISprite ExpandedBackground;
	private float backX;
	private float frontX;

	public virtual void Start ()
	{
		backX = hudPanel.transform.localPosition.x;
		// E.g. a starting x of 200 gives frontX 110.
		frontX = backX - 90;
		Invoke("UpdateReference",1);
		
		NotificationCenter.DefaultCenter().AddObserver(this,"MoveHudPanel");
		NotificationCenter.DefaultCenter ().AddObserver (this, "DefaultHudPanel");
		InvokeRepeating("OpenSideDrawer",10,10);
	}
	
	public virtual void OnDestroy ()
	{
		CancelInvoke("OpenSideDrawer");
	}
	
	/// <summary>
	/// Only ever opens the drawer, and flips the background depth only when it does.
	/// </summary>
	public virtual void OpenSideDrawer ()
	{
		if (canMove) {
			canMove = false;
			Invoke ("MoveComplete", 1);
			if (canMoveForward) {
				iTween.MoveTo (hudPanel, iTween.Hash("x",frontX,"y",hudPanel.transform.localPosition.y,"z",hudPanel.transform.localPosition.z,"time",1,"islocal",true));
				canMoveForward = false;
				ExpandedBackground.depth = ExpandedBackground.depth * -1;
			} 
		}
	}

	public virtual void UpdateReference ()
	{
		backX = hudPanel.transform.localPosition.x;
		frontX = backX - 90;

	}

	public virtual void MoveComplete ()
	{
		canMove = true;
	}

	public virtual void MoveHudPanel ()
	{
		if (canMove) {
			canMove = false;
			Invoke ("MoveComplete", 1);
			if (canMoveForward) {
				iTween.MoveTo (hudPanel, iTween.Hash("x",frontX,"y",hudPanel.transform.localPosition.y,"z",hudPanel.transform.localPosition.z,"time",1,"islocal",true));
				canMoveForward = false;
			} else {
				iTween.MoveTo (hudPanel, iTween.Hash("x",backX,"y",hudPanel.transform.localPosition.y,"z",hudPanel.transform.localPosition.z,"time",1,"islocal",true));
				canMoveForward = true;
				// Retracting restarts the auto-open cycle, so the drawer reopens ten seconds after
				// being closed by hand.
				CancelInvoke("OpenSideDrawer");
				InvokeRepeating("OpenSideDrawer",10,10);
			}
			
			// Negating the depth swaps the background's draw order on each move, e.g. 3 becomes -3
			// and back; a depth of 0 does not change.
			ExpandedBackground.depth = ExpandedBackground.depth * -1;
		}
	}



	public virtual void DefaultHudPanel ()
	{
		// A call made during a move, while canMove is false, is dropped rather than queued.
		if (canMove) {
			canMove = false;
			Invoke ("MoveComplete", 1);
			if (!canMoveForward) {
				iTween.MoveTo (hudPanel, iTween.Hash("x",backX,"y",hudPanel.transform.localPosition.y,"z",hudPanel.transform.localPosition.z,"time",1,"islocal",true));
				canMoveForward = true;
				ExpandedBackground.depth = ExpandedBackground.depth * -1;
			}
		}
	}

}
