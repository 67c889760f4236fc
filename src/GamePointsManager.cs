using UnityEngine;

/// <summary>
/// Points of the map where things are placed.
/// </summary>
public class GamePointsManager : MonoBehaviour
{
    static GamePointsManager instance;

    public static GamePointsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GamePointsManager>();
            }
            return instance;
        }
    }

    public Transform[] bossSpawns;
}
