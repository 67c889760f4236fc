/*
 * Lets an animal eat food that its trigger collider reports. Start registers this ability with the
 * trigger so CheckItem sees colliding items, Act starts eating the current food, and Update feeds
 * Food.Eat each frame while raising health, satiety and poison. Ate clears the eating state and,
 * for the player, pays out for special food and advances the Eat mission.
 */
using UnityEngine;
using LANRIDOR;

public class EatAbility : ActiveAbility
{
    public PlayerTriggerCollider trigger;
    public float eatSpeed = 10f;
    public Food food;
    public bool isEating;
    Health health;
    PoisonStat poisonStat;
    Satiety satiety;
    public int specialFoodReward = 200;

    protected override void Start()
    {
        base.Start();
        health = GetAbility<Health>();
        satiety = GetAbility<Satiety>();
        poisonStat = GetAbility<PoisonStat>();
        trigger.itemCheckers.Add(this);
    }

    public override void Act()
    {
        if (food != null)
        {
            isEating = true;
            UIController.Instance.ResetProgressBar(buttonSprite, food.progress);
        }
    }

    protected override void Update()
    {
        base.Update();
        if (food != null && isEating)
        {
            animal.animator.SetTrigger("eating");
            // Ate sets food to null, so food is tested again before progress and stats are updated
            // for the frame.
            food.Eat(this, eatSpeed * Time.deltaTime);
            if (food != null)
            {
                UIController.Instance.ShowProgress(buttonSprite, food.progress);
                if (health != null)
                    health.Value += UnityEngine.Random.Range(10, 15) * Time.deltaTime;
                if (satiety != null)
                    satiety.Value += UnityEngine.Random.Range(10, 25) * Time.deltaTime;
                if (poisonStat != null)
                    poisonStat.Value += UnityEngine.Random.Range(6, 9) * Time.deltaTime;
            }
        }
    }

    public void Ate(float size)
    {
        if (playerAbility)
        {
            // This reads food before the reset below, so the special flag still belongs to the
            // meal just finished.
            if (food.isSpecial)
            {
                GameManager.Instance.AddMoney(specialFoodReward);
            }
            Mission.Progress(TaskType.Eat, 1);
        }
        isEating = false;
        food = null;
    }

    public override bool CheckItem(GameObject item)
    {
        bool check = false;
        if (food == null)
            isEating = false;
        if (item.CompareTag("food"))
        {
            AddActivator(item);
            // Any later matching item replaces the current food. If Food.Check yields null, the
            // checks around it stop eating.
            food = Food.Check(item);
            check = true;
        }
        else if (item.CompareTag("specialFood"))
        {
            AddActivator(item);
            food = Food.Check(item);
            check = true;
        }
        if (food == null)
            isEating = false;
        return check;
    }

    public override void UncheckItem(GameObject item)
    {
        // When the current food leaves, the remaining collided objects are scanned and the first
        // one CheckItem accepts becomes the new food.
        if (RemoveActivator(item))
        {            
            if (food != null && food.gameObject == item)
            {
                isEating = false;
                food = null;
            }
            foreach (GameObject go in trigger.collidedObjects)
            {
                if (go != null)
                    if (CheckItem(go))
                        break;
            }
        }
    }
}
