/*
 * Summons a chasing enemy when the owner sits on the ground away from home. Start creates a single
 * enemy from the prefab, parks it inactive far from play, and later summons reuse it. Each Act,
 * while the sleep ability has no activators, the moment of landing is recorded. After
 * timeForSummon seconds still grounded, one summon happens for that landing. Taking off clears
 * both flags, so the next landing can summon again.
 */
using UnityEngine;
using UnityEngine.AI;
public class EnemySummonerAbility : PassiveAbility
{
    private FlyLandToggle flyLandAbility;
    private bool isGroundedFlag = false;
    private bool isSpawnedFlag = false;
    private bool isPlayerNearToHome = false;
    private float timeForSummon = 15; // how many time to wait before summon
    private float timeWhenWeSit;

    [SerializeField]
    private GameObject enemy;
    private Animal enemyAnimal;
    private Health enemyHealth;
    [SerializeField]
    private GameObject enemyPrefab;

    private PathFindAbility enemyPathFindAbility;

    private SleepAbility sleepAbility;
    protected override void Start()
    {
        base.Start();
        if (inMenu)
        {
            enabled = false;
        }
        flyLandAbility = GetAbility<FlyLandToggle>();
        sleepAbility = GetAbility<SleepAbility>();
        enemy = Instantiate(enemyPrefab, new Vector3(500, 500, 500), Quaternion.identity);
        enemyAnimal = enemy.GetComponent<Animal>();
        enemyHealth = enemyAnimal.GetAbility<Health>();
        enemy.SetActive(false);
    }

    public override void Act()
    {
        base.Act();
        if (sleepAbility.GetActivatorsCount() > 0)
        {
            isPlayerNearToHome = true;
        }
        else
            isPlayerNearToHome = false;

        if (isPlayerNearToHome == false)
        {
            if (flyLandAbility.isGrounded)
            {
                if (isGroundedFlag == false)
                {
                    timeWhenWeSit = Time.time;
                    isGroundedFlag = true;
                }
                else if (Time.timeScale > 0.1f && timeWhenWeSit + timeForSummon < Time.time && isSpawnedFlag == false)
                {
                    SummonEnemy();
                }
            }
            else
            {
                if (isGroundedFlag == true)
                {
                    isGroundedFlag = false;
                    isSpawnedFlag = false;
                }
            }
        }
    }

    public void SummonEnemy()
    {
        // The same enemy object is reused, so one killed earlier is resurrected before it is
        // shown.
        if (enemyHealth.Value <= 0)
        {
            enemyHealth.Resurrect();
        }

        if (enemyPathFindAbility == null)
        {
            enemyPathFindAbility = enemy.GetComponent<Animal>().GetAbility<PathFindAbility>();
        }
        isSpawnedFlag = true;

		// The enemy appears 15 units behind the main camera and 3 units above it, then is sent
		// after the player.
		enemy.transform.position = Camera.main.transform.position - Camera.main.transform.forward * 15 + Vector3.up * 3;
        enemy.SetActive(true);
        enemyPathFindAbility.target = Player.Instance.transform;
    }
}
