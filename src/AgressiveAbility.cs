using UnityEngine;

/// <summary>
/// Chases a living animal of another side that enters the trigger and attacks it once reached.
/// </summary>
public class AgressiveAbility : PassiveAbility
{
    private PathFindAbility pathFindAbility;
    private AttackAbility attackAbility;

    protected override void Start()
    {
        base.Start();
        pathFindAbility = GetAbility<PathFindAbility>();
        attackAbility = GetAbility<AttackAbility>();
    }

    public override void Act()
    {
        base.Act();
        Transform target = pathFindAbility.target;
        if (target != null && pathFindAbility.TargetReached)
        {
            Animal prey = target.GetComponent<Animal>();
            if (prey != null && prey.side != animal.side)
                attackAbility.Act();
        }
    }

    public override bool CheckItem(GameObject item)
    {
        Animal prey = item.GetComponent<Animal>();
        if (prey == null || prey.side == animal.side || !isActiveAndEnabled)
            return false;
        Health health = prey.GetAbility<Health>();
        if (health == null || health.Value <= 0f)
            return false;
        pathFindAbility.target = prey.transform;
        return true;
    }

    public override void UncheckItem(GameObject item)
    {
        if (pathFindAbility.target == item.transform)
            pathFindAbility.target = null;
    }
}
