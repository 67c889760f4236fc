using UnityEngine;

/// <summary>
/// Brings a young one into the world that follows the animal as an ally; feeding fills the young's
/// satiety.
/// </summary>
public class MakeChildAbility : ActiveAbility
{
    public GameObject childPrefab;

    protected override void Awake()
    {
        base.Awake();
        AddActivator(this);
    }

    public override void Act()
    {
        base.Act();
        GameObject child = Instantiate(childPrefab, animal.transform.position - animal.transform.forward, animal.transform.rotation);
        ChildAbility childAbility = child.GetComponent<Animal>().GetAbility<ChildAbility>();
        childAbility.ForceStart();
        childAbility.SetAlly(animal);
        GetAllysAbility getAllys = GetAbility<GetAllysAbility>();
        getAllys.allies.Add(childAbility);
        getAllys.alliesCount++;
    }

    public void Fed()
    {
        foreach (AllyAbility a in GetAbility<GetAllysAbility>().allies)
        {
            Satiety satiety = a.GetAbility<Satiety>();
            if (a is ChildAbility && satiety != null)
                satiety.UpdateToMaxValue();
        }
    }
}
