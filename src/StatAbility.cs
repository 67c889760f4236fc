using UnityEngine;

/// <summary>
/// A value between 0 and maxValue, shown on its stat bar. Falling below lowValue of the maximum
/// calls OnLowValue once, and rising back calls OnNormalValue once.
/// </summary>
public class StatAbility : PassiveAbility
{
    public float maxValue = 100f;
    public float[] perLevelMaxValues;
    public float lowValue = 0.25f;
    public StatBar statBar;

    private float value;
    private bool low;

    public float Value
    {
        get
        {
            return value;
        }
        set
        {
            this.value = Mathf.Clamp(value, 0f, maxValue);
            if (statBar != null)
                statBar.FillAmount = this.value / maxValue;

            if (low != this.value < maxValue * lowValue)
            {
                low = !low;
                if (low)
                    OnLowValue();
                else
                    OnNormalValue();
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        UpdateLevel();
        UpdateToMaxValue();
    }

    public override void UpdateLevel()
    {
        base.UpdateLevel();
        if (level < perLevelMaxValues.Length)
            maxValue = perLevelMaxValues[level];
    }

    public void UpdateToMaxValue()
    {
        Value = maxValue;
    }

    protected virtual void OnLowValue()
    {
    }

    protected virtual void OnNormalValue()
    {
    }
}
