/*
 * Spends endurance and a poison stat to poison nearby enemy animals in a trigger collider. Update
 * keeps the ability blocked through its own deactivator unless the attack ability is active,
 * enough poison is stored and at least one living enemy is tracked as an activator. CheckItem
 * registers those activators when the collider reports objects, and Act applies the damage.
 */
using UnityEngine;

public class PoisonAttackAbility : ActiveAbility
{
    [SerializeField] private PlayerTriggerCollider triggerCollider;
    [SerializeField] private float poisonDuration = 5f;
    [SerializeField] private float poisonTicks = 1f;

    [SerializeField] private float enduranceCost = 10f;
    [SerializeField] private float poisonCost = 25f;
    [SerializeField] private float[] poisonDmgLevels;

    private AttackAbility attackAbility;
    private Endurance endurance;
    private PoisonStat poisonStat;

    protected override void Start()
    {
        base.Start();
        
        UpdateState();
        triggerCollider.itemCheckers.Add(this);
        attackAbility = GetAbility<AttackAbility>();
        endurance = GetAbility<Endurance>();
        poisonStat = GetAbility<PoisonStat>();
    }

    protected override void Update()
    {
        base.Update();
        // A target that died or was destroyed in range stops counting.
        foreach (GameObject o in activators.ToArray())
        {
            if (o == null || !CheckItem(o))
                RemoveActivator(o);
        }
        // Only the poison stat is checked here; Act checks the endurance cost again and does
        // nothing if either stat is short.
        if (attackAbility.active && poisonStat.Value >= poisonCost && GetActivatorsCount() > 0)
        {
            RemoveDeactivator(this);
        }
        else
        {
            AddDeactivator(this);
        }
    }

    public override void Act()
    {
        base.Act();
        if (endurance.Value >= enduranceCost && poisonStat.Value >= poisonCost)
        {
            // Both costs are paid once per use, before and regardless of how many targets are hit.
            endurance.Value -= enduranceCost;
            poisonStat.Value -= poisonCost;
            animal.animator.SetTrigger("specialAttack");
            foreach (GameObject o in triggerCollider.collidedObjects)
            {
                // A destroyed object in the list is skipped, so targets after it are still poisoned.
                if (o == null)
                {
                    continue;
                }
                else
                {
                    Animal targetAnimal = o.GetComponent<Animal>();
                    if (targetAnimal != null)
                    {
                        if (targetAnimal.side != animal.side)
                        {
                            Health health = targetAnimal.GetAbility<Health>();
                            if (health != null && health.Value > 0f)
                            {
                                // Damage per tick comes from poisonDmgLevels indexed by the
                                // ability level, so the array needs an entry for every level in
                                // use.
                                health.PoisonDamage(poisonDuration, poisonTicks, poisonDmgLevels[level]);
                                if (playerAbility)
                                {
                                    attackAbility.ShowEnemyHealth(health.Value / health.maxValue);
                                    // For the player the loop stops after the first living enemy,
                                    // whose health ratio is shown; other owners poison every
                                    // living enemy in the collider.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public override bool CheckItem(GameObject item)
    {
        Animal itemAnimal = item.GetComponent<Animal>();
        if (itemAnimal != null)
        {
            if (itemAnimal.side != animal.side)
            {
                Health health = itemAnimal.GetAbility<Health>();
                if (health != null)
                {
                    if (health.Value > 0f)
                    {
                        // CheckItem both tests and registers, returning true only for a living
                        // enemy that has a Health ability.
                        AddActivator(item);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        RemoveActivator(item);
    }
}
