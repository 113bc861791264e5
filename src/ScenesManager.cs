/*
 * Runs scene changes as a coroutine and forwards fade requests. LoadScene starts LoadingScene
 * unless one is already running. LoadingScene opens the LoadingBar, waits FadeOutTime, loads the
 * scene asynchronously while feeding progress to the bar, closes the bar and waits FadeInTime. It
 * then runs the caller's callback and stops all SoundManager audio. FadeIn and FadeOut go to
 * OVRScreenFadeCustom.instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesManager : MonoBehaviour
{
    public static ScenesManager _instance;

    public float FadeInTime = 2.0f;
    public float FadeOutTime = 2.0f;

    /// <summary> screen fader </summary>
    OVRScreenFade screenFade;
    LoadingBar sc_load;

    IEnumerator corLoadScene;

    public static ScenesManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<ScenesManager>();
        }

        return _instance;
    }

    public void LoadScene(string sceneName, Action callback)
    {
        // While a load is in progress, further calls do nothing, and their callbacks never run.
        if (corLoadScene == null)
        {
            corLoadScene = LoadingScene(sceneName, callback);
            StartCoroutine(corLoadScene);
        }
    }

    IEnumerator LoadingScene(string sceneName, Action callback)
    {
        if (screenFade == null)
        {
            screenFade = FindObjectOfType<OVRScreenFade>();
        }

        if (sc_load == null)
        {
            sc_load = FindObjectOfType<LoadingBar>();
        }
        sc_load.OpenLoading();
        // Realtime waits ignore Time.timeScale, so a paused game still moves on.
        yield return new WaitForSecondsRealtime(FadeOutTime);

        //비동기
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);

        while (!asyncLoad.isDone)
        {
            sc_load.SetAmount(asyncLoad.progress);
            // Unity holds progress at 0.9 until activation is allowed; activation is switched on
            // once progress passes 0.8, so isDone can become true.
            asyncLoad.allowSceneActivation = asyncLoad.progress > 0.8;

            yield return null;
        }

        // Looked up again when the reference reads null, as Unity references do once their object
        // was destroyed with the old scene.
        if (sc_load == null)
        {
            sc_load = FindObjectOfType<LoadingBar>();
        }

        sc_load.CloseLoding();
        yield return new WaitUntil(() => asyncLoad.isDone);

        // Cleared before the fade-in wait, so a new LoadScene may start during that wait.
        corLoadScene = null;

        screenFade = FindObjectOfType<OVRScreenFade>();

        yield return new WaitForSecondsRealtime(FadeInTime);

        if (callback != null)
        {
            callback();
        }

        SoundManager soundManager = SoundManager.GetInstance();
        // The SoundManager object is reactivated and silenced after every load.
        soundManager.gameObject.SetActive(true);
        soundManager.AllStop();
    }

    public void FadeOut(Action callback = null)
    {
        OVRScreenFadeCustom.instance.FadeOut(callback);
    }

    public void FadeIn(Action callback)
    {
        OVRScreenFadeCustom.instance.FadeIn(callback);
    }
}
