/*
 * Freezes the assigned rigidbody's physics while an object is grabbed and returns it to physics on
 * release, logging each step.
 */
using UnityEngine;

public class AfterKinematic : MonoBehaviour
{
    [SerializeField]
    Rigidbody rigidbody;

    public void GrabBegin()
    {
        Debug.Log("GrabBegin");
        rigidbody.isKinematic = true;
    }
    public void GrabEnd()
    {
        Debug.Log("GrabEnd");
        rigidbody.isKinematic = false;
    }
}
