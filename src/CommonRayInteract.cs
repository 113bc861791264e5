/*
 * Lets other scripts switch ray selection on or off by toggling the collider of the sibling
 * RayInteractable, if one is present.
 */
using UnityEngine;

using Oculus.Interaction;

public class CommonRayInteract : MonoBehaviour
{
    Collider coll;
    
    private void Awake()
    {
        var interactor = GetComponent<RayInteractable>();
        coll = interactor?.Collider;
    }

    public void SetEnable(bool state)
    {
        if(coll != null)
        {
            coll.enabled = state;
        }
    }
}
