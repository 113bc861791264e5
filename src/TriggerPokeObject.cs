using UnityEngine;

/// <summary>
/// Trigger that remembers the collider tagged sTagName that entered it. bState marks the trigger as
/// done for subclasses.
/// </summary>
public class TriggerPokeObject : MonoBehaviour
{
    public string sTagName;
    public bool bState;

    protected Collider inCollObj;

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(sTagName))
        {
            inCollObj = other;
        }
    }

    protected virtual void OnTriggerExit(Collider other)
    {
        if (inCollObj != null && inCollObj.GetInstanceID() == other.GetInstanceID())
        {
            inCollObj = null;
        }
    }
}
