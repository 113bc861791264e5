using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grabber that runs its input checks from the camera rig's anchor update, and that can turn a grab
/// on a child handle into a grab of that handle's parent.
/// </summary>
public class OVRGrabberCustom : OVRGrabber
{
    public GameObject objMesh;
    private OVRGrabbableCustom redirectedChild;
    /// <summary>
    /// -1 means no redirected grab is pending; otherwise it holds the instance ID of the parent
    /// grabbed through redirectedChild.
    /// </summary>
    private int redirectedParentId = -1;

    // Awake is called when the script instance is being loaded.
    protected override void Awake()
    {
        // The anchor offsets are captured once from the local pose and reused on every update to
        // place the hand relative to m_parentTransform.
        m_anchorOffsetPosition = transform.localPosition;
        m_anchorOffsetRotation = transform.localRotation;

        if (!m_moveHandPosition)
        {
            // If we are being used with an OVRCameraRig, let it drive input updates, which may come from Update or FixedUpdate.

            OVRCameraRig rig = transform.GetComponentInParent<OVRCameraRig>();
            if (rig != null)
            {
                // When a rig is found, grab detection runs from OnUpdatedAnchors and follows the
                // rig's update timing.
                rig.UpdatedAnchors += (r) => { OnUpdatedAnchors(); };
                m_operatingWithoutOVRCameraRig = false;
            }
        }
    }

    void OnUpdatedAnchors()
    {
        Vector3 handPos = m_parentTransform.TransformPoint(m_anchorOffsetPosition);
        Quaternion handRot = m_parentTransform.rotation * m_anchorOffsetRotation;

        if (m_moveHandPosition)
        {
            GetComponent<Rigidbody>().MovePosition(handPos);
            GetComponent<Rigidbody>().MoveRotation(handRot);
        }

        if (!m_parentHeldObject)
        {
            MoveGrabbedObject(handPos, handRot);
        }

        m_lastPos = transform.position;
        m_lastRot = transform.rotation;

        // The old flex value is kept before m_prevFlex is overwritten, because
        // CheckForGrabOrRelease compares old with new to find a crossing.
        float prevFlex = m_prevFlex;
        // Update values from inputs
        m_prevFlex = OVRInput.Get(OVRInput.Axis1D.PrimaryHandTrigger, m_controller);

        CheckForGrabOrRelease(prevFlex);
    }

    protected void CheckForGrabOrRelease(float prevFlex)
    {
        // Only a threshold crossing acts, so holding the trigger does not re-grab every update.
        // Values between grabEnd and grabBegin change nothing.
        if ((m_prevFlex >= grabBegin) && (prevFlex < grabBegin))
        {
            GrabBegin();
        }
        else if ((m_prevFlex <= grabEnd) && (prevFlex > grabEnd))
        {
            GrabEnd();
        }
    }

