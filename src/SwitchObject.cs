/*
 * A switch that starts with its parent PokeInteractable disabled. SetSwitch stores a callback,
 * enables poking and shows objEffect. OnSwitch, while the switch is on, hides the effect, rotates
 * it to fDegreeOff on x and runs the callback once.
 */
using UnityEngine;
using Oculus.Interaction;

public class SwitchObject : MonoBehaviour
{
    public bool bSwitch = true;

    public float fDegreeOn;
    public float fDegreeOff;

    Vector3 rotation;
    System.Action callback;
    PokeInteractable pokeinteraction;

    public GameObject objEffect;

    void Start()
    {
        // The starting angles are kept so that only the x angle changes on switching.
        rotation = transform.localRotation.eulerAngles;

        pokeinteraction = GetComponentInParent<PokeInteractable>();

        if (pokeinteraction != null) pokeinteraction.enabled = false;
    }

    public void OnSwitch()
    {
        // Only the on-to-off change happens here; once off, further calls do nothing.
        if (bSwitch)
        {
            objEffect.SetActive(false);

            bSwitch = false;
            rotation.x = fDegreeOff;
            transform.localRotation = Quaternion.Euler(rotation);

            if (callback != null)
            {
                callback();
                // Cleared after running, so a callback fires at most once per SetSwitch.
                callback = null;
            }
        }
    }

    public void SetSwitch(System.Action cb)
    {
        callback = cb;

        if (pokeinteraction != null) pokeinteraction.enabled = true;

        objEffect.SetActive(true);
    }
}
