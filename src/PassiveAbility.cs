using UnityEngine;
using System.Collections;

/// <summary>
/// Acts by itself every refreshTime while active; deactivating it disables the component.
/// </summary>
public class PassiveAbility : Ability
{
    private Coroutine actCoroutine;

    protected override void OnEnable()
    {
        base.OnEnable();
        actCoroutine = StartCoroutine(ActCoroutine());
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        StopCoroutine(actCoroutine);
    }

    protected override void UpdateState()
    {
        base.UpdateState();
        enabled = active;
    }

    IEnumerator ActCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(refreshTime);
            Act();
        }
    }
}
