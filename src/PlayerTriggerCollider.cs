/*
 * Tracks the GameObjects inside this trigger and passes every entry and exit to each Ability in
 * itemCheckers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.SceneManagement;

public class PlayerTriggerCollider : MonoBehaviour
{
    public List<GameObject> collidedObjects;
    public List<Ability> itemCheckers;

    void OnTriggerEnter(Collider col)
    {
        // The list holds each object once, but the checkers hear about every entry, repeated or
        // not.
        if (!collidedObjects.Contains(col.gameObject))
            collidedObjects.Add(col.gameObject);

        for (int i = 0; i < itemCheckers.Count; i++)
        {
            itemCheckers[i].CheckItem(col.gameObject);
        }
    }

    void OnTriggerExit(Collider col)
    {
        collidedObjects.Remove(col.gameObject);

        for (int i = 0; i < itemCheckers.Count; i++)
        {
            itemCheckers[i].UncheckItem(col.gameObject);
        }
    }
}
