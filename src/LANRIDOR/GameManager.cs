using UnityEngine;

namespace LANRIDOR
{
    /// <summary>
    /// Holds the game scene's counters. Money is the crystals counter and is saved under "money".
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        static GameManager instance;

        public static GameManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<GameManager>();
                }
                return instance;
            }
        }

        public Transform mapMarksContainer;
        public GameObject losePanel;

        public int scores;
        public int crystals;
        public int xp;

        void Awake()
        {
            crystals = PlayerPrefs.GetInt("money");
        }

        public void AddMoney(int money)
        {
            crystals += money;
            PlayerPrefs.SetInt("money", crystals);
        }

        /// <summary>
        /// Takes the price when there is enough money; otherwise takes nothing and returns false.
        /// </summary>
        public bool Buy(int price)
        {
            if (price > crystals)
                return false;
            AddMoney(-price);
            return true;
        }

        public void Lose()
        {
            if (losePanel != null)
                losePanel.SetActive(true);
            AdsControl.Instance.CountWinLose();
        }

        public void DieCauseOfWater()
        {
            LANRIDORFlurry.Instance.pSetEventStr("Drowned");
            Health health = Player.Instance.GetAbility<Health>();
            health.ApplyDamage(health.Value, false);
        }
    }
}
