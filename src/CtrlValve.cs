/*
 * Toggles a valve between two poses on each call. From the rest pose it rotates by fAngle degrees
 * about the chosen local axis, and from the turned pose it snaps back to the identity local
 * rotation.
 */
using UnityEngine;

public class CtrlValve : MonoBehaviour
{
    bool bState;
    public float fAngle;

    [SerializeField]
    private Axis _rotationAxis = Axis.Up;

    public enum Axis
    {
        Right, Up, Forward
    }

    public void RotateObject()
    {
        Debug.Log($"Call RotateObject");
        // bState flips after every call, so calls alternate. With fAngle 90, the first call turns
        // the valve 90 degrees and the second resets its local rotation to identity.
        if (!bState)
        {
            switch (_rotationAxis)
            {
                case Axis.Up:
                    transform.Rotate(Vector3.up * fAngle);
                    break;
                case Axis.Right:
                    transform.Rotate(Vector3.right * fAngle);
                    break;
                case Axis.Forward:
                    transform.Rotate(Vector3.forward * fAngle);
                    break;
                default:
                    break;
            }
        }
        else
        {
            transform.localRotation = Quaternion.identity;
        }

        bState = !bState;
    }
}
