/*
 * On each passive tick, works out the direction toward target with height dropped, so reaching
 * depends only on ground distance.
 */
using UnityEngine;

/// <summary>
/// Gives the flat world direction toward target, or zero once within endReachedDistance.
/// </summary>
public class PathFindAbility : PassiveAbility
{
    public Transform target;
    public Vector3 moveDirection;
    public float endReachedDistance = 1.5f;

    public bool TargetReached { get; private set; }

    public override void Act()
    {
        base.Act();
        if (target == null)
        {
            TargetReached = false;
            moveDirection = Vector3.zero;
            return;
        }

        Vector3 toTarget = target.position - animal.transform.position;
        toTarget.y = 0f;
        // A target 3 to the side and 4 ahead is 5 away, more than 1.5, so the direction is (0.6,
        // 0, 0.8).
        TargetReached = toTarget.magnitude <= endReachedDistance;
        moveDirection = TargetReached ? Vector3.zero : toTarget.normalized;
    }
}
