/*
 * Health stat for an animal. ApplyDamage lowers Value and calls Die at zero or below. Die disables
 * every ability of the animal by adding this as a deactivator and reports the death to the game,
 * ally and mission bookkeeping; Resurrect removes the deactivator and refills Value. For the
 * player, each hit also restarts a short screen fade. PoisonDamage starts a coroutine that calls
 * ApplyDamage at fixed intervals, and calling it again replaces the running poison.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LANRIDOR;

public class Health : StatAbility 
{
	private Coroutine damageFadeCoroutine, poisonCoroutine;
	
	private GetAllysAbility		getAllysAbility;
	private FlyLandToggle			flyLandAbility;

	public AudioClip	attackedSound;

	/// <summary>
	/// Time.time of the player's latest hit.
	/// </summary>
	public float		lastDamage;

	private bool 		poisoned;
	private float		timeWhenPoisoned;
	private float		timeForPoison;
	private float		poisonTick;
	private float		poisonDmg;
	
	protected override void Start()
	{
		base.Start();
		
		getAllysAbility = GetAbility<GetAllysAbility>();
		flyLandAbility = GetAbility<FlyLandToggle>();
	}

	public void Resurrect()
	{
		animal.animator.SetBool("dead", false);
		animal.animator.SetTrigger("die");

		foreach(Ability a in animal.abilities)
		{
			a.RemoveDeactivator(this);
		}

		Rigidbody animalBody = animal.GetComponent<Rigidbody>();
		animalBody.constraints = RigidbodyConstraints.FreezeRotation;
		animalBody.useGravity = true;

		if(flyLandAbility != null)
		{
			flyLandAbility.FlyOff();
		}

		Value = maxValue;
	}
	
	public bool ApplyDamage(float damage, bool isAttack)
	{
		// Once Value is exactly 0, further hits are ignored and return false; the method returns
		// true only for the hit that kills.
		if(Value == 0)
			return false;

		Value -= damage;

		if(playerAbility)
		{
			if(getAllysAbility != null)
			{
				// Each attack on the player has a 10% chance to kill a random ally outright with
				// 9999 damage.
				if(isAttack && Random.value < 0.1f)
				{
					AllyAbility ally = getAllysAbility.allies.RandomItem();

					if(ally != null)
					{
						ally.GetAbility<Health>().ApplyDamage(9999,true);
					}
				}
			}

			lastDamage = Time.time;

			// Stopping the previous fade first keeps only one coroutine writing the fader color.
			if(damageFadeCoroutine != null)
				StopCoroutine(damageFadeCoroutine);
			
			damageFadeCoroutine = StartCoroutine(DamageFadeCoroutine());
		}

		if (Value <= 0)
		{
			Die();
			return true;
		}
		else if(isAttack)
		{
			if(animal.audioSource != null && attackedSound != null)
				animal.audioSource.PlayOneShot(attackedSound);
		}

		return false;
	}

	public void PoisonDamage(float duration, float tickDelay, float dmg)
	{
		if(poisonCoroutine != null) StopCoroutine(poisonCoroutine);
		this.timeWhenPoisoned = Time.time;
		this.timeForPoison = duration;
		this.poisonTick = tickDelay;
		this.poisonDmg = dmg;
		this.poisoned = true;
		poisonCoroutine = StartCoroutine(Poison());
	}

	private void PoisonEnded()
	{
		this.timeWhenPoisoned = 0;
		this.timeForPoison = 0;
		this.poisonTick = 0;
		this.poisonDmg = 0;
		this.poisoned = false;
	}

	IEnumerator Poison()
	{
		// The tick count rounds up: a duration of 5 with tickDelay 2 gives 3 ticks, each applied
		// after its wait, so the damage totals 3 × dmg.
		int ticks = Mathf.CeilToInt(timeForPoison/poisonTick);
		for(int i=0; i<ticks; i++)
		{
			yield return new WaitForSeconds(poisonTick);
			this.ApplyDamage(poisonDmg, true);
			Instantiate(GamePrefabs.Instance.poisonParticle, animal.transform.position, Quaternion.identity);
			// Reports the poisoned animal's health fraction through the player's AttackAbility.
			Player.Instance.GetAbility<AttackAbility>().ShowEnemyHealth(this.Value/this.maxValue);
		}
		PoisonEnded();
	}
	
	public void Regen(float regen)
	{
		Value += regen;
	}
	
	private void Die()
	{
		if(animal.mapMark != null && !playerAbility)
			animal.mapMark.SetActive(false);
		
		animal.animator.SetBool("dead", true);
		animal.animator.SetTrigger("die");

		// Resurrect removes this same deactivator, which re-enables the abilities.
		foreach(Ability a in animal.abilities)
		{
			a.AddDeactivator(this);
		}
		
		Rigidbody animalBody = animal.GetComponent<Rigidbody>();
		animalBody.useGravity = true;

		if(playerAbility)
		{	
			animalBody.constraints = RigidbodyConstraints.FreezeAll;
			LANRIDORFlurry.Instance.pSetEventStr("Death");
			GameManager.Instance.Lose();
		}
		else
		{
			AllyAbility ally = GetAbility<AllyAbility>();
			
			if(ally != null)
			{
				// Losing the player's current ally during mission task 2 or 3 resets and restarts
				// the mission.
				if(animal == Player.Instance.GetAbility<GetAllysAbility>().ally && MissionManager.Instance.missionMode)
				{
					if(Mission.Instance.currentTask == 2 || Mission.Instance.currentTask == 3)
					{
						MissionManager.Instance.Reset();
						MissionManager.Instance.Restart();
					}
				}

				ChildAbility child = GetAbility<ChildAbility>();

				if(ally.isAlly)
				{
					GetAllysAbility getAllyAbility = Player.Instance.GetAbility<GetAllysAbility>();

					// The ally count is saved under a separate key in mission mode.
					getAllyAbility.allies.Remove(ally);
					getAllyAbility.alliesCount--;

					if(MissionManager.Instance.missionMode)
					{
						PlayerPrefs.SetInt("mission_alliesCount",getAllyAbility.alliesCount);
					}
					else
					{
						PlayerPrefs.SetInt("alliesCount",getAllyAbility.alliesCount);
					}
				}

				LANRIDORFlurry.Instance.pSetEventStr("Ally killed");

			}
			else
			{
				AgressiveAbility agressive = GetAbility<AgressiveAbility>();

				if(agressive != null)
				{
					Mission.Progress(TaskType.KillPredator, 1);
				}

				PeacefulAbility peaceful = GetAbility<PeacefulAbility>();

				if(peaceful != null)
				{
					Mission.Progress(TaskType.KillPeacefulAnimal, 1);
				}

				BossAbility boss = GetAbility<BossAbility>();

				if(boss != null)
				{
					Mission.Progress(TaskType.KillBoss,1);
				}

				animal.gameObject.layer = 24;
			}
		}

	}
	
	private IEnumerator DamageFadeCoroutine()
	{
		float time = Time.time + 0.3f;
		Color fadeColor = Color.white;
		fadeColor.a = 1.0f;

		while(time > Time.time && fadeColor.a > 0.0f)
		{
			// Alpha falls linearly from 1 to 0 over 0.3 s; for example, 0.15 s after the start,
			// progress is 0.5 and alpha is 0.5.
			float progress = (Time.time - (time - 0.3f)) / 0.3f;
			fadeColor.a = 1.0f - progress;
			UIController.Instance.damageFader.color = fadeColor;
			yield return 0;
		}
		
		UIController.Instance.damageFader.color = new Color(255.0f, 0.0f, 0.0f, 0.0f);
	}
}
