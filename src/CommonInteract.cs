/*
 * Base class for mission interactables. A collider starts disabled. SetInteractive turns on the
 * highlight effect and the collider and stores a completion callback, and Select runs that
 * callback once. Subclasses override these steps, and SuccessMission plays shared particle and
 * success sound feedback.
 */
using System;
using UnityEngine;

using Oculus.Interaction;


public class CommonInteract : MonoBehaviour
{
    [SerializeField]
    protected GameObject objEffect;
    public Collider coll;
    protected Action callback;

    /// <summary>
    /// The collider stays off until SetInteractive runs, so the object cannot be selected before
    /// its step.
    /// </summary>
    protected virtual void Awake()
    {
        if (coll != null)
        {
            coll.enabled = false;
        }
    }

    public virtual void SetInteractive(Action callback)
    {
        if(objEffect != null)
        {
            objEffect.SetActive(true);
        }
        if (coll != null)
        {
            coll.enabled = true;
        }

        // A null callback leaves any earlier stored callback in place.
        if (callback != null)
        {
            this.callback = callback;
        }
    }

    public virtual void Select()
    {
        // Clearing the callback after it runs makes repeated Select calls do nothing until
        // SetInteractive stores a new one.
        if (callback != null)
        {
            objEffect?.SetActive(false);
            callback();
            callback = null;
        }
    }

    public virtual void UnSelect()
    {
        
    }

    public virtual void SetSecondInteractive(Action callback)
    {

    }
    
    public virtual void SuccessMission()
    {
        ParticleMgr.GetInstance().SetParticle(this.transform);
        SuccessAudio();
    }

    public virtual void SetEnable(UnityEngine.Object obj, bool state)
    {

    }

    public virtual void SuccessAudio()
    {
        AnswerAudio audio = AnswerAudio.GetInstance();
        if (audio != null)
        {
            audio.SuccessAudio();
        }
    }
    public virtual void FailedAudio()
    {
        AnswerAudio audio = AnswerAudio.GetInstance();
        if (audio != null)
        {
            audio.FailedAudio();
        }
    }

}
