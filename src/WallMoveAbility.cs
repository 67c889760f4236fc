/*
 * Lets an animal crawl over surfaces. Each Update turns the input axes into moveDirection and
 * casts a ray down to check for ground. Each Move drains endurance, casts rays down and along the
 * travel direction, and turns the animal toward the surface it hits. If no ray finds a surface,
 * Move tries angled rays and then a wide sphere cast before letting the animal fall. The falling
 * flag is shared by Move, Update and the fall coroutine: it blocks wall movement until the landing
 * ray finds ground.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class WallMoveAbility : MoveAbility
{
    public float raycastLength = 1f;
    public float animalRadius = 0.01f;
    public LayerMask raycastMask;
    public LayerMask raycastLandingMask;
    public float enduranceDecrease = 1;
    public GameObject buttonFall;

    public float fallOffButtonShowAngle = 45;
    public float raycastLengthForLandOn = 0.5f;
   
    [SerializeField]
    bool falling;
    [SerializeField]
    bool isGrounded;

    private Coroutine fallCoroutine;

    private Endurance endurance;

    protected override void Start ()
    {
        base.Start();

        endurance = GetAbility<Endurance>();
    }

    protected override void UpdateState()
    {
        base.UpdateState();

        // Gravity is off while the ability is active so the animal can cling to walls; LerpRotate
        // and the fall code switch it again later.
        animal.rb.useGravity = !active;
    }

    protected override void Update()
    {
        base.Update();

        Vector3 moveDir = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"),
            CrossPlatformInputManager.GetAxis("Vertical"), CrossPlatformInputManager.GetAxis("Height"));

        // Axis values between -0.15 and 0.15 count as zero: an input of 0.1 gives 0, while 0.3 is
        // kept as 0.3.
        if (moveDir.x > 0.15f || moveDir.x < -0.15f)
        {
            moveDirection.x = moveDir.x;
        }
        else
        {
            moveDirection.x = 0;
        }

        if (moveDir.y > 0.15f || moveDir.y < -0.15f)
        {
            moveDirection.y = moveDir.y;
        }
        else
        {
            moveDirection.y = 0;
        }

        // The ray starts 0.2 units above the position, so ground right at the feet still falls
        // within raycastLengthForLandOn.
        Ray ray = new Ray(animal.transform.position + Vector3.up * 0.2f, -animal.transform.up);
        RaycastHit raycastHit;

        isGrounded = Physics.Raycast(ray, out raycastHit, raycastLengthForLandOn, raycastLandingMask);

        Debug.DrawRay(animal.transform.position + Vector3.up * 0.2f, -animal.transform.up * raycastLengthForLandOn);


        if (falling && isGrounded)
        {
            StopFall();
        }
    }

    protected override void Move()
    {
        base.Move();

        if (falling)
        {
            return;
        }

        if (endurance != null)
        {
            // The drain scales with refreshTime: with enduranceDecrease 1 and refreshTime 0.1,
            // each Move call removes 0.1.
            endurance.Value -= enduranceDecrease * refreshTime;
        }

        // Wall orientation

        Ray ray = new Ray(transform.position, transform.up * -1);
        RaycastHit raycastHit, sideUpRaycastHit;
        bool hitDown, hitUp;

        hitDown = Physics.Raycast(ray, out raycastHit, raycastLength, raycastMask);

        // The side ray points forward unless moveDirection.y is negative. A surface ahead takes
        // priority over the one below, which lets the animal climb onto it.
        Vector3 dir = transform.forward * (moveDirection.y >= 0 ? 1 : -1);
        Ray sideRay = new Ray(transform.position, dir);
        hitUp = Physics.Raycast(sideRay, out sideUpRaycastHit, raycastLength, raycastMask, QueryTriggerInteraction.Ignore);

        if (hitUp)
        {
            LerpRotate(sideUpRaycastHit);
        }
        else if (hitDown)
        {
            LerpRotate(raycastHit);
        }
        else
        {
            SideRaycasts(moveDirection.y >= 0 ? 1 : -1);
        }
    }

    private void SideRaycasts(float direction)
    {
        var hit = new RaycastHit();

        Ray ray = new Ray(transform.position, transform.up * -1);

        var forwardUp = raycastLength;

        // Each pass sweeps the ray from straight down (i = 1) in steps of 0.2 toward pointing
        // opposite the travel direction, then lengthens the ray by four animal radii. With
        // raycastLength at 1 or more the loop never runs. The ray keeps its last direction for the
        // sphere cast below.
        while (forwardUp < 1 && hit.collider == null)
        {
            for (float i = 1; !Physics.Raycast(ray, out hit, forwardUp, raycastMask) && i >= 0; i -= 0.2f)
            {
                Debug.DrawRay(ray.origin, ray.direction);
                ray.direction = transform.up * -i + transform.forward * (-direction * (1 - i));
            }

            forwardUp += animalRadius * 4;
        }



        if (hit.collider != null)
        {
            LerpRotate(hit);
        }
        else if (Physics.SphereCast(ray, 5, out hit, 5, raycastMask))
        {
            LerpRotate(hit);
        }
        else
        {
            FallOff();
        }
    }

    private void LerpRotate(RaycastHit raycastHit)
    {
        // At 60 fps, up moves about 8/60, or 13%, toward the surface normal per call. The forward
        // target, right crossed with the normal, lies in the surface plane.
        Vector3 up = Vector3.Lerp(animal.transform.up, raycastHit.normal, Time.deltaTime * 8);
        Vector3 forward = Vector3.Lerp(transform.forward, Vector3.Cross(transform.right, raycastHit.normal), Time.deltaTime * 12);
        animal.transform.LookAt(animal.transform.position + forward, up);

        // When farther than animalRadius from the surface, the animal is eased toward it along its
        // own down axis.
        if (raycastHit.distance > animalRadius)
        {
            animal.transform.position = Vector3.Lerp(animal.transform.position, animal.transform.position - animal.transform.up * animalRadius, Time.deltaTime * 30);
        }

        if (buttonFall != null)
        {
            var angle = Vector3.Angle(raycastHit.normal, Vector3.up);
            // Surfaces steeper than fallOffButtonShowAngle count as walls: the fall button is
            // shown and gravity is off. Flatter surfaces hide the button and restore gravity
            // unless grounded.
            if (angle > fallOffButtonShowAngle)
            {
                animal.rb.useGravity = false;
                buttonFall.SetActive(true);
            }
            else
            {
                if (!isGrounded)
                    animal.rb.useGravity = true;

                buttonFall.SetActive(false);
            }
        }
    }

    public void FallOff()
    {
        // This guard keeps repeated calls during a fall from starting extra coroutines.
        if (!falling)
        {
            fallCoroutine = StartCoroutine(FallCoroutine());
        }
    }

    void StopFall()
    {
        falling = false;

        if (fallCoroutine != null)
            StopCoroutine(fallCoroutine);

        animal.rb.useGravity = false;
    }

    IEnumerator FallCoroutine()
    {
        if (buttonFall != null)
            buttonFall.SetActive(false);

        falling = true;
        // Translate defaults to local space, so this lifts the animal 0.1 units away from the
        // surface it was on.
        animal.transform.Translate(Vector3.up * 0.1f);
        animal.transform.eulerAngles = animal.transform.eulerAngles.Y();
        animal.rb.useGravity = true;
        // The loop runs once per frame until StopFall, called from Update on landing, clears
        // falling and stops this coroutine.
        while (falling)
        {
            animal.transform.eulerAngles = animal.transform.eulerAngles.YZ();
            yield return 0;
        }
        StopFall();
    }
}
