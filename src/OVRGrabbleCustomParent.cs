/*
 * Marks a grab point that OVRGrabberCustom can redirect to its parent object and parentColl.
 */
using UnityEngine;

public class OVRGrabbleCustomParent : OVRGrabbableCustom
{
    public OVRGrabbableCustom parent;
    public Collider parentColl;
}
