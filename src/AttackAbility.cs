using UnityEngine;

/// <summary>
/// Bites the first living animal of another side in the trigger. Active while one is in range.
/// </summary>
public class AttackAbility : ActiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    public float damage = 10f;
    public float damagePerLevel = 2f;
    public StatBar enemyHealthBar;

    protected override void Start()
    {
        base.Start();
        triggerCollider.itemCheckers.Add(this);
    }

    protected override void Update()
    {
        base.Update();
        // A target that died or was destroyed in range stops counting.
        foreach (GameObject o in activators.ToArray())
        {
            if (!CheckItem(o))
                RemoveActivator(o);
        }
    }

    public override void Act()
    {
        base.Act();
        foreach (GameObject o in triggerCollider.collidedObjects)
        {
            Health health = EnemyHealth(o);
            if (health != null)
            {
                animal.animator.SetTrigger("attack");
                health.ApplyDamage(damage + level * damagePerLevel, true);
                if (playerAbility)
                    ShowEnemyHealth(health.Value / health.maxValue);
                return;
            }
        }
    }

    public void ShowEnemyHealth(float fill)
    {
        if (enemyHealthBar != null)
        {
            enemyHealthBar.gameObject.SetActive(true);
            enemyHealthBar.FillAmount = fill;
        }
    }

    Health EnemyHealth(GameObject item)
    {
        if (item == null)
            return null;
        Animal other = item.GetComponent<Animal>();
        if (other == null || other.side == animal.side)
            return null;
        Health health = other.GetAbility<Health>();
        return health != null && health.Value > 0f ? health : null;
    }

    public override bool CheckItem(GameObject item)
    {
        if (EnemyHealth(item) == null)
            return false;
        AddActivator(item);
        return true;
    }

    public override void UncheckItem(GameObject item)
    {
        RemoveActivator(item);
    }
}
