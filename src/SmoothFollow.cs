/*
 * Eases this object each LateUpdate toward a point offset from the target in the target's local
 * space, then turns it toward the target.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    [SerializeField]
    public Transform target;
    
    [SerializeField]
    private float positionDamping;
    
    [SerializeField]
    private float rotationDamping;
    
    public Vector3 offset;
    public LayerMask wallClipMask;
    
    void Awake()
    {

    }

    void LateUpdate()
    {
		if( !target )
		{
			Debug.LogError( "There is no target!" );
			return;
		}
        
		Vector3 wantedPosition;
		wantedPosition = target.TransformPoint( offset );
		
		// The fraction is deltaTime times the damping: damping 5 at 60 fps closes about 8% of the
		// gap per frame.
		transform.position = Vector3.Lerp( transform.position, wantedPosition, Time.deltaTime * positionDamping );
		
		
		Vector3 targetDirection = target.position - transform.position;
		
		
		Quaternion wantedRotation = Quaternion.LookRotation( targetDirection );
		
		transform.rotation = Quaternion.Lerp( transform.rotation, wantedRotation, Time.deltaTime * rotationDamping );
	}
}
