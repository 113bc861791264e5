/*
 * On exit, a tracked collider with the matching tag sets bState, sends OnSelected(false) upward
 * and is forgotten, but only while bState is false.
 */
using UnityEngine;

public class TriggerMultiPlug : TriggerPokeObject
{
    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
    }

    protected override void OnTriggerExit(Collider other)
    {
        if (inCollObj == null) return;

        if (bState) return;

        // The instance ID check limits this to the same collider recorded as inCollObj.
        if (other.CompareTag(sTagName) && (inCollObj.GetInstanceID() == other.GetInstanceID()))
        {
            bState = true;
            inCollObj.SendMessageUpwards("OnSelected", false, SendMessageOptions.DontRequireReceiver);

            inCollObj = null;
        }
    }
}
