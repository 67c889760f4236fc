using UnityEngine;

namespace LANRIDOR
{
    /// <summary>
    /// The menu scene's counters, read from what the game saved.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        public int scores;
        public int crystals;
        public int xp;

        void Awake()
        {
            crystals = PlayerPrefs.GetInt("money");
        }
    }
}
