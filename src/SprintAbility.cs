/*
 * Toggles a sprint that multiplies the speed of each listed MoveAbility by a per-level factor and
 * plays trail and line effects, while Act drains endurance during the sprint and ends it when
 * endurance runs out. Enable and Disable must stay paired, since one multiplies and the other
 * divides by the same factor.
 */
using UnityEngine;
using UnityEngine.UI;

public class SprintAbility : PassiveAbility
{
    public Button button;
    public float[] perLevelSpeedMultipliers;
    [SerializeField] private MoveAbility[] moveAbilitys;
    private bool isSprintActivated;
    private Endurance endurance;

    public ParticleSystem leftLine;
    public ParticleSystem rightLine;
    public TrailRenderer leftTrail;
    public TrailRenderer rightTrail;

    private float startTime;

    public float enduranceDecrease = 5f;

    protected override void Start()
    {
        base.Start();

        endurance = GetAbility<Endurance>();
    }

    public void Enable()
    {
        // The flag stops a second Enable from multiplying the speed again, and sprinting cannot
        // start at zero endurance.
        if (!isSprintActivated && endurance.Value > 0f)
        {
            isSprintActivated = true;
            if(moveAbilitys.Length > 1)
            {
                for(int i = 0; i < moveAbilitys.Length; i++)
                {
                    // With a factor of 1.5 a multiplier of 1 becomes 1.5 and Disable divides it
                    // back; both are products, so the order relative to Endurance's halving does
                    // not matter.
                    moveAbilitys[i].speedMultiplyer *= perLevelSpeedMultipliers[level];
                }
            }
            else
            {
                moveAbilitys[0].speedMultiplyer *= perLevelSpeedMultipliers[level];
            }

            if (leftLine != null)
            {
                leftLine.Play();
            }

            if (rightLine != null)
            {
                rightLine.Play();
            }

            if (leftTrail != null)
            {
                leftTrail.time = 2f;
            }

            if (rightTrail != null)
            {
                rightTrail.time = 2f;
            }
        }
    }

    public void Disable()
    {
        if (isSprintActivated)
        {
            if (moveAbilitys.Length > 1)
            {
                for (int i = 0; i < moveAbilitys.Length; i++)
                {
                    moveAbilitys[i].speedMultiplyer /= perLevelSpeedMultipliers[level];
                }
            }
            else
            {
                moveAbilitys[0].speedMultiplyer /= perLevelSpeedMultipliers[level];
            }

            active = false;

            if (leftLine != null)
            {
                leftLine.Stop();
            }

            if (rightLine != null)
            {
                rightLine.Stop();
            }

            if (leftTrail != null)
            {
                leftTrail.time = 0f;
            }          

            if (rightTrail != null)
            {
                rightTrail.time = 0f;
            }          
            
            isSprintActivated = false;
        }
    }

    public override void Act()
    {
        base.Act();
        // While in the menu nothing drains and the button state is left unchanged.
        if (inMenu)
        {
            return;
        }
        if (isSprintActivated)
        {
            // For example enduranceDecrease 5 with refreshTime 0.1 costs 0.5 per tick.
            endurance.Value -= enduranceDecrease * refreshTime;
        }
        // This runs every tick even when not sprinting, so the button becomes interactable again
        // as soon as Endurance regenerates above zero.
        if (endurance.Value <= 0f) {
            button.interactable = false;
            Disable();
        }
        else
        {
            button.interactable = true;
        }
    }
}
