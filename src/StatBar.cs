/*
 * Eases a bar's width toward FillAmount times its original width and blinks a fader image while
 * the amount is below 0.25. Setting FillAmount calls CheckState, which starts the blink coroutine
 * only if none is running; the coroutine clears its handle once the amount recovers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class StatBar : MonoBehaviour
{
    public Image bar;
    public Image fader;
    private Coroutine faderCoroutine;

    public float FillAmount
    {
        get
        {
            return fillAmount;
        }

        set
        {
            fillAmount = value;
            CheckState();
        }
    }
    private float fillAmount = 1f;

    public Vector2 originSize;

    void Awake()
    {
        // A preset originSize is kept; a zero width or height means it is read from the bar.
        if (originSize.x == 0f || originSize.y == 0f)
        {
            originSize = bar.rectTransform.sizeDelta;
        }
    }

    void Update()
    {
        Vector2 size = bar.rectTransform.sizeDelta;
        // Unscaled time keeps the bar moving while the game is paused, whereas the blink uses
        // scaled time.
        size.x = Mathf.Lerp(size.x, fillAmount * originSize.x, Time.unscaledDeltaTime * 8f);
        bar.rectTransform.sizeDelta = size;
    }

    /// <summary>
    /// Sets the width at once without changing fillAmount, so the next Update eases it back toward
    /// FillAmount unless the two agree.
    /// </summary>
    public void FillRaw(float fillValue)
    {
        if (originSize.x == 0f || originSize.y == 0f)
        {
            originSize = bar.rectTransform.sizeDelta;
        }

        Vector2 size = bar.rectTransform.sizeDelta;
        size.x = fillValue * originSize.x;
        bar.rectTransform.sizeDelta = size;
    }

    void CheckState()
    {
        if (fader != null && gameObject.activeInHierarchy && fillAmount < 0.25f && faderCoroutine == null)
        {
            faderCoroutine = StartCoroutine(FaderCoroutine(Color.white));
        }
    }

    IEnumerator FaderCoroutine(Color fadeColor)
    {
        // Alpha starts at 0, so the blink opens with a fade-in; after that it fades out and in
        // again at 8 per second, about 0.125 s each way.
        Color color  = fadeColor;
        color.a = 0f;

        while (fillAmount < 0.25f)
        {
            while (fillAmount < 0.25f && color.a > 0f)
            {
                color.a -= Time.deltaTime * 8f;
                fader.color = color;
                yield return 0;
            }
            while (fillAmount < 0.25f && color.a < 1f)
            {
                color.a += Time.deltaTime * 8f;
                fader.color = color;
                yield return 0;
            }

            color.a = 1f;

            fader.color = color;
        }

        color.a = 1f;
        fader.color = color;
        faderCoroutine = null;
    }

    void OnEnable()
    {
        // Each enable starts with an opaque white fader. Deactivation stopped any blink, so its
        // handle is cleared and a later drop can start it again.
        fader.color = Color.white;
        faderCoroutine = null;
    }
}