    protected override void GrabBegin()
    {
        float closestMagSq = float.MaxValue;
        OVRGrabbableCustom closestGrabbable = null;
        Collider closestGrabbableCollider = null;

        // Iterate grab candidates and find the closest grabbable candidate
        foreach (OVRGrabbableCustom grabbable in m_grabCandidates.Keys)
        {
#pragma warning disable 0618
            // A grabbable that is already held is skipped unless it allows an offhand grab.
            bool canGrab = !(grabbable.isGrabbed && !grabbable.allowOffhandGrab);
#pragma warning restore 0618
            if (!canGrab)
            {
                continue;
            }

            for (int j = 0; j < grabbable.grabPoints.Length; ++j)
            {
                Collider grabbableCollider = grabbable.grabPoints[j];
                // Store the closest grabbable
                Vector3 closestPointOnBounds = grabbableCollider.ClosestPointOnBounds(m_gripTransform.position);
                // Squared distance gives the same ordering without a square root.
                float grabbableMagSq = (m_gripTransform.position - closestPointOnBounds).sqrMagnitude;
                if (grabbableMagSq < closestMagSq)
                {
                    closestMagSq = grabbableMagSq;
                    closestGrabbable = grabbable;
                    closestGrabbableCollider = grabbableCollider;
                }
            }
        }

        // Disable grab volumes to prevent overlaps
        GrabVolumeEnable(false);

#region Remake Logic
        if (closestGrabbable == null)
        {
            return;
        }

        // With bCanAttached false the candidate must be an OVRGrabbleCustomParent, or the cast
        // throws. The grab goes to its parent and parentColl, and the parent is enabled here until
        // GrabEnd.
        if (!closestGrabbable.bCanAttached)
        {
            OVRGrabbleCustomParent child = (OVRGrabbleCustomParent)closestGrabbable;
            closestGrabbable = child.parent;
            closestGrabbableCollider = child.parentColl;
            closestGrabbable.enabled = true;
            redirectedChild = child;
            // Lets GrabEnd disable the parent only when the released object is this same parent.
            redirectedParentId = child.parent.GetInstanceID();
            child.HideHover();
        }
#endregion

        // Taking an object from the other hand releases it there first.
        if (closestGrabbable.isGrabbed)
        {
            (closestGrabbable.grabbedBy as OVRGrabberCustom).OffhandGrabbed(closestGrabbable);
        }

        if (closestGrabbableCollider == null)
        {
            Debug.Log($"Collider is null obj name : {closestGrabbable.name}");
        }

        m_grabbedObj = closestGrabbable;
        m_grabbedObj.GrabBegin(this, closestGrabbableCollider);

        m_lastPos = transform.position;
        m_lastRot = transform.rotation;

        // Set up offsets for grabbed object desired position relative to hand.
        if (m_grabbedObj.snapPosition)
        {
            m_grabbedObjectPosOff = m_gripTransform.localPosition;
            if (m_grabbedObj.snapOffset)
            {
                Vector3 snapOffset = m_grabbedObj.snapOffset.position;
                // The left controller mirrors the snap offset on x, e.g. (0.02, 0, 0.05) becomes
                // (-0.02, 0, 0.05).
                if (m_controller == OVRInput.Controller.LTouch) snapOffset.x = -snapOffset.x;
                m_grabbedObjectPosOff += snapOffset;
            }
        }
        else
        {
            Vector3 relPos = m_grabbedObj.transform.position - transform.position;
            // The offset is stored in hand-local space so MoveGrabbedObject can rotate it with the
            // hand.
            relPos = Quaternion.Inverse(transform.rotation) * relPos;
            m_grabbedObjectPosOff = relPos;
        }

        if (m_grabbedObj.snapOrientation)
        {
            m_grabbedObjectRotOff = m_gripTransform.localRotation;
            if (m_grabbedObj.snapOffset)
            {
                m_grabbedObjectRotOff = m_grabbedObj.snapOffset.rotation * m_grabbedObjectRotOff;
            }
        }
        else
        {
            Quaternion relOri = Quaternion.Inverse(transform.rotation) * m_grabbedObj.transform.rotation;
            m_grabbedObjectRotOff = relOri;
        }

        // Note: force teleport on grab, to avoid high-speed travel to dest which hits a lot of other objects at high
        // speed and sends them flying. The grabbed object may still teleport inside of other objects, but fixing that
        // is beyond the scope of this demo.
        MoveGrabbedObject(m_lastPos, m_lastRot, true);

        // If it's a m_parentHeldObject, also set this.
        SetPlayerIgnoreCollision(m_grabbedObj.gameObject, true);
        if (m_parentHeldObject)
        {
            m_grabbedObj.transform.parent = transform;
        }
    }

    protected override void MoveGrabbedObject(Vector3 pos, Quaternion rot, bool forceTeleport = false)
    {
        if (m_grabbedObj == null)
        {
            return;
        }

        Rigidbody grabbedRigidbody = m_grabbedObj.grabbedRigidbody;
        Debug.Log($"m_grabbedObj name : {m_grabbedObj.name}");
        if(grabbedRigidbody != null)
        {
            Debug.Log($"grabbedRigidbody name : {grabbedRigidbody.name}");
        }
        else
        {
            Debug.Log($"grabbedRigidbody is null");
        }
        // Example: pos (0,1,0), rot identity and offset (0,0,0.1) give (0,1,0.1).
        Vector3 grabbablePosition = pos + rot * m_grabbedObjectPosOff;
        Quaternion grabbableRotation = rot * m_grabbedObjectRotOff;

        // Teleport writes the transform directly. Otherwise MovePosition lets physics carry the
        // body there. Both branches use grabbedRigidbody.
        if (forceTeleport)
        {
            grabbedRigidbody.transform.position = grabbablePosition;
            grabbedRigidbody.transform.rotation = grabbableRotation;
        }
        else
        {
            grabbedRigidbody.MovePosition(grabbablePosition);
            grabbedRigidbody.MoveRotation(grabbableRotation);
        }
    }

