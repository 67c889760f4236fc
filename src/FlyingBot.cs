/*
 * Bot that switches between air and ground navigation. FlyUp and LandOn enable one of the two path
 * finders, disable the other and set FlyMoveAbility's fly mode; isFlying picks which one drives
 * MoveAbility each frame. Bots that can land do so while following the player if the player is not
 * flying or has no FlyLandToggle. They take off again when their ground target is the player and
 * the player is flying.
 */
using UnityEngine;

public class FlyingBot : Bot
{	
	public enum BotType
	{
		flyingOnly,
		flyingAndLanding
	}

	public BotType myType;




	PathFindAbilityForFlyes pathFindAbilityForFlyes;
	FlyMoveAbility flyMoveAbility;
		public bool isFlying = true; 

	FlyLandToggle playerFlyToggleAbility;
	Transform playerTransform;

	// Use this for initialization
	protected override void Start()
	{
		// Repeats Bot.Start's setup but registers in flyingBots instead of the ground bots list,
		// so only the flying pool counts and checks this bot.
		moveAbility = GetAbility<MoveAbility>();
		pathFindAbility = GetAbility<PathFindAbility>();

		if (BotManagerWithFlyes.InstanceWithFlyes != null)
			BotManagerWithFlyes.InstanceWithFlyes.flyingBots.Add(this);


		CreateMark();

		health = GetAbility<Health>();
		playerTransform = Player.Instance.transform;

		playerFlyToggleAbility = Player.Instance.GetAbility<FlyLandToggle>();






		// Load Abilities
		pathFindAbilityForFlyes = GetAbility<PathFindAbilityForFlyes>();
		flyMoveAbility = GetAbility<FlyMoveAbility>();

		// Change Behaviour
		if(side == Side.Enemie)
		{
			pathFindAbilityForFlyes.MakeMeAgressive();
		}


		// Applying the initial mode here leaves only one path finder enabled from the first frame.
		if(isFlying)
		{
			FlyUp();
		}
		else
		{
			LandOn();
		}
	}

	protected override void Update()
	{
		// base.Update is not called, so the marker follow is repeated here.
		if (mapMark != null)
		{
			mapMark.transform.position = transform.position.XZ(mapMark.transform.position);
			mapMark.transform.rotation = transform.rotation;
		}

		Vector3 d = Vector3.zero;

		if (isFlying) 
		{
			// In the air the world-space direction is passed through with all three axes, unlike
			// the ground branch, which converts it to local x and z.
			d = pathFindAbilityForFlyes.moveDirection;
			moveAbility.moveDirection = d;
		} 
		else 
		{
			d = transform.InverseTransformDirection (pathFindAbility.moveDirection);
			moveAbility.moveDirection = new Vector3(d.x, d.z);

			if (mustLookOnTarget)
				if (pathFindAbility.TargetReached && health.Value > 0 && pathFindAbility.target != null)
				{
					transform.LookAt(pathFindAbility.target.position.XZ(transform.position));
				}
		}


	// If flying, land
	if(myType == BotType.flyingAndLanding)
	{
	if(isFlying)
	{
		if(pathFindAbilityForFlyes.IsBotNowFollowPlayer() )
		{
			if(playerFlyToggleAbility != null)
			{
				if(playerFlyToggleAbility.isFlying == false)
				{
					LandOn();
				}
			}
			else
			{
				LandOn();
			}
		}

	}

	//If not flying, but target is player, then fly up
	else
	{
		if(pathFindAbility.target == playerTransform)
		{
			if(playerFlyToggleAbility != null)
			{
			if(playerFlyToggleAbility.isFlying == true)
			{
				FlyUp();
			}
			}
		}
	}
}
}

	public void FlyUp()
	{
		//disable ground movement and pathfinding
		pathFindAbility.enabled = false;
		
		//enable flying movement and pathfinding
		pathFindAbilityForFlyes.enabled = true;
		
		//set mode
		isFlying = true;

		flyMoveAbility.SetFlyMode (true);
	}

	public void LandOn()
	{
		//disable flying movement and pathfinding
		pathFindAbilityForFlyes.enabled = false;
		
		//enable ground movement and pathfinding
		pathFindAbility.enabled = true;
		
		//set mode
		isFlying = false;

		flyMoveAbility.SetFlyMode (false);
	}

	protected override void OnDestroy()
	{
		if (BotManagerWithFlyes.InstanceWithFlyes != null && BotManagerWithFlyes.InstanceWithFlyes.bots != null)
			BotManagerWithFlyes.InstanceWithFlyes.flyingBots.Remove(this);
	}
}
