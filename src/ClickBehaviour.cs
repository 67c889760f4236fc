using UnityEngine;


public class ClickBehaviour : MonoBehaviour {

	public GameObject clickObject;
	public string clickFunction = "Click";
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Sends the named method to clickObject and its children. BroadcastMessage logs an error when
	/// none of them has it.
	/// </summary>
	public void PerformClick()
	{
		clickObject.BroadcastMessage(clickFunction);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
