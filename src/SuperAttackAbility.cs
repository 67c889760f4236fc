/*
 * Special attack that can be used only while AttackAbility is active. Each Act spends
 * enduranceCost from Endurance, plays the special animation, and damages animals on the other side
 * that are found in the trigger collider.
 */
using UnityEngine;

public class SuperAttackAbility : ActiveAbility 
{
	public PlayerTriggerCollider triggerCollider;
	
	private AttackAbility attackAbility;
	private Endurance endurance;
	
	public float enduranceCost = 25;
	
	protected override void Start ()
	{
		base.Start ();

		attackAbility = GetAbility<AttackAbility>();
		endurance = GetAbility<Endurance>();
	}
	
	protected override void Update ()
	{
		base.Update ();
		
		// Activation is updated every frame to follow AttackAbility.
		if (attackAbility.active)
		{
			AddActivator(this);
		}
		else
		{
			RemoveActivator(this);
		}
	}
	
	public override void Act()
	{		
		base.Act ();
		
		if(endurance.Value >= enduranceCost)
		{
			endurance.Value -= enduranceCost;
			
			animal.animator.SetTrigger("specialAttack");
			
			foreach(GameObject go in triggerCollider.collidedObjects)
			{
				// A destroyed collided object is skipped; the enemies after it are still hit.
				if(go == null)
					continue;

				Animal other = go.GetComponent<Animal>();
				
				if(other != null && other.side != animal.side)
				{
					Health health = other.GetAbility<Health>();
					
					if(health != null)
					{
						// Damage is attackAbility.damage × 2.5 + level × 0.5, so damage 10 at
						// level 2 gives 26. For the player, the loop stops after the first enemy
						// is hit.
						health.ApplyDamage(attackAbility.damage*2.5f+level*0.5f, true);

						if(playerAbility)
						{
							attackAbility.ShowEnemyHealth(health.Value/health.maxValue);
							break;
						}
					}
				}
			}	
		}
	}
}
