using UnityEngine;

/// <summary>
/// Switches the animal between its ground move ability and its fly move ability.
/// </summary>
public class FlyLandToggle : PassiveAbility
{
    public bool isFlying;
    public MoveAbility groundMoveAbility;
    public FlyMoveAbility flyMoveAbility;

    public bool isGrounded
    {
        get
        {
            return !isFlying;
        }
    }

    protected override void Start()
    {
        base.Start();
        if (flyMoveAbility == null)
            flyMoveAbility = GetAbility<FlyMoveAbility>();
        if (groundMoveAbility == null)
            groundMoveAbility = animal.abilities.Find(a => a is MoveAbility && a != flyMoveAbility) as MoveAbility;
        Switch(isFlying);
    }

    public void FlyOn()
    {
        Switch(true);
    }

    public void FlyOff()
    {
        Switch(false);
        FlyAbility flyAbility = GetAbility<FlyAbility>();
        if (flyAbility != null)
            flyAbility.HewstonWeAreLanded();
    }

    void Switch(bool fly)
    {
        isFlying = fly;
        animal.animator.SetBool("fly", fly);
        flyMoveAbility.SetFlyMode(fly);
        // Gravity is set between the two switches, so a ground move that sets gravity itself, as
        // wall moving does, has the last word on landing.
        if (fly)
        {
            if (groundMoveAbility != null)
                groundMoveAbility.AddDeactivator(this);
            flyMoveAbility.RemoveDeactivator(this);
            animal.rb.useGravity = false;
        }
        else
        {
            flyMoveAbility.AddDeactivator(this);
            animal.rb.useGravity = true;
            if (groundMoveAbility != null)
                groundMoveAbility.RemoveDeactivator(this);
        }
    }
}