    protected void GrabEnd()
    {
        if (m_grabbedObj != null)
        {
#region Remake Logic
            if(redirectedChild != null)
            {
                // Only releasing the redirected parent disables it and clears the pending state.
                if(m_grabbedObj.GetInstanceID() == redirectedParentId)
                {
                    m_grabbedObj.enabled = false;
                    redirectedChild = null;
                    redirectedParentId = -1;
                }
                
            }
#endregion
        
            // Transfer the removed velocity to our hand as it releases
            // Note: It seems that the removed velocity on release does not equal that same linear velocity of the hand before
            // it released. Hence why we wait for the last velocity to be calculated and have it reset our manual tracking velocity.
            // We get the last velocity twice due to frame delay with checking the velocity of the OVR Input for release velocity.

            OVRPose localPose = new OVRPose { position = OVRInput.GetLocalControllerPosition(m_controller), orientation = OVRInput.GetLocalControllerRotation(m_controller) };
            OVRPose offsetPose = new OVRPose { position = m_anchorOffsetPosition, orientation = m_anchorOffsetRotation };
            localPose = localPose * offsetPose;

            // trackingSpace maps controller-local values to world space, so the velocities are
            // rotated by it before release.
            OVRPose trackingSpace = transform.ToOVRPose() * localPose.Inverse();
            Vector3 linearVelocity = trackingSpace.orientation * OVRInput.GetLocalControllerVelocity(m_controller);
            Vector3 angularVelocity = trackingSpace.orientation * OVRInput.GetLocalControllerAngularVelocity(m_controller);
        
            GrabbableRelease(linearVelocity, angularVelocity);
        }

        // Re-enable grab volumes to allow overlap events
        GrabVolumeEnable(true);

        Debug.Log($"Remake GrabEnd Call");
    }

    /// <summary>
    /// Expects m_grabbedObj to be set; GrabEnd calls this only after checking that.
    /// </summary>
    protected void GrabbableRelease(Vector3 linearVelocity, Vector3 angularVelocity)
    {

        Debug.Log($"Remake GrabbableRelease Call");
        

        m_grabbedObj.GrabEnd(linearVelocity, angularVelocity);
        if (m_parentHeldObject)
        {
            m_grabbedObj.transform.parent = null;
        }
        m_grabbedObj = null;
    }

    public void SetHand(bool state)
    {
        objMesh.SetActive(state);
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        Debug.Log($"new Trigger Enter");

#region Remake Logic
        // Also searches parents, so a collider on a child object still finds its grabbable.
        OVRGrabbableCustom grabbable = otherCollider.GetComponent<OVRGrabbableCustom>() ?? otherCollider.GetComponentInParent<OVRGrabbableCustom>();
#endregion

        // Get the grab trigger
        if (grabbable == null || !grabbable.enabled) return;

        Debug.Log("OnTrigger Enter");

        // Add the grabbable
        int refCount = 0;
        // Reference count per grabbable. An object with several colliders stays a candidate until
        // its last collider exits. refCount stays 0 when the key is absent.
        m_grabCandidates.TryGetValue(grabbable, out refCount);
        m_grabCandidates[grabbable] = refCount + 1;
        grabbable.ShowHover();
    }

    void OnTriggerExit(Collider otherCollider)
    {
        OVRGrabbableCustom grabbable = otherCollider.GetComponent<OVRGrabbableCustom>() ?? otherCollider.GetComponentInParent<OVRGrabbableCustom>();


        // Unlike enter, exit does not check enabled, so counts still drop for disabled grabbables.
        if (grabbable == null)
        {
            return;
        }

        // Remove the grabbable
        int refCount = 0;
        bool found = m_grabCandidates.TryGetValue(grabbable, out refCount);
        if (!found)
        {
            return;
        }

        if (refCount > 1)
        {
            m_grabCandidates[grabbable] = refCount - 1;
        }
        else
        {
            grabbable.HideHover();
            m_grabCandidates.Remove(grabbable);
        }
    }
}
