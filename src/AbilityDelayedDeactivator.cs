/*
 * Unregisters its GameObject from the parent Ability when it is destroyed.
 */
using UnityEngine;

public class AbilityDelayedDeactivator : MonoBehaviour
{
    public Ability parent;

    void OnDestroy()
    {
        parent.RemoveDeactivator(gameObject);
    }
}
