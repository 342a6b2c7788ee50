/*
 * On the first Update after it starts, activates the assigned network caller object once, then
 * does nothing on later frames.
 */
using UnityEngine;
[System.Serializable]
public class InitLoading : MonoBehaviour {
	public GameObject networkCallerObj;
    private bool isUpdate;
    public  InitLoading()
    {
        isUpdate = true;
    }
    public virtual void Update()
    {
        if(isUpdate)
        {
            isUpdate = false;
            networkCallerObj.SetActive(true);
        }
       
       
    }
}
