using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Screen fades, the damage flash and the progress bar with the icon of what is in progress.
/// Fades and bars run on real time, so they go on while the game is paused.
/// </summary>
public class UIController : MonoBehaviour
{
    static UIController instance;

    public static UIController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIController>();
            }
            return instance;
        }
    }

    public Image damageFader;
    public Image fader;
    public Image progressIcon;
    public StatBar progressBar;

    private Coroutine fadeCoroutine, progressCoroutine;

    public void FadeTo(Color color, float duration)
    {
        if (fadeCoroutine != null)
            StopCoroutine(fadeCoroutine);
        fadeCoroutine = StartCoroutine(FadeCoroutine(color, duration));
    }

    IEnumerator FadeCoroutine(Color color, float duration)
    {
        Color from = fader.color;
        for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
        {
            fader.color = Color.Lerp(from, color, t / duration);
            yield return null;
        }
        fader.color = color;
    }

    public void ResetProgressBar(Sprite icon, float progress)
    {
        progressBar.FillRaw(progress);
        ShowProgress(icon, progress);
    }

    public void ShowProgress(Sprite icon, float progress)
    {
        progressIcon.sprite = icon;
        progressBar.gameObject.SetActive(true);
        progressBar.FillAmount = progress;
    }

    /// <summary>
    /// Fills the bar from one value to another over duration seconds, then hides it.
    /// </summary>
    public void ShowProgressBar(Sprite icon, float from, float to, float duration, bool realTime)
    {
        ResetProgressBar(icon, from);
        if (progressCoroutine != null)
            StopCoroutine(progressCoroutine);
        progressCoroutine = StartCoroutine(ProgressCoroutine(from, to, duration, realTime));
    }

    IEnumerator ProgressCoroutine(float from, float to, float duration, bool realTime)
    {
        for (float t = 0f; t < duration; t += realTime ? Time.unscaledDeltaTime : Time.deltaTime)
        {
            progressBar.FillAmount = Mathf.Lerp(from, to, t / duration);
            yield return null;
        }
        progressBar.FillAmount = to;
        progressBar.gameObject.SetActive(false);
    }
}
