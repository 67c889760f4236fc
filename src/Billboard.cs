/*
 * Keeps this object facing the main camera, scaled by its depth so its size on screen stays near
 * constant.
 */
using UnityEngine;


public class Billboard : MonoBehaviour {

	Camera cam;

    public float size = 1f;

	void Start () {
		cam = Camera.main;
	}
	void LateUpdate () {

        if (cam == null)
        {
            cam = Camera.main;
        }

		transform.LookAt(cam.transform, cam.transform.up);
        transform.localScale = Vector3.one * CalculateGizmoScale(transform.position) * size;

        Vector3 temp_angle = transform.localRotation.eulerAngles;
        transform.localRotation = Quaternion.Euler(temp_angle);
    }

    private float CalculateGizmoScale(Vector3 pos)
    {
        float dist = Vector3.Dot(pos - cam.transform.position, cam.transform.forward);
        float screenW = cam.pixelWidth;
        float screenH = cam.pixelHeight;
        float cameraFrustrumHeigthAtDistance = Mathf.Sqrt(screenW * screenW + screenH * screenH) * Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad);
        // Depth along the view axis over the screen diagonal in pixels times tan of the field of
        // view, times 100: depth 10 on 1920x1080 at 60° gives 10 / (2203 × 1.732) × 100 ≈ 0.26.
        return Mathf.Max(0.0001f, dist / cameraFrustrumHeigthAtDistance * 100f);
    }
}
