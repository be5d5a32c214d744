/*
 * Holds a name set through SetLTName and logs an error in Start if it is still null.
 */
using UnityEngine;
using LTDebug;

public class LTObject : MonoBehaviour {

	public string ltName;

	// Use this for initialization
	void Start () {
		if(ltName == null){
			LTDebug.LTDebug.LogError("该对象未初始化:"+this.gameObject);
		}	
	}
	
	public void SetLTName(string _ltName){
		this.ltName = _ltName;
	}
}
