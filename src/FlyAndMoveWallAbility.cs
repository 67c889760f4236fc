/// <summary>
/// The fly and land switch of an animal whose ground move is climbing walls.
/// </summary>
public class FlyAndMoveWallAbility : FlyLandToggle
{
}
