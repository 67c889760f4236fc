/*
 * Holds prefab references set in the scene. Instance finds the scene's GamePrefabs the first time
 * it is read, and again whenever the cached one is gone or destroyed.
 */
using UnityEngine;

/// <summary>
/// The prefabs the game spawns at run time.
/// </summary>
public class GamePrefabs : MonoBehaviour
{
    static GamePrefabs instance;

    public static GamePrefabs Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GamePrefabs>();
            }
            return instance;
        }
    }

    public GameObject mapMark;
    public GameObject[] bots;
    public GameObject[] allys;
    public GameObject[] flyingBots;
    public GameObject[] bosses;
    public GameObject foodBag;
    public GameObject poisonParticle;
}
