/// <summary>
/// Marks a boss: a red map mark, and its death counts for boss missions.
/// </summary>
public class BossAbility : PassiveAbility
{
}
