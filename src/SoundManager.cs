using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One AudioSource each for BGM, narration and effects, so stopping one channel leaves the others
/// playing. The instance is found by lookup.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private AudioSource audioBgm;
    private AudioSource audioNarr;
    private AudioSource audioEffect;

    private Dictionary<string, AudioClip> dicAudioEff = new Dictionary<string, AudioClip>();
    /// Narration source file
    public Dictionary<string, AudioClip> dicAudioNarr = new Dictionary<string, AudioClip>();

    private List<UnityEngine.Object> loadObjects = new List<UnityEngine.Object>();

    public static SoundManager _instance;

    System.Action cbNext;
    IEnumerator cor_narr;
    /// Set by PauseNarr until the narration plays again, so a paused narration has not ended.
    bool bNarrPaused;

    [SerializeField] AudioClip clipBgm;

    void Awake()
    {
        audioBgm = gameObject.AddComponent<AudioSource>();
        audioBgm.clip = clipBgm;
        audioNarr = gameObject.AddComponent<AudioSource>();
        audioEffect = gameObject.AddComponent<AudioSource>();
    }

    public static SoundManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<SoundManager>();
        }

        return _instance;
    }

    /// <summary>
    /// Unloads narration and effect assets and clears both dictionaries.
    /// </summary>
    public void Init()
    {
        if (loadObjects.Count == 0) return;

        foreach (Object o in loadObjects)
        {
            Resources.UnloadAsset(o);
        }

        loadObjects.Clear();
        dicAudioNarr.Clear();
        dicAudioEff.Clear();
    }

    /// <summary>
    /// Play the background music track.
    /// </summary>
    public void PlayBGM()
    {
        if (!audioBgm.isPlaying) audioBgm.Play();
    }

    /// <summary>
    /// Stops playing the background music track.
    /// </summary>
    public void StopBGM()
    {
        if (audioBgm.isPlaying) audioBgm.Stop();
    }

    /// <summary>
    /// Stop all media currently playing.
    /// </summary>
    public void AllStop()
    {
        StopBGM();
        StopNarr();
        StopEffect();
    }

    /// <summary>
    /// Loads a narrative with the assigned FB value.
    /// "fb Value/narr/"
    /// </summary>
    /// <param name="num"></param>
    public void LoadNarr(string num)
    {
        // Drops the previous script's clips, so narration from only one script is held at a time.
        Init();
        Object[] objs = Resources.LoadAll(num + "/narr");
        loadObjects.AddRange(objs);

        Debug.Log("Load Narr Count : " + objs.Length);

        foreach (Object o in objs)
        {
            // Keyed by asset name. A duplicate name makes Add throw, and an asset that is not an
            // AudioClip is stored as null.
            dicAudioNarr.Add(o.name, o as AudioClip);
        }
    }

    IEnumerator WaitForNarr(System.Action callback)
    {
        // isPlaying is also false after Stop or Pause, so a pause is waited out; StopNarr stops the wait.
        yield return new WaitUntil(() => !audioNarr.isPlaying && !bNarrPaused);

        if (callback != null)
        {
            callback();
        }        
    }

    /// <summary>
    /// Start playing the clip of an audio source.
    /// </summary>
    public void PlayNarr()
    {
        bNarrPaused = false;
        audioNarr.Play();
    }

    /// <summary>
    /// A missing key throws before anything plays. With auto false the callback never runs. An
    /// earlier wait is stopped, so its callback never runs.
    /// </summary>
    public void PlayNarr(string key, bool auto = true, System.Action callback = null)
    {
        Debug.Log("narr key : " + key + ", Exists : " + dicAudioNarr.ContainsKey(key));
        audioNarr.clip = dicAudioNarr[key];
        bNarrPaused = false;
        audioNarr.Play();

        if (cor_narr != null)
        {
            StopCoroutine(cor_narr);
        }
        cor_narr = WaitForNarr(callback);
        if (auto) StartCoroutine(cor_narr);
    }

    /// <summary>
    /// Stop playing the clip of an audio source.
    /// </summary>
    public void StopNarr()
    {
        // Stops only the latest wait, so its callback never runs.
        audioNarr.Stop();

        if (cor_narr != null)
        {
            StopCoroutine(cor_narr);
        }
    }

    /// <summary>
    /// Pause playing the clip of an audio source.
    /// </summary>
    public void PauseNarr()
    {
        bNarrPaused = true;
        audioNarr.Pause();
    }

    public float GetClipLength(string key)
    {
        if (dicAudioNarr.ContainsKey(key))
        {
            return dicAudioNarr[key].length;
        }

        // An unknown key gives 0, so a quiz gets a zero time.
        return 0.0f;
    }

    public void LoadEffect(string num)
    {
        Object[] objs = Resources.LoadAll(num + "/Effect");
        loadObjects.AddRange(objs);

        foreach (Object o in objs)
        {
            dicAudioEff.Add(o.name, o as AudioClip);
        }
    }

    /// <summary>
    /// Plays an AudioClip.
    /// </summary>
    /// <param name="key">EffectName</param>
    public void PlayEffect(string key)
    {
        // A missing key throws.
        audioEffect.PlayOneShot(dicAudioEff[key]);
    }

    /// <summary>
    /// Stop playing the clip of an audio source.
    /// </summary>
    public void StopEffect()
    {
        audioEffect.Stop();
        // Clears any loop flag so the next clip does not repeat.
        audioEffect.loop = false;
    }
}
