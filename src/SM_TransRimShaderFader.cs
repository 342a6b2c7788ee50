/*
 * Lowers the material's _AllPower from startStr every frame at speed*startStr per second. With the
 * defaults 2 and 3 it reaches 0 after one third of a second and keeps falling.
 */
using UnityEngine;

using UnityScript.Lang;
using System;
[Serializable]
public class SM_TransRimShaderFader : MonoBehaviour 
{
	public float startStr=2;
	public float speed=3;
	private float timeGoes;
	private float currStr;
	
	public virtual void Update ()
	{
		timeGoes += Time.deltaTime * speed * startStr;
		currStr = startStr - timeGoes;
		GetComponent<Renderer>().material.SetFloat ("_AllPower" , currStr);
	}
}
