/*
 * Moves an animal each tick: the input in moveDirection is clamped, applied as a forward
 * translation and a yaw rotation, then sent to the animator. Update separately estimates speed
 * from position change to start and stop a movement sound, and other abilities slow or speed the
 * animal by scaling speedMultiplyer.
 */
using UnityEngine;

public class MoveAbility : PassiveAbility
{
    public float moveSpeed = 1f;
    public float speedMultiplyer = 1f;
    public Vector3 moveDirection;
    public float rotateSpeed = 90f;
    public float maxMoveBackSpeed = 0.3f;
    public AudioClip moveSound;
    private bool moveSoundPlaying;
    private Vector3 lastPosition;
    private float velocity;
    public bool acceptVelocity;


    protected override void Start()
    {
        base.Start();
    }

    public override void Act()
    {
        base.Act();
        CheckMoveDirection();
        Move();
        UpdateAnimation();
    } 

    protected virtual void Update()
    {
        if (moveSound != null)
        {
            // This is the squared distance since the previous frame divided by refreshTime; the
            // gap between the 0.3 start and 0.2 stop thresholds keeps the sound from toggling
            // around one speed.
            velocity = (lastPosition - animal.transform.position).sqrMagnitude / refreshTime;
            if (velocity > 0.3f)
            {
                if (!moveSoundPlaying)
                {
                    animal.audioSource.PlayOneShot(moveSound, 10f);
                    moveSoundPlaying = true;
                }
                             
            }
            else if (velocity < 0.2f && moveSoundPlaying)
            {
                moveSoundPlaying = false;
                animal.audioSource.Stop();
            }
        }
        lastPosition = animal.transform.position;
    }


    protected virtual void Move()
    {
        animal.transform.Translate(Vector3.forward * moveDirection.y * moveSpeed * speedMultiplyer * refreshTime);
        animal.transform.Rotate(Vector3.up * moveDirection.x * rotateSpeed * refreshTime);
    }

    protected virtual void CheckMoveDirection()
    {
        if (moveDirection.y < 0)
        {
            // Backward input is scaled before the length clamp, so full reverse (0, -1) becomes
            // (0, -0.3), while (1, 1) of length 1.41 normalizes to about (0.71, 0.71).
            moveDirection.y *= maxMoveBackSpeed;
        }
        if (moveDirection.magnitude > 1)
        {
            moveDirection.Normalize();
        }
    }

    protected void UpdateAnimation()
    {
        animal.animator.SetFloat("moveForward", Mathf.Lerp(animal.animator.GetFloat("moveForward"),
            (moveDirection.y * speedMultiplyer * ((velocity > 0.1f) || acceptVelocity ? 1f : 0f)), 
            Time.deltaTime * 12));
        animal.animator.SetFloat("rotate", moveDirection.x);
    }
}
