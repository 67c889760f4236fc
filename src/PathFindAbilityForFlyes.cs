/*
 * Steers a flying bot toward a targetPoint. The point is either a random spot in a fixed box, a
 * transform, or the player. Each Act updates the target, stores a normalized direction to it in
 * local space in moveDirection, and turns the animal to face the point. With no target captured,
 * ChooseWhatToDo picks a new action. After MakeMeAgressive, the player becomes the target when
 * awake and close enough. All distances are squared values, so endReachedDistance 2 means about
 * 1.41 units, playerDetectionRange 200 about 14.1 units and maximumFollowDistance 2500 exactly 50
 * units.
 */
using UnityEngine;
using UnityEngine.UI;

public class PathFindAbilityForFlyes : PassiveAbility
{
    public Vector3 moveDirection;
    public Vector3 targetPoint;
    public Transform target;
    public Animal targetAnimal;
    public Health targetHealth;
    public bool isTargetCaptured;

    private bool isWeAreWatchingForPlayer;

    private bool isOurTargetIsPlayer;
    public SleepAbility playerSleepAbility;


    private Transform playerTransform;

    public float endReachedDistance = 2;
    public float maximumFollowDistance = 2500;
    private float maxHeight = 100;
    public float playerDetectionRange = 200;

    private FlyingBot bot;

    private bool sitInTargetPosition;

    private const int MIN_X = 930;
    private const int MAX_X = 1300;

    private const int AVR_HEIGHT = 63;

    private const int MIN_Z = 50;
    private const int MAX_Z = 400;

    protected override void Awake()
    {
        base.Awake();
        // Player.Instance must already exist when this Awake runs.
        playerTransform = Player.Instance.transform;
    }

    protected override void Start()
    {
        base.Start();
        animal.rb.useGravity = false;
        playerSleepAbility = Player.Instance.GetAbility< SleepAbility >();
        bot = animal.GetComponent<FlyingBot>();
        ChooseWhatToDo();
    }

    public void MakeMeAgressive()
    {
        isWeAreWatchingForPlayer = true;
    }

    public void FlyToRandomPoint()
    {
        // X and Z use the integer overload, so X runs 930 to 1299 and Z 50 to 399, while the float
        // height runs from 63 to 100.
        targetPoint = new Vector3(Random.Range(MIN_X, MAX_X), Random.Range(AVR_HEIGHT, maxHeight), Random.Range(MIN_Z, MAX_Z));
        isTargetCaptured = true;
    }

    public void CapturePlayerAsTarget()
    {
        target = playerTransform;
        targetAnimal = Player.Instance;
        targetHealth = Player.Instance.GetAbility<Health>();
        targetPoint = target.position;
        isTargetCaptured = true;
        isOurTargetIsPlayer = true;
    }

    public void SetTarget(Animal newTarget)
    {
        targetAnimal = newTarget;
        targetHealth = targetAnimal.GetAbility<Health>();
        target = newTarget.transform;
        targetPoint = target.position;
        isTargetCaptured = true;
        isOurTargetIsPlayer = false;
    }

    public void SetTarget(Transform newTarget)
    {
        targetAnimal = null;
        targetHealth = null;
        target = newTarget;
        targetPoint = target.position;
        isTargetCaptured = true;
        isOurTargetIsPlayer = false;
    }

    public void Sleep()
    {

    }

    public void ClearTarget()
    {
        targetAnimal = null;
        targetHealth = null;
        target = null;
        targetPoint = Vector3.zero;
        isTargetCaptured = false;
        isOurTargetIsPlayer = false;
    }

    public void ChooseWhatToDo()
    {
        ClearTarget();
        // The integer range yields only 0 or 1. Sleep captures nothing, so the next Act lands here
        // again and re-rolls.
        switch (Random.Range(0, 2))
        {
            case 0:                
                Sleep();
                break;
            case 1:
                FlyToRandomPoint();
                break;
        }
    }

    private Vector3 CalculateMoveDirection()
    {
        if (target != null)
        {
            targetPoint = target.position;
        }

        if (GetDistanceBetween(animal.transform.position, targetPoint) < endReachedDistance)
        {
            moveDirection = Vector3.zero;
            return moveDirection;
        }

        // The world-space direction is normalized and then converted into this object's local
        // frame.
        moveDirection = transform.InverseTransformDirection((targetPoint - animal.transform.position).normalized);
        return moveDirection;
    }

    private void UpdateTargetPoint()
    {
        targetPoint = target.transform.position;
    }

    public bool IsBotNowFollowPlayer()
    {
        return isOurTargetIsPlayer;
    }

    private float GetDistanceBetween(Vector3 firstPoint, Vector3 secondPoint)
    {
        // Squared length avoids a square root, so every threshold compared against this value must
        // also be squared.
        return (firstPoint - secondPoint).sqrMagnitude;
    }

    public override void Act()
    {
        base.Act();
        // The player is captured only when not already chased, not sleeping (the sleep ability has
        // no activators) and within the detection range.
        if (isWeAreWatchingForPlayer && isOurTargetIsPlayer == false && playerSleepAbility.GetActivatorsCount() < 1 && GetDistanceBetween(animal.transform.position, playerTransform.position) < playerDetectionRange)
        {
            CapturePlayerAsTarget();
        }

        if (isTargetCaptured)
        {
            CalculateMoveDirection();
            // This branch covers targets with a Health component. Reaching one calls Sleep, a
            // living one keeps being tracked, and a dead one triggers a new choice.
            if (target != null && targetAnimal != null && targetHealth != null)
            {                
                if (GetDistanceBetween(animal.transform.position, targetAnimal.transform.position) < endReachedDistance)
                {
                    Sleep();
                }
                else if (targetHealth.Value > 0)
                {
                    UpdateTargetPoint();
                }
                else
                {
                    ChooseWhatToDo();
                }

                // After ChooseWhatToDo, targetHealth is null, so this guard skips the follow check
                // in that frame.
                if (targetHealth != null)
                {
                    if (targetHealth.Value > 0)
                    {
                        float distance = GetDistanceBetween(animal.transform.position, target.position);
                        // For example, a bot 60 units away gives 3600, which is above 2500, so an
                        // aggressive bot gives up the chase.
                        if (distance > maximumFollowDistance && isWeAreWatchingForPlayer == true)
                        {
                            ChooseWhatToDo();
                        }
                    }
                }
            }
            else
            {
                // sitInTargetPosition is never set in this class, so reaching a plain point or
                // transform always triggers a new choice.
                if (sitInTargetPosition == false && GetDistanceBetween(animal.transform.position, targetPoint) < endReachedDistance)
                {                    
                    ChooseWhatToDo();
                }
            }
        }
        else
        {
            ChooseWhatToDo();
        }

        // After a choice that lands on Sleep, targetPoint is zero, so the bot turns toward the
        // world origin.
        animal.transform.LookAt(targetPoint);
    }
}
