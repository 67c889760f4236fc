/*
 * Copies dayImages[currentDay]'s sprite into todayImage at Start; currentDay is reset to 0 there,
 * so the first entry shows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
    public class DailyReward : MonoBehaviour
    {
        public Image[] dayImages;
        public Image todayImage;


        public int currentDay;

        void GetCurrentDay()
        {
            currentDay = 0;
        }

	    void Start()
	    {
            GetCurrentDay();
            todayImage.sprite = dayImages[currentDay].sprite;
	    }

    }
}
