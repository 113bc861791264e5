/*
 * Counts completed plug actions and, on reaching a limit, hands control back through a callback.
 * SetInteractive stores the step callback and enables hand interaction on the grabbable plugs.
 * Each SetSelect call adds one, and the call that reaches nMaxInteraction turns the plugs off.
 * Success then fires at once, or after objSwitch is flipped if one is assigned, and plays the
 * success sound before the stored callback.
 */
using System;
using UnityEngine;

public class Multitap : CommonInteract
{
    public ElectroPlug[] objGrabbles;
    public int nMaxInteraction;
    public int nCurInteraction;
    public SwitchObject objSwitch;

    protected override void Awake()
    {
    }

    public override void SetInteractive(Action callback)
    {
        if (callback != null)
        {
            // A null callback keeps the one stored earlier.
            this.callback = callback;
        }

        SetEnableObject();
    }

    public void SetEnableObject()
    {
        SetObject(true);
    }

    public void SetDisableObject()
    {
        SetObject(false);
    }

    void SetObject(bool state)
    {
        foreach (ElectroPlug c in objGrabbles)
        {
            if(c.GetGrabble())
            {
                c.SetHand(state);
            }
        }
    }

    public void GetGrabble(ElectroPlug obj)
    {
    }

    public void SetSelect()
    {
        // With nMaxInteraction 3, the third call reaches 3 and finishes the interaction; later
        // calls return here.
        if (nCurInteraction >= nMaxInteraction) return;

        nCurInteraction++;

        if (nCurInteraction >= nMaxInteraction)
        {
            SetDisableObject();

            if (objSwitch == null)
            {
                Callback_Success();
            }
            else
            {
                objSwitch.SetSwitch(Callback_Success);
            }
        }
    }

    public void Callback_Success()
    {
        AnswerAudio instance = AnswerAudio.GetInstance();

        if (instance != null)
        {
            instance.SuccessAudio();
        }

        if (callback != null)
        {
            callback();
        }
    }
}
