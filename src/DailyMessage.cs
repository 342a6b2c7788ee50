/*
 * Plain data holder for a message's title, body text, button label and two window numbers, with
 * virtual get/set pairs over public fields and no logic of its own.
 */
using UnityEngine;
using System;

/**
 * A dailymessage record is a record that is stored under the "dailymessage" table on the server.  It is used to display dailymessages to the user enventually.
 */
[System.Serializable]
public class DailyMessage
{
	public String title; 
	public String message;
	public String btnText;
	public int windowId;
	public int openWindow;
	
	/// <summary>
	/// Texts default to String.Empty and windowId and openWindow to -1, so a record built this way
	/// has no null strings.
	/// </summary>
	public DailyMessage()
	{
		title = String.Empty;
		message = String.Empty;
		btnText = String.Empty;
		windowId = -1;
		openWindow = -1;
	}
	
	public 	DailyMessage( String title, String message, String btnText, int windowId, int openWindow)
	{
		this.title = title;
		this.message = message;
		this.btnText = btnText;
		this.windowId = windowId;
		this.openWindow = openWindow;
	}
	
	public virtual void SetTitle(String title)
	{
		this.title = title;
	}
		
	public virtual void SetMessage(String message)
	{
		this.message = message;
	}
	
	public virtual void SetBtnText(String btnText)
	{
		this.btnText = btnText;
	}
	
	public virtual void SetWindowId(int windowId)
	{
		this.windowId = windowId;
	}
	
	public virtual void SetOpenWindow(int openWindow)
	{
		this.openWindow = openWindow;
	}
	
	public virtual String GetTitle()
	{
		return title;
	}
		
	public virtual String GetMessage()
	{
		return message;
	}
	
	public virtual String GetBtnText()
	{
		return btnText;
	}
	
	public virtual int GetWindowId()
	{
		return windowId;
	}
	
	public virtual int GetOpenWindow()
	{
		return openWindow;
	}
}
