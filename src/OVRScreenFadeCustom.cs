using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Screen fade on the camera rig. A scene's fade starts opaque and fades in; FadeOut goes to opaque
/// and FadeIn to clear, each calling back when done. A new fade replaces the one running.
/// </summary>
public class OVRScreenFadeCustom : OVRScreenFade
{
    public static OVRScreenFadeCustom instance;

    IEnumerator corFade;

    void Awake()
    {
        instance = this;
        currentAlpha = 1;
        FadeIn(null);
    }

    public void FadeOut(Action callback)
    {
        Fade(1, callback);
    }

    public void FadeIn(Action callback)
    {
        Fade(0, callback);
    }

    public float getAlpha()
    {
        return currentAlpha;
    }

    void Fade(float target, Action callback)
    {
        if (corFade != null)
        {
            StopCoroutine(corFade);
        }

        corFade = Fading(target, callback);
        StartCoroutine(corFade);
    }

    /// <summary>
    /// Real time, so a fade still ends while the game is paused.
    /// </summary>
    IEnumerator Fading(float target, Action callback)
    {
        float start = currentAlpha;
        float elapsed = 0;

        // The small margin keeps float sums of frame times from adding a frame.
        while (elapsed + 0.0001f < fadeTime)
        {
            yield return null;
            elapsed += Time.unscaledDeltaTime;
            currentAlpha = start + (target - start) * Math.Min(1f, elapsed / fadeTime);
        }

        currentAlpha = target;
        corFade = null;

        if (callback != null)
        {
            callback();
        }
    }
}
