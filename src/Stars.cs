using UnityEngine;

/// <summary>
/// An empty behaviour; it adds nothing but a component on its GameObject.
/// </summary>
[System.Serializable]
public class Stars : MonoBehaviour
{
	
	// Use this for initialization
	public virtual void Start ()
	{
	}
}
