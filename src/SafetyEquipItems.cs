/*
 * Groups one piece of selectable gear: on awake it collects every RayInteractable and
 * InteractableGroupView in its children and disables them, and SetObject turns them and the effect
 * object on or off together.
 */
using Oculus.Interaction;
using UnityEngine;

public class SafetyEquipItems : MonoBehaviour
{
    public GameObject objEffect;
    public RayInteractable[] rays;
    public InteractableGroupView[] interactGView;

    private void Awake()
    {
        rays = gameObject.GetComponentsInChildren<RayInteractable>();
        interactGView = gameObject.GetComponentsInChildren<InteractableGroupView>();

        SetObject(false);
    }

    public void SetObject(bool state)
    {
        foreach (RayInteractable ray in rays)
        {
            ray.enabled = state;
        }

        foreach (InteractableGroupView view in interactGView)
        {
            view.enabled = state;
        }

        objEffect.SetActive(state);
    }


}
