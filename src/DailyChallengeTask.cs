/*
 * Holds one task of a daily challenge behind virtual get/set pairs: what to collect, how many are
 * needed, how many have been gathered so far, and a completion flag. MetaDataController's linking
 * places these objects into a DailyChallenge's taskRecord.
 */
using UnityEngine;
using System;

/**
 * A daily challenge task Record is a task for a specific task listed under the "dailychallengetask" table.
 * Daily challenges can have one or more tasks
 */
[System.Serializable]
public class DailyChallengeTask 
{
	public int		taskId;
	public String	taskName;
	public String	taskDescription;
	public int   	taskType;
	public int		taskItem;
	public int		itemQuantity;
	public int		collectedQuantity;  //this is for example how many collected buns, need to keep track of this.
	public String	taskImagePath;
	public int		isTaskCompleted;
	
	/// <summary>
	/// taskName and taskImagePath are left null. itemQuantity starts at -1, a value that
	/// SetItemQuantity itself can never store.
	/// </summary>
	public DailyChallengeTask()
	{
		taskId = -1;
		taskDescription = String.Empty;
		taskType = -1;
		taskItem = -1;
		itemQuantity = -1;
		isTaskCompleted = 0;
		collectedQuantity = 0;
	}
	
	/// <summary>
	/// Unlike SetItemQuantity, this constructor does no clamping, so a negative itemQuantity passed
	/// in is kept as given.
	/// </summary>
	public DailyChallengeTask( int taskId, String taskName, String taskDescription, int taskType, int taskItem, int itemQuantity, int collectedQuantity, String taskImagePath, int isTaskCompleted)
	{
		this.taskId = taskId;
		this.taskName = taskName;
		this.taskDescription = taskDescription;
		this.taskType = taskType;
		this.taskItem = taskItem;
		this.taskImagePath = taskImagePath;
		this.itemQuantity = itemQuantity;
		this.collectedQuantity = collectedQuantity;
		this.isTaskCompleted = isTaskCompleted;
	}
	
	
	public virtual void SetTaskId(int taskId)
	{
		this.taskId = taskId;
	}
	
	public virtual int  GetTaskId()
	{
		return taskId;
	}

	public virtual void SetTaskName(String taskName)
	{
		this.taskName = taskName;
	}
	
	public virtual String  GetTaskName()
	{
		return taskName;
	}
	
	public virtual void SetTaskDescription(String taskDescription)
	{
		this.taskDescription = taskDescription;
	}
	
	public virtual String  GetTaskDescription()
	{
		return taskDescription;
	}
	
	public virtual void SetTaskType(int taskType)
	{
		this.taskType = taskType;
	}

	public virtual int  GetTaskType()
	{
		return taskType;
	}
    
	public virtual void SetTaskItem(int taskItem)
	{
		this.taskItem = taskItem;
	}

	public virtual int  GetTaskItem()
	{
		return taskItem;
	}
	
	public virtual void SetItemQuantity(int itemQuantity)
	{
		// Negative input is stored as 0, so SetItemQuantity(-5) leaves itemQuantity at 0.
		if(itemQuantity < 0)
			itemQuantity = 0;
			
		this.itemQuantity = itemQuantity;
	}
	
	public virtual int  GetItemQuantity()
	{
		return itemQuantity;
	}

	public virtual void SetCollectedQuantity(int collectedQuantity)
	{
		this.collectedQuantity = collectedQuantity;
	}
	
	public virtual int  GetCollectedQuantity()
	{
		return collectedQuantity;
	}
	
	public virtual void SetTaskImagePath(String taskImagePath)
	{
		this.taskImagePath = taskImagePath;
	}
	
	public virtual String  GetTaskImagePath()
	{
		return taskImagePath;
	}
	
	public virtual void SetTaskCompleted(int isTaskCompleted)
	{
		this.isTaskCompleted = isTaskCompleted;
	}
	
	public virtual int  IsTaskCompleted()
	{
		return isTaskCompleted;
	}
	
	public virtual void IncrementCollectedQuantity(int quantity)
	{
		// Adds with no upper bound and leaves isTaskCompleted alone: collectedQuantity 3 plus
		// quantity 2 becomes 5 even when itemQuantity is 4. A negative quantity lowers the count.
		collectedQuantity += quantity;
	}
}
