/*
 * Deactivates its GameObject during Awake when the serialized flag is set, otherwise leaves it
 * active.
 */
using UnityEngine;

public class AmazonButtonCheck : MonoBehaviour 
{
	[SerializeField]
	private bool isAmazonButton;

	// Use this for initialization
	void Awake () 
	{
 		this.gameObject.SetActive(!isAmazonButton);
 		Debug.Log("ACTIVE " + !isAmazonButton);
	}
}
