/*
 * Writes score, crystals or xp into a Text each frame. It reads GameManager when one exists in the
 * scene and MenuManager otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
    public class CounterUpdater : MonoBehaviour
    {
        public CounterType counterType;

        MenuManager mm;
        GameManager gm;

        bool isGame;


        Text text;

		void Start ()
		{
            mm = FindObjectOfType<MenuManager>();
            gm = FindObjectOfType<GameManager>();

            // Checked only once in Start, so a GameManager that appears later is not picked up.
            if (gm != null)
                isGame = true;

            text = GetComponent<Text>();
		}

        void Update()
        {
            if (counterType == CounterType.Score)
            {
                text.text = !isGame ? mm.scores.ToString() : gm.scores.ToString();
            }
            else if (counterType == CounterType.Crystals)
            {
                text.text = !isGame ? mm.crystals.ToString() : gm.crystals.ToString();

            }
            else if (counterType == CounterType.Xp)
            {
                text.text = !isGame ? mm.xp.ToString() : gm.xp.ToString();
            }
        }
    }
}
