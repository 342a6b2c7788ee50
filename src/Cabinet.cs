/*
 * Runs a four-page prize cabinet that slides a single prize strip sideways. Page changes come from
 * prev/next button notifications, a SetPage notification and horizontal touch swipes. Every change
 * goes through NextPage, which starts a one-second tween and schedules TweenComplete.
 * eventListening stays false until then, so buttons and swipes are ignored while the strip moves.
 * currentPage (0 to 3) is shared state that picks both the strip position and the highlighted
 * pagination dot.
 */
using UnityEngine;

[System.Serializable]
public class Cabinet : MonoBehaviour
{
    public UISprite[] paginationDots = new UISprite[4];
    public int currentPage = 0;
    public bool eventListening = true;
    public GameObject prize;
    public GameObject[] pages = new GameObject[4];
	public UIPanel HUD;
	public UIPanel PrizeCabinet;
	public int  PositionX=0;
    public int max = 10;
    public int deltaPosition=0;
		
    public virtual void Start() 
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "PrizeCabinetEventHandler");
        NotificationCenter.DefaultCenter().AddObserver(this, "HidePrizeCabinet");
		NotificationCenter.DefaultCenter().AddObserver(this, "SetPage");
        UpdatePaginationUI();
    }

    public virtual void PrizeCabinetEventHandler(Notification notice) 
    {
        string infoMsg = (string)notice.data;
        if (eventListening) 
        {
            if (infoMsg == "next-btn" && currentPage < 3) 
            {
                currentPage++;
                NotificationCenter.DefaultCenter().PostNotification(this, "PlaySwipeSound");
            }

            if (infoMsg == "prev-btn" && currentPage > 0) 
            {
                currentPage--;
                NotificationCenter.DefaultCenter().PostNotification(this, "PlaySwipeSound");
            }

            // NextPage runs even when the page did not change (for example "next" on page 3),
            // which still re-tweens and locks input for one second.
            NextPage();
            eventListening = false;

        }
    }

	public virtual void SetPage (Notification notification)
	{
		// The posted value is used as is, and UpdatePaginationUI indexes paginationDots with it,
		// so it must be 0 to 3; input is not locked here.
		currentPage = (int) notification.data;
		NextPage();
	}
	
    public virtual void NextPage() 
    {
        // The target x is -400 - page * 840, so page 0 goes to -400 and page 3 to -2920.
        iTween.MoveTo(prize, iTween.Hash("x", -400 - currentPage * 840, "islocal", true, "time", 1f));

        // The dots update after 0.1 s, and TweenComplete re-enables input at 1 s, matching the
        // tween time.
        Invoke("UpdatePaginationUI",0.1f);
		Invoke("TweenComplete",1f);
    }


    public virtual void UpdatePaginationUI() 
    {
        // Pushes all four dots to depth -2, then lifts the current one to depth 0.
        for (int i = 0; i < 4; i++) 
        {
            paginationDots[i].depth = -2;
        }
        paginationDots[currentPage].depth = 0;
    }


	public virtual void HidePrizeCabinet()
	{
		HUD.gameObject.SetActive(true);
		PrizeCabinet.enabled=false;
	}
	
    public virtual void TweenComplete() 
    {
        eventListening = true;
    }
	
	public virtual void Update()
	{
		if (!eventListening)
			return;
		
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				Debug.Log("TouchCount in Prize Window: ==== " + Input.touchCount);
				// The value is truncated to int, so the ±1.4 tests below pass only for a movement
				// of 2 or more pixels either way.
				deltaPosition =(int) Input.GetTouch(0).deltaPosition.x;
				Debug.Log("deltaPosition of touch in Prize Window: ==== "+ deltaPosition);
				// Dragging right goes to the previous page and dragging left to the next.
				if (deltaPosition > 1.4f && currentPage > 0)
				{
					 currentPage--;
					
				}
				else if (deltaPosition < -1.4f && currentPage < 3) 
				{					
					currentPage++;
				}
				
				// Any moved touch locks input and re-tweens, even one too small to change the
				// page.
				NextPage();
            	eventListening = false;
				
			}
		}
	}
}
