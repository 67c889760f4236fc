/*
 * Keeps one persistent AdsControl that forwards ad requests, each tagged with a placement key, to
 * GBNHZshow.Instance.Show. Other code calls the Count methods at pauses, upgrades, map entry and
 * wins. Update sends an interval request in free mode once enough real time has passed since the
 * last one and since the player last took damage. The win/lose counter is stored in PlayerPrefs so
 * it carries over between sessions.
 */
using UnityEngine;
using System.Collections;

public class AdsControl : MonoBehaviour
{
    //CONTROL COUNTS
    public float intervalAdTime = 180;

    private int countPauses;
    private int countUpgrades;
    private int countWinLose;

    private static AdsControl _instance;
	// only create "AdsControl" 1x time ever!
	public static AdsControl Instance
	{
		get
		{
			// Falls back to a scene search and then to a new GameObject, so callers get an
			// instance even if none was placed in the scene.
			if (_instance == null)
			{
				// try find script in the scene
				_instance = FindObjectOfType<AdsControl>();

				if (_instance == null)
				{
					// try create GameObject with the script
					_instance = new GameObject("AdsControl", typeof(AdsControl)).GetComponent<AdsControl>();
				}
			}
			return _instance;
		}
	}
    void Awake()
    {
		if (_instance == null) 
		{
			_instance = this;
		} 
		else if (_instance != this) 
		{
			// A second copy is deactivated rather than destroyed, and the first stays the
			// singleton.
			gameObject.SetActive (false);
		}
    }

    private float lastAds;
    public float lastFreeModeAds;

	// Use this for initialization
	void Start ()
    {
        DontDestroyOnLoad(gameObject);

        countWinLose = PlayerPrefs.GetInt("countWinLose", 0);

        // Player.Instance must exist when Start runs, because Update reads playerHealth.
        playerHealth = Player.Instance.GetAbility<Health>();
	}

    public void CountPauses()
    {
     
        GBNHZshow.Instance.Show("pause");
    }

    public void CountUpgrades()
    {
       
        GBNHZshow.Instance.Show("upgrade");
    }

    public void CountMaps()
    {
       
        GBNHZshow.Instance.Show("entermap");
    }

    public void CountWinLose()
    {
    
		GBNHZshow.Instance.Show("win");

		// Wraps after every third win call: 0 -> 1 -> 2 -> 0.
		if (countWinLose == 2)
		{
			countWinLose = 0;
			PlayerPrefs.SetInt("countWinLose", countWinLose); 
		}
		else
		{
			countWinLose++;
			PlayerPrefs.SetInt("countWinLose", countWinLose);
		}
    }

    void ShowAds()
    {
        lastAds = Time.realtimeSinceStartup;

        GBNHZshow.Instance.Show("interval");
    }

    Health playerHealth;

    public void Update()
    {
        // Example: with intervalAdTime 180 and lastFreeModeAds 0, the first request can come at
        // 180 s of real time, and only if 10 s have passed since the last hit and timeScale is
        // above 0.1.
        if (MissionManager.Instance != null && !MissionManager.Instance.missionMode && lastFreeModeAds + intervalAdTime < Time.realtimeSinceStartup
            && playerHealth.lastDamage+ 10 < Time.realtimeSinceStartup && Time.timeScale > 0.1f)
        {
            lastFreeModeAds = Time.realtimeSinceStartup;
            ShowAds();
        }
    }

    public void ShowDelayedAds(float delay)
    {
        StartCoroutine(ShowDelayedAdsCoroutine(delay));
    }

    IEnumerator ShowDelayedAdsCoroutine(float delay)
    {
        
        // Uses real time, so the delay keeps counting while timeScale is 0.
        float t = Time.realtimeSinceStartup + delay;
        while (t > Time.realtimeSinceStartup)
            yield return 0;

        ShowAds();
    }
}
