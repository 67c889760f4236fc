/*
 * Toggles the owner's flight through FlyAndMoveWallAbility and keeps the button icon in step with
 * it. Awake adds the ability as its own activator so it starts usable. While the owner is on the
 * ground, Update adds endurance as a deactivator whenever it falls below minEnduranceToFlyOn.
 * HewstonWeAreLanded lets other code report a landing.
 */
using UnityEngine;

public class FlyAbility : ActiveAbility {
    public AudioClip flyUpSound;
    public AudioClip landOnSound;
    bool isFlying;
    FlyAndMoveWallAbility flyAndMoveWallAbility;
    public RectTransform flyButtonIcon;
    Endurance endurance;
    public float minEnduranceToFlyOn = 25f;

    protected override void Awake()
    {
        base.Awake();
        AddActivator(this);
    }

    protected override void Start()
    {
        base.Start();
        endurance = GetAbility<Endurance>();
        flyAndMoveWallAbility = GetAbility<FlyAndMoveWallAbility>();
    }

    public override void Act()
    {
        base.Act();
        FlyButton();
    }

    protected override void Update()
    {
        base.Update();
        if (isFlying == false)
        {
            // This only runs while grounded, so low endurance never blocks the button that turns
            // flight off.
            if (endurance.Value < minEnduranceToFlyOn)
            {
                AddDeactivator(endurance);
            }
            else
            {
                RemoveDeactivator(endurance);
            }
        }
    }

    public void HewstonWeAreLanded()
    {
        isFlying = false;
        CheckButton();
    }

    public void CheckButton()
    {
        if (isFlying)
        {
            flyButtonIcon.eulerAngles = new Vector3(0, 0, 180);
        }
        else
        {
            flyButtonIcon.eulerAngles = new Vector3(0, 0, 0);
        }
    }

    public void FlyButton()
    {
        if (isFlying == false)
        {
            // This check is strict, so at exactly 25 endurance the button stays active but
            // take-off is refused.
            if (endurance.Value > minEnduranceToFlyOn)
            {
                flyAndMoveWallAbility.FlyOn();
                isFlying = true;
            }
        }
        else
        {
            flyAndMoveWallAbility.FlyOff();
            isFlying = false;
        }

        // The sound plays only on take-off, since isFlying is true only after a successful FlyOn.
        if (animal.audioSource != null && isFlying)
        {
            animal.audioSource.PlayOneShot(flyUpSound);
        }

        CheckButton();
    }

}
