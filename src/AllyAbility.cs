/*
 * Lets an animal follow and defend a player-side animal, or turn hostile toward the player. Start
 * looks up the sibling abilities and blocks the aggressive one, so SetAlly and MakeThisAllyEnemy
 * need Start to have run first; ForceStart runs it on demand. SetAlly registers this ability with
 * the trigger collider, whose CheckItem and UncheckItem calls fill and prune the enemies list. Act
 * then attacks while that list has entries. Otherwise it sphere-casts for living aggressive
 * animals to path toward, falling back to the ally. A Home-tagged item overrides both and sends
 * the pathfinder home.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllyAbility : PassiveAbility
{
	public PlayerTriggerCollider triggerCollider;
	public bool isAlly;
	public bool iFuckedWithYou;

	protected AgressiveAbility agressiveAbility;
	protected PathFindAbility pathFindAbility;
	protected PeacefulAbility peacefulAbility;
	protected AttackAbility attackAbility;

	public float allyDefenseRadius;

	public LayerMask allyDefenseMask;

	protected Animal ally;

	/// <summary>
	/// Aggressive abilities of animals reported by the trigger collider. CheckItem adds to it, and
	/// UncheckItem removes from it, including when Act finds an enemy with zero or less health.
	/// </summary>
	protected List<AgressiveAbility> enemies;

	protected override void Awake ()
	{
		base.Awake ();
		
		enemies = new List<AgressiveAbility>();
		
	}
	protected override void Start ()
	{
		base.Start ();
		
		agressiveAbility = GetAbility<AgressiveAbility>();

		// The aggressive ability stays blocked by this ability until MakeThisAllyEnemy removes the
		// deactivator.
		if (agressiveAbility != null)
			agressiveAbility.AddDeactivator(this);

		pathFindAbility = GetAbility<PathFindAbility>();
		peacefulAbility = GetAbility<PeacefulAbility>();
		attackAbility = GetAbility<AttackAbility>();
	}
	
	/// <summary>
	/// Turns the animal against the player. Peaceful behaviour is blocked, the player becomes the
	/// path target and the aggressive ability joins the trigger checkers and is unblocked. This
	/// ability then adds itself as its own deactivator.
	/// </summary>
	public void MakeThisAllyEnemy()
	{
		peacefulAbility.AddDeactivator(this);
		isAlly = false;
		ally = null;
		animal.side = Animal.Side.Enemie;
		pathFindAbility.target = Player.Instance.transform;
		triggerCollider.itemCheckers.Add(agressiveAbility);

		animal.tag = "Animal";
		
		GetAbility<AgressiveAbility>().RemoveDeactivator(this);
		AddDeactivator(this);
	}
	
	public void ForceStart()
	{
		Start();
	}

	public override void Act()
	{
		base.Act();

		if (inHomeMode)
		{
			pathFindAbility.target = myHome.transform;
			return;
		}

		if (!isAlly)
			return;

		if (enemies.Count > 0)
		{
			// Iterates a copy because UncheckItem removes entries from enemies during the loop.
			foreach(var a in enemies.ToArray())
			{
				if (a.GetAbility<Health>().Value <= 0)
				UncheckItem(a.gameObject);
			}

			attackAbility.Act();
		}
		else
		{
			bool targetFound = false;

			// Sweeps a sphere upward from the animal, using allyDefenseRadius as both radius and
			// distance, and only hits layers in allyDefenseMask.
			var hits = Physics.SphereCastAll(animal.transform.position, allyDefenseRadius, Vector3.up, allyDefenseRadius, allyDefenseMask);

			foreach(var hit in hits)
			{
				var a = hit.collider.GetComponent<Animal>();

				if (a != null)
				{
					var ag = a.GetAbility<AgressiveAbility>();
					var he = a.GetAbility<Health>();

					if (ag != null && ag.isActiveAndEnabled)
					{
						if (he != null)
						{
							if (he.Value > 0)
							{
								// Each later hit with positive health overwrites the target, so
								// the last such hit in the array is followed.
								pathFindAbility.target = a.transform;
								targetFound = true;
							}
						}
						else if (a == ally)
						{
							// An aggressive animal with no Health counts as found only when it is
							// the ally itself; the path target is left as it was.
							targetFound = true;
						}
					}
				}

				// Runs for each hit until one qualifies, each time resetting the path target to
				// the ally.
				if (!targetFound)
				{
					pathFindAbility.target = ally.transform;
				}
			}
			
		}

	}

	public bool inHomeMode;
	public GameObject myHome;

	/// <summary>
	/// A Home-tagged item turns on home mode and returns before any other handling. An animal whose
	/// aggressive ability is activated and whose health is above zero is added to enemies before
	/// the base handling runs.
	/// </summary>
	public override bool CheckItem (GameObject item)
	{
		   if (item.CompareTag("Home"))
		       {
            inHomeMode = true;
            myHome = item;
			return true;
		}

		var a = item.GetComponent<Animal>();

		if (a != null)
		{
			var ag = a.GetAbility<AgressiveAbility>();

			var h = a.GetAbility<Health>();

			if (ag != null && ag.activated && h != null && h.Value > 0)
			{
				enemies.Add(ag);
				
			}

		}

		return base.CheckItem (item);
	}

	public override void UncheckItem (GameObject item)
	{
		var a = item.GetComponent<Animal>();
		
		if (a != null)
		{
			var r = a.GetAbility<AgressiveAbility>();
			
			if (r != null)
			{
				enemies.Remove(r);
			}
		}
		
		base.UncheckItem (item);
	}
	
	
	/// <summary>
	/// Removes the animal from the bot manager's list, blocks peaceful behaviour, puts this animal
	/// on the Ally side and follows the given animal. Adding this ability to the trigger checkers
	/// is what starts the CheckItem calls.
	/// </summary>
	public virtual void SetAlly(Animal animal)
	{
		BotManager.Instance.bots.Remove(animal as Bot);
		peacefulAbility.AddDeactivator(this);
		isAlly = true;
		ally = animal;
		this.animal.side = Animal.Side.Ally;
		pathFindAbility.target = ally.transform;
		triggerCollider.itemCheckers.Add(this);
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		
		// Takes this ability out of the followed animal's allies list so that list does not keep a
		// destroyed entry.
		if (ally != null)
		ally.GetAbility<GetAllysAbility>().allies.Remove(this);
	}
}
