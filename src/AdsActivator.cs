/*
 * Activates every non-null GameObject in the ads array when this component awakes.
 */
using UnityEngine;

public class AdsActivator : MonoBehaviour
{

    public bool destroy;
    public GameObject[] ads;

    void Awake()
    {
        
        for(int i = 0; i < ads.Length; i++)
        {
            if(ads[i] != null)
                ads[i].SetActive(true);
        }
    }
	

}
