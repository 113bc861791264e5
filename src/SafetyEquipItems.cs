using Oculus.Interaction;
using UnityEngine;

/// <summary>
/// Collects the child ray targets in Awake and starts with them and the effect turned off.
/// </summary>
public class SafetyEquipItems : MonoBehaviour
{
    public GameObject objEffect;
    public RayInteractable[] rays;
    public InteractableGroupView[] interactGView;

    private void Awake()
    {
        // GetComponentsInChildren already returns an array, so the cast never changes the result.
        rays = gameObject.GetComponentsInChildren<RayInteractable>() as RayInteractable[];
        interactGView = gameObject.GetComponentsInChildren<InteractableGroupView>() as InteractableGroupView[];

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
