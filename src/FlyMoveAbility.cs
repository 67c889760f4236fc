using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Walks like MoveAbility, or in fly mode moves along moveDirection taken as a local direction
/// (right, up, forward). The player steers it with the Horizontal, Height and Vertical axes.
/// </summary>
public class FlyMoveAbility : MoveAbility
{
    public bool flyMode;

    public void SetFlyMode(bool fly)
    {
        flyMode = fly;
    }

    protected override void Update()
    {
        base.Update();
        if (flyMode && playerAbility)
        {
            moveDirection = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"),
                CrossPlatformInputManager.GetAxis("Height"), CrossPlatformInputManager.GetAxis("Vertical"));
        }
    }

    protected override void Move()
    {
        if (flyMode)
            animal.transform.Translate(moveDirection * moveSpeed * speedMultiplyer * refreshTime);
        else
            base.Move();
    }
}
