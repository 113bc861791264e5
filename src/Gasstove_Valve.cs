/*
 * Chains gas stove valves. Selecting an enabled valve turns off its grab, collider, highlight and
 * flames. It then either activates the next valve with the same callback and plays success
 * feedback, or, at the end of the chain, runs SuccessMission and the callback.
 */
using Oculus.Interaction;
using UnityEngine;

public class Gasstove_Valve : CommonInteract
{
    Grabbable interactObj;

    [SerializeField]
    Gasstove_Valve valve;

    [SerializeField]
    GameObject objGasFlames;

    protected override void Awake()
    {
        interactObj = GetComponent<Grabbable>();
        base.Awake();
    }

    public override void SetInteractive(System.Action callback)
    {
        // A valve that is already enabled ignores repeat calls and keeps its first callback.
        if (!interactObj.enabled)
        {
            interactObj.enabled = true;
            base.SetInteractive(callback);
        }
    }

    public override void Select()
    {
        // This guard stops a second select from running the chain step again.
        if (!interactObj.enabled)
        { return; }

        interactObj.enabled = false;
        coll.enabled = false;
        objEffect.SetActive(false);
        objGasFlames.SetActive(false);

        if(valve != null)
        {
            ParticleMgr.GetInstance().SetParticle(transform);
            SuccessAudio();
            valve.SetInteractive(callback);
        }
        else
        {
            SuccessMission();
        }


    }

    //Chain
    public override void SuccessMission()
    {
        base.SuccessMission();
        callback?.Invoke();
    }
}
