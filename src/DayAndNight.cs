/*
 * Cycles skybox exposure and ambient intensity between 0.5 and 1.1 with a cosine of game time,
 * completing one full cycle every 720 seconds.
 */
using UnityEngine;

public class DayAndNight : MonoBehaviour
{
   private float DayFrequency;
   private float DayLength = 360F;
   private float defaultExposure = 0.8f;
   private float exposure;
 
	// Use this for initialization
	void Start ()
    {
        DayFrequency = Mathf.PI / DayLength;

	}
	
	// Update is called once per frame
    void Update()
    {
        exposure = defaultExposure + Mathf.Cos(Time.time * DayFrequency) * 0.3f;

        RenderSettings.skybox.SetFloat("_Exposure", exposure);
        RenderSettings.ambientIntensity = exposure;
    }
}
