/*
 * Destroys its own GameObject on Awake; UpdateBalancer does nothing.
 */
using UnityEngine;

public class BalancerButton : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject);
    }

    public void UpdateBalancer()
    {
    }

}
