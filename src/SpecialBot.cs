/*
 * A Bot whose Start only caches its move, path-finding and health abilities, and whose OnDestroy
 * does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SpecialBot : Bot
{
    protected override void Start()
    {
        moveAbility = GetAbility<MoveAbility>();
        pathFindAbility = GetAbility<PathFindAbility>();
        health = GetAbility<Health>();
    }

    protected override void OnDestroy()
    {
    }

}
