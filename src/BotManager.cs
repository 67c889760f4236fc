/*
 * Spawns ground bots at waypoints, keeps their count topped up to maxBots, and enables only bots
 * within maxBotDistance of the player. Distance checks are spread over frames: each Update handles
 * one slice of botCheckStep entries from the list that Bot instances add themselves to. Instance
 * finds the scene copy lazily and returns null if there is none.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotManager : MonoBehaviour
{
    static BotManager instance;

    public static BotManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<BotManager>();
            }
            return instance;
        }
    }

    public float maxBotDistance = 30;
    public int maxBots = 200;
    public int allysCount = 5;

    public int currentStep;
    public int botCheckStep = 10;

    public Transform[] wayPoints;
    public Transform[] allysPoints;

    public List<Bot> bots;

    private float sqrMaxBotDistance;

	public Transform player;
    protected Transform botContainer;


    protected virtual void Start()
    {

        botContainer = new GameObject("Container").transform;

        botContainer.parent = transform;

		player = Player.Instance.transform;


        // Squared once, so CheckBot can compare against sqrMagnitude without a square root.
        sqrMaxBotDistance = maxBotDistance * maxBotDistance;

        Initialize();
    }

    protected virtual void Update()
    {
        // Example: with botCheckStep 10 and 25 bots, successive frames check 0-9, 10-19 and 20-24,
        // and then currentStep resets because 30 > 25.
        int i = currentStep * botCheckStep;
        for (; i < (currentStep * botCheckStep) + botCheckStep; i++)
        {
            if (i >= bots.Count) break;
            CheckBot(bots[i]);
        }

        currentStep++;
        if (currentStep * botCheckStep > bots.Count)
            currentStep = 0;

        InstantiateBots();
    }

    protected virtual void Initialize()
    {
        foreach (Transform t in wayPoints)
        {
            GameObject instance = Instantiate(GamePrefabs.Instance.bots.RandomItem(), t.position, t.rotation); 
            instance.transform.parent = botContainer;
        }
    }

    protected virtual void InstantiateBots()
    {

        // Refills toward maxBots at random waypoints. The count comes from the bots list, which
        // new bots join in their own Start.
        for (int i = 0; i < maxBots - bots.Count; i++)
        {
            GameObject instance = Instantiate(GamePrefabs.Instance.bots.RandomItem(), wayPoints.RandomItem().position, Quaternion.identity);
            instance.transform.parent = botContainer;

        }
     
    }

    protected virtual void CheckBot(Bot bot)
    {
		// Deactivated bots stay in the list, so they keep being checked and are switched back on
		// when the player comes near.
		float sqrDistanceToPlayer = (player.position - bot.transform.position).sqrMagnitude;
        if (sqrDistanceToPlayer > sqrMaxBotDistance)
        {
            bot.gameObject.SetActive(false);
        }
        else
        {
            bot.gameObject.SetActive(true);
        }
    }


}
