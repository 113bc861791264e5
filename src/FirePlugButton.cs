/*
 * A poke button step. SetInteractive enables poking along with the base highlight and collider,
 * and Select hides the highlight and runs the stored callback once.
 */
using Oculus.Interaction;
using UnityEngine;

public class FirePlugButton : CommonInteract
{
    PokeInteractable interactObj;
    private void Awake()
    {
        interactObj = GetComponent<PokeInteractable>();
    }

    
    public override void SetInteractive(System.Action callback)
    {
        interactObj.enabled = true;
        base.SetInteractive(callback);
    }

    public override void Select()
    {
        if (callback != null)
        {
            objEffect.SetActive(false);
            callback();
            callback = null;
        }
    }
}
