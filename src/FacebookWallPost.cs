/*
 * Holds the message, caption and image link for a wall post behind virtual accessors; the
 * no-argument constructor starts all three as String.Empty.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FacebookWallPost
{
	/// <summary>
	/// Unity's serializer skips private fields that lack SerializeField, so these values live only
	/// through the accessors at run time.
	/// </summary>
	private String msg;
	private String caption;
	private String imgLink;
	
	public FacebookWallPost()
	{
		msg = String.Empty;
		caption = String.Empty;
		imgLink = String.Empty;
	}

	public FacebookWallPost(String msg, String caption, String imgLink)
	{
		this.msg = msg;
		this.caption = caption;
		this.imgLink = imgLink;
	}

	public virtual String  GetMsg()
	{
		return msg;
	}

	public virtual void  SetMsg(String msg)
	{
		this.msg = msg;
	}

	public virtual String  GetCaption()
	{
		return caption;
	}

	public virtual void SetCaption(String caption)
	{
		this.caption = caption;
	}

	public virtual String GetImgLink()
	{
		return imgLink;
	}

	public virtual void SetImgLink(String link)
	{
		this.imgLink = link;
	}
}
