/*
 * Tracks a plug that can be placed only once. OnSelected marks it placed, notifies the parent
 * Multitap and plays the success sound and particles. OnUnSelected disables hand grabbing and may
 * return the plug to physics. SetHand switches the hand grab components and the highlight effect
 * together, and Awake starts them off.
 */
using Oculus.Interaction;
using Oculus.Interaction.HandGrab;
using UnityEngine;

public class ElectroPlug : MonoBehaviour
{
    public Multitap parent;

    // Hand grab interactables that can manipulate this plug
    HandGrabInteractable[] hands;
    InteractableGroupView interactGView;
    Rigidbody rb;

    public bool bState;

    //만약 true일시 중력을 끔
    public bool bStick;

    public GameObject objEffect;

    private void Awake()
    {
        hands = GetComponentsInChildren<HandGrabInteractable>();
        interactGView = GetComponentInChildren<InteractableGroupView>();
        rb = GetComponent<Rigidbody>();
        SetHand(false);
    }

    public void OnSelected(bool stick = false)
    {
        // The bState guard makes placement run once. Later calls change nothing, whatever stick
        // value they pass.
        if (!bState)
        {
            bState = true;
            bStick = stick;
            parent.SetSelect();
            AnswerAudio audio = AnswerAudio.GetInstance();
            if (audio != null)
            {
                audio.SuccessAudio();
            }

            ParticleMgr.GetInstance().SetParticle(transform);
        }
        
    }

    public void OnUnSelected()
    {
        if (bState)
        {
            SetHand(false);

            // A stuck plug stays where it is. Otherwise a kinematic rigidbody that uses gravity is
            // made dynamic so it can fall.
            if (!bStick)
            {
                if (rb.useGravity && rb.isKinematic)
                {
                    rb.isKinematic = false;
                }
            }

        }
    }

    /// <summary>
    /// The plug can be grabbed only before it is placed.
    /// </summary>
    public bool GetGrabble()
    {
        return !bState;
    }

    // Enable/disable the ability to grab the plug by hand
    public void SetHand(bool state)
    {
        foreach (var item in hands)
        {
            item.enabled = state;
        }
        objEffect.SetActive(state);
        interactGView.enabled = false;
    }
}
