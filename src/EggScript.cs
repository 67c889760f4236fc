using UnityEngine;

/// <summary>
/// Has no behavior.
/// </summary>
public class EggScript : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	    {
	
	    }
}
