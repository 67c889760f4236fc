using UnityEngine;

/// <summary>
/// Awake does nothing.
/// </summary>
public class GameCenterInit : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {

    }
}
