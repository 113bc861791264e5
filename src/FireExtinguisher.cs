/*
 * Drives a fire extinguisher step in up to two stages. The first SetInteractive call enables
 * grabbing, and a later call arms the trigger-use interaction. Select either arms the trigger or,
 * when no trigger is used, finishes the step with effects and the stored callback. SuccessMission
 * instead counts hits and finishes the step when the count reaches nMaxCollObj.
 */
using Oculus.Interaction;
using Oculus.Interaction.HandGrab;
using UnityEngine;

public class FireExtinguisher : CommonInteract
{
    Grabbable interactObj;
    [SerializeField]
    HandGrabUseInteractable secondInteractObj;

    public bool bUseTrigger;
    public bool bUseAngle;
    public float fObjectAngle;
    public int nMaxCollObj;
    public int nCurCollObj;
    

    protected override void Awake()
    {
        interactObj = GetComponent<Grabbable>();
        base.Awake();
    }

    public override void SetInteractive(System.Action callback)
    {
        // If grabbing is already enabled, the first stage is done, so this call becomes the second
        // stage.
        if (!interactObj.enabled)
        {
            interactObj.enabled = true;
            base.SetInteractive(callback);
        }
        else
        {
            SetSecondInteractive(callback);
        }
    }

    public override void Select()
    {
        if (callback != null)
        {
            // While the trigger is in use, Select only enables it and leaves the callback stored;
            // SuccessMission later invokes it.
            if (bUseTrigger && secondInteractObj != null)
            {
                secondInteractObj.enabled = true;
            }
            else
            {
                objEffect.SetActive(false);
                ParticleMgr.GetInstance().SetParticle(transform);
                AnswerAudio audio = AnswerAudio.GetInstance();
                if (audio != null)
                {
                    audio.SuccessAudio();
                }
                callback();
                callback = null;
            }
        }
    }

    public override void UnSelect()
    {
        // On release, forces the local z rotation to fObjectAngle and keeps x and y.
        if (bUseAngle)
        {
            Vector3 q = transform.localRotation.eulerAngles;
            transform.localRotation = Quaternion.Euler(q.x, q.y, fObjectAngle);
        }

        if (bUseTrigger)
        {
            secondInteractObj.enabled = false;
        }
    }

    public override void SetSecondInteractive(System.Action callback)
    {
        bUseTrigger = true;
        secondInteractObj.enabled = true;
        this.callback = callback;
    }

    public override void SuccessMission()
    {
        // Once the count reaches the maximum, further hits are ignored. With nMaxCollObj 3, the
        // third hit plays the effects and runs the callback.
        if (nCurCollObj == nMaxCollObj)
            return;
        nCurCollObj += 1;
        if (nCurCollObj == nMaxCollObj)
        {
            AnswerAudio audio = AnswerAudio.GetInstance();
            if (audio != null)
            {
                audio.SuccessAudio();
            }
            ParticleMgr.GetInstance().SetParticle(transform);
            callback?.Invoke();
        }
    }


}
