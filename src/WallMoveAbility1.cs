/*
 * Movement mode that lets an animal cling to walls and ceilings, with gravity off while it is
 * active. Each Move drains endurance, probes ahead and below with raycasts, and turns the animal
 * toward the hit surface through LerpRotate. When neither probe hits, it falls back to a
 * downward-and-backward sweep. FallOff starts a coroutine that re-enables gravity until
 * OnCollisionStay clears the falling flag and turns gravity off again.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class WallMoveAbility1 : MoveAbility 
{
	public LayerMask raycastMask;		
	public GameObject buttonFall;
	
	public float raycastLength = 1;
	public float animalRadius = 0.01f;
	public float enduranceDecrease = 1;
	public float fallOffButtonShowAngle = 45;

	private bool falling;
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

		animal.rb.useGravity = !active;
	}

	protected override void Update () 
	{
		base.Update();
		
		// The Height axis goes into z, and moveDirection.y (Vertical) decides whether the probes
		// look forward or backward.
		moveDirection = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"), CrossPlatformInputManager.GetAxis("Height"));
	}
	
	protected override void Move()
	{
		base.Move();
		
		if(falling)
			return;
		
		if(endurance != null)
		{
			endurance.Value -= enduranceDecrease*refreshTime;
		}

		Ray checkGround = new Ray(transform.position, transform.up*-1);
		RaycastHit hit;
		bool foundGround = Physics.Raycast(checkGround, out hit, raycastLength, raycastMask);
		
		// Probes forward when moving forward or idle, and backward when Vertical is negative.
		Vector3 dir = transform.forward * (moveDirection.y >= 0.0f ? 1 : -1);
		Ray checkFront = new Ray(transform.position, dir);
		RaycastHit hit2;
		bool raySidePath = Physics.Raycast(checkFront, out hit2, raycastLength, raycastMask, QueryTriggerInteraction.Ignore);
		
		if(raySidePath)
		{
			LerpRotate(hit2);
		}
		else if(foundGround)
		{
			LerpRotate(hit);
		}
		else
		{
			SideRaycasts(moveDirection.y >= 0.0f ? 1 : -1);
		}
	}
	
	private void SideRaycasts(float direction)
	{
		RaycastHit hit;
		hit = new RaycastHit();
		
		Ray newRay = new Ray(transform.position, transform.up*-1);

		// Sweeps the ray from straight down (m = 1) toward the backward direction in steps of 0.2;
		// at m = 0.6, the direction is 0.6 down plus 0.4 opposite the movement.
		for(float i=raycastLength; i<1 && hit.collider == null; i+=animalRadius*4)
		{
			for(float m=1.0f; !Physics.Raycast(newRay, out hit, i, raycastMask) && m>=0.0f; m-=0.2f)
			{
				Debug.DrawRay(newRay.origin, newRay.direction);
				newRay.direction = transform.up*-m + transform.forward*(-direction*(1-m));
			}
		}
		
		if (hit.collider != null)
		{
			LerpRotate (hit);
		}
		else if (Physics.SphereCast (newRay, 100, out hit, 100, raycastMask))
		{
			LerpRotate (hit);
		}
	}

	private void LerpRotate (RaycastHit raycastHit)
	{
		Vector3 upLerp = Vector3.Lerp(animal.transform.up, raycastHit.normal, Time.deltaTime*8);

		// Blends up toward the surface normal and forward toward the direction along the surface,
		// so the turn is spread over several frames.
		Vector3 forwardLerp = Vector3.Lerp(transform.forward, Vector3.Cross(transform.right, raycastHit.normal), Time.deltaTime*12);
		animal.transform.LookAt(animal.transform.position + forwardLerp, upLerp);


		// Pulls the animal toward the surface while it is farther away than animalRadius.
		if(raycastHit.distance > animalRadius)
		{
			animal.transform.position = Vector3.Lerp(animal.transform.position, animal.transform.position - animal.transform.up * animalRadius, Time.deltaTime*30);
		}

		if(buttonFall != null)
		{
			float angle = Vector3.Angle (raycastHit.normal, Vector3.up);
			
			// The fall button shows only on surfaces tilted more than fallOffButtonShowAngle
			// degrees from flat.
			if(angle > fallOffButtonShowAngle)
			{
				buttonFall.SetActive(true);
			}
			else
			{
				buttonFall.SetActive(false);
			}
		}
	}
	
	public void FallOff()
	{
		if(falling)
			return;
		
		fallCoroutine = StartCoroutine(FallCoroutine());
	}
	
	void OnCollisionStay(Collision col)
	{
		// Any contact ends a fall and stops the coroutine, so gravity is also switched off here.
		falling = false;
		
		if(fallCoroutine != null)
			StopCoroutine(fallCoroutine);
		
		animal.rb.useGravity = false;
	}
	
	IEnumerator FallCoroutine()
	{
		buttonFall.SetActive(false);
		falling = true;
		
		// Lifts the animal 0.1 units along its up axis before gravity is enabled.
		animal.transform.Translate(Vector3.up*0.1f);
		animal.transform.eulerAngles = animal.transform.eulerAngles.Y();
		animal.rb.useGravity = true;

		while (falling)
		{
			animal.transform.eulerAngles = animal.transform.eulerAngles.YZ();
			yield return 0;
		}
		
		animal.rb.useGravity = false;
	}
}
