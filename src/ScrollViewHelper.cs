/*
 * Pages a horizontal ScrollRect left or right by a fixed number of items, animating toward a
 * normalized target. The step is itemsPerScroll / totalItems, with totalItems counted in Start
 * from the content or, when contentIsChild, from the content's first child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollViewHelper : MonoBehaviour
{

    public ScrollRect scrollRect;

    public int itemsPerScroll = 3;
    public int totalItems;

    public bool contentIsChild = true;
    float scrollTarget;


    void Start()
    {
        if (scrollRect == null)
            scrollRect = GetComponent<ScrollRect>();

        if (contentIsChild)
        {
            totalItems = scrollRect.content.GetChild(0).childCount;
        }
        else
        {
            totalItems = scrollRect.content.childCount;
        }

        scrollTarget = scrollRect.horizontalNormalizedPosition;
    }

    public void ScrollRight()
    {
        // With 3 per scroll and 12 items each step moves 0.25, clamped at 1.
        scrollTarget += (float)itemsPerScroll / totalItems;

        if (scrollTarget > 1f)
        {
            scrollTarget = 1f;
        }

        MoveScroll();
    }

    public void ScrollLeft()
    {
        scrollTarget -= (float)itemsPerScroll / totalItems;

        if (scrollTarget < 0f)
        {
            scrollTarget = 0f;
        }

        MoveScroll();
    }

    Coroutine moveScrollCoroutine;
    void MoveScroll()
    {
        // Only one animation runs at a time; a new press restarts it from the current position.
        if (moveScrollCoroutine != null)
        {
            StopCoroutine(moveScrollCoroutine);
        }

        moveScrollCoroutine = StartCoroutine(MoveScrollCoroutine());

    }

    IEnumerator MoveScrollCoroutine()
    {
        float distance = Mathf.Infinity;
        while (scrollRect.horizontalNormalizedPosition != scrollTarget && distance > 0.01f)
        {
            // Each frame halves the gap and the loop ends once it is under 0.01, so a 0.25 step
            // takes five frames and stops just short of the target.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, scrollTarget, 0.5f);

            distance = Mathf.Abs(scrollTarget - scrollRect.horizontalNormalizedPosition);

            yield return 0;
        }
    }
}
