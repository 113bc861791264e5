/*
 * Plays success or failure feedback sounds through two optional audio triggers, reached from other
 * scripts through a scene instance that is found on first use.
 */
using UnityEngine;

using Oculus.Interaction;


public class AnswerAudio : MonoBehaviour
{
    public AudioTrigger successAudio;
    public AudioTrigger failedAudio;

    static AnswerAudio _instance;

    /// <summary>
    /// Finds the instance in the scene on the first call and caches it. Returns null if none
    /// exists, and callers check for that.
    /// </summary>
    public static AnswerAudio GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<AnswerAudio>();
        }
        return _instance;
    }

    public void SuccessAudio()
    {
        if (successAudio != null)
        {
            successAudio.PlayAudio();
        }
    }

    public void FailedAudio()
    {
        if (failedAudio != null)
        {
            failedAudio.PlayAudio();
        }
    }
}
