/// <summary>
/// An ally that is the animal's young: green on the map, and fed by the parent's grab ability.
/// </summary>
public class ChildAbility : AllyAbility
{
}
