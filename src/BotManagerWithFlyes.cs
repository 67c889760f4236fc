/*
 * Adds a second pool of flying bots to the bot manager, with its own distance limit, per-frame
 * check slice, spawn points and container. Start runs the base setup first and then the initial
 * flying spawns. Allies go into the ground or flying container depending on isAlliesFlyingBots.
 * Each Update runs the ground cycle, then the same sliced check and top-up for flyingBots, which
 * FlyingBot instances join in their Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotManagerWithFlyes : BotManager
{
	static BotManagerWithFlyes instanceWithFlyes;
	/// <summary>
	/// Looks up the subclass type, so it returns null in scenes that have only a plain BotManager.
	/// </summary>
	public static BotManagerWithFlyes InstanceWithFlyes
	{
		get
		{
			if (instanceWithFlyes == null)
			{
				instanceWithFlyes = FindObjectOfType<BotManagerWithFlyes>();
			}
			return instanceWithFlyes;
		}
	}

	[SerializeField] bool isAlliesFlyingBots;

	[Header("Flying Bots Options")]
	public float maxDistanceForFlyes = 100;
	public int maxFlyingBots = 10;

	public int flyingCurrentStep;
	public int flyingBotCheckStep = 10;

	public Transform [] flyesBotsSpawns;

	public List<FlyingBot> flyingBots;

	private Transform botContainerForFlyes;


	private float sqrMaxFlyingBotDistance;


	protected override void Start()
	{
		base.Start();
		sqrMaxFlyingBotDistance = maxDistanceForFlyes * maxDistanceForFlyes;
		botContainerForFlyes = new GameObject ("ContainerForFlyes").transform;
		botContainerForFlyes.parent = transform;

		InitializeFlyingBots ();
	}


	protected override void Update()
	{
		base.Update();
		int i = flyingCurrentStep * flyingBotCheckStep;
		for (; i < (flyingCurrentStep * flyingBotCheckStep) + flyingBotCheckStep; i++)
		{
			if (i >= flyingBots.Count) break;
			CheckFlyingBot(flyingBots[i]);
		}

		flyingCurrentStep++;
		if (flyingCurrentStep * flyingBotCheckStep > flyingBots.Count)
			flyingCurrentStep = 0;

		InstantiateFlyingBots();
	}


	protected override void Initialize()
	{
		// Allies are spawned here only when they are not flying ones; otherwise
		// InitializeFlyingBots spawns them, so allysCount allies are spawned once either way.
		base.Initialize ();

		if (!isAlliesFlyingBots) {
			for (int i = 0; i < allysCount; i++)
			{ 
				Transform t = allysPoints.RandomItem();
				GameObject ally = Instantiate(GamePrefabs.Instance.allys.RandomItem(), t.position, t.rotation); 
				ally.transform.parent = botContainer;
			}
		}
	}

	protected void InitializeFlyingBots()
	{
		// Each ground waypoint also gets one flying bot at start, while later refills use
		// flyesBotsSpawns.
		if (GamePrefabs.Instance.flyingBots.Length > 0) {
			foreach (Transform t in wayPoints) {
				GameObject instance = Instantiate (GamePrefabs.Instance.flyingBots.RandomItem (), t.position, t.rotation); 
				instance.transform.parent = botContainerForFlyes;
			}
		}

		if (isAlliesFlyingBots) {
			for (int i = 0; i < allysCount; i++)
			{ 
				Transform t = allysPoints.RandomItem();
				GameObject ally = Instantiate(GamePrefabs.Instance.allys.RandomItem(), t.position, t.rotation); 
				ally.transform.parent = botContainerForFlyes;
			}
		}
	}

	protected void InstantiateFlyingBots()
	{
		// Same refill rule as ground bots, capped by maxFlyingBots and using separate spawn
		// points. Without flying prefabs there is nothing to pick from.
		for (int i = 0; GamePrefabs.Instance.flyingBots.Length > 0 && i < maxFlyingBots - flyingBots.Count; i++)
		{
			GameObject instance = Instantiate(GamePrefabs.Instance.flyingBots.RandomItem(), flyesBotsSpawns.RandomItem().position, Quaternion.identity); 
			instance.transform.parent = botContainerForFlyes;
		}
	}

	protected void CheckFlyingBot(FlyingBot bot)
	{
		// Same visibility rule as CheckBot, but with its own range, which defaults to 100.
		float sqrDistanceToPlayer = (player.position - bot.transform.position).sqrMagnitude;
		if (sqrDistanceToPlayer > sqrMaxFlyingBotDistance)
		{
			bot.gameObject.SetActive(false);
		}
		else
		{
			bot.gameObject.SetActive(true);
		}
	}
}
