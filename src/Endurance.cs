/*
 * Regenerates a stamina stat each tick at a rate reduced by forward or backward movement, and
 * slows the animal through the shared MoveAbility speed multiplier while the stat is low.
 */
using UnityEngine;
using UnityEngine.UI;

public class Endurance : StatAbility
{
    private MoveAbility moveAbility;
    private AttackAbility attackAbility;

    public float regenRate = 10f;

    protected override void Start()
    {
        moveAbility = GetAbility<MoveAbility>();
        attackAbility = GetAbility<AttackAbility>();
        base.Start();
    }

    public override void Act()
    {
        base.Act();
        float modRegenRate = regenRate;
        float move = Mathf.Abs(moveAbility.moveDirection.y);
        // Only the forward/back axis matters: above 0.5 regen stops, otherwise it halves, so with
        // regenRate 10 and refreshTime 0.1 a tick adds 1, 0.5 or 0.
        if (move > 0)
        {
            if (move > 0.5f)
            {
                modRegenRate = 0f;
            }
            else
            {
                modRegenRate /= 2;
            }
        }
        Value += (modRegenRate) * refreshTime;
    }

    public void Change(float change)
    {
        Value += change;
    }

    protected override void OnLowValue()
    {
        base.OnLowValue();
        // The doubling in OnNormalValue undoes this halving, so the two must stay paired or the
        // speed drifts.
        moveAbility.speedMultiplyer *= 0.5f;
    }

    protected override void OnNormalValue()
    {
        base.OnNormalValue();
        if (moveAbility != null)
        {
            moveAbility.speedMultiplyer *= 2f;
        }
    }
}
