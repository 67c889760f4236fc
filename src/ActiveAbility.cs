using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts when its button is pressed. It is active only while something activates it, and its button
/// is shown only then.
/// </summary>
public class ActiveAbility : Ability
{
    public Button button;

    protected override bool NeedsActivator()
    {
        return true;
    }

    protected override void UpdateState()
    {
        base.UpdateState();
        // An ability whose object waits hidden for its first activator, as SleepAbility's does, is
        // shown again by it.
        if (active)
            gameObject.SetActive(true);
        if (button != null)
            button.gameObject.SetActive(active);
    }
}
