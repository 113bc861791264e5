using UnityEngine;
using UnityEngine.SceneManagement;


// 잡히는 오브젝트
public class OVRGrabbableCustom : OVRGrabbable
{
    // 잡혔을때 손을 숨길지
    public bool bGrabHide = true;
    public bool bCanAttached = true;

    // rigidbody
    public bool bKinematic;

    /// <summary>
    /// Bit flags that combine, e.g. SnapOnAttach | ParentToHand = 9.
    /// </summary>
    [System.Flags]
    public enum AttachmentFlags
    {
        SnapOnAttach = 1 << 0,      // The object should snap to the position of the anchor on attach.
        DetachOthers = 1 << 1,      // Other objects attached to this anchor should be detached.
        DetachFromOtherHand =
            1 << 2, // This object should be detached from the other hand.
        ParentToHand =
            1 << 3, // The object should be made a child of the hand it is grabbed by.
        VelocityMovement =
            1 << 4, // The object should move to the hand using velocity-based movement.
        TurnOnKinematic =
            1 << 5, // The object should have it's kinematic property set to true.
        TurnOffGravity =
            1 << 6,    // The object should have it's gravity property set to false.
        AllowSidegrade =
            1 << 7, // The object can be air-grabbed from the off-hand if already grabbed.
    };

    public AttachmentFlags attachmentFlags;

    private Rigidbody m_rigidbody;
    private Collider m_collider;

    public OVRGrabbableCustom[] arrGrabChild;

    protected Outline m_outline;

    /// <summary>
    /// base.Start runs first. Components are cached only here, so ones added later are not seen.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_rigidbody = GetComponent<Rigidbody>();
        m_collider = GetComponent<Collider>();
        m_outline = GetComponent<Outline>();
    }

    public override void GrabBegin(OVRGrabber hand, Collider grabPoint)
    {
        base.GrabBegin(hand, grabPoint);
        if(bGrabHide)        
        {
            ((OVRGrabberCustom)hand).SetHand(false);
            HideHover();
        }
    }

    /// <summary>
    /// Replaces the base release entirely. Kinematic comes from bKinematic, not from the state
    /// saved at grab, and the hand's velocities are handed to the body.
    /// </summary>
    public override void GrabEnd(Vector3 linearVelocity, Vector3 angularVelocity)
    {
        if(bGrabHide)
        {
            // The hand is shown again here, before m_grabbedBy is cleared at the end.
            if (m_grabbedBy != null)
                ((OVRGrabberCustom)m_grabbedBy).SetHand(true);
        }
        Debug.Log("GrabEnd name : " + gameObject.name + ", kinematic : " + m_grabbedKinematic);
        Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
        rigidbody.isKinematic = bKinematic;
        rigidbody.velocity = linearVelocity;
        rigidbody.angularVelocity = angularVelocity;
        m_grabbedBy = null;
        m_grabbedCollider = null;       
    }

    public Rigidbody GetRigidbody()
    {
        return m_rigidbody;
    }

    public Collider GetCollider()
    {
        return m_collider;
    }


    /// <summary>
    /// Lets the other hand take the object. Kinematic objects also get their collider back, with
    /// gravity off and the body frozen.
    /// </summary>
    public void SetAttachFlag()
    {
        m_allowOffhandGrab = true;
        if (bKinematic)
        {
            m_collider.enabled = true;
            m_rigidbody.useGravity = false;
            m_rigidbody.isKinematic = true;
        }
    }

    /// <summary>
    /// Turns off collision and gravity but leaves the body non-kinematic.
    /// </summary>
    public void UnSetAttachFlag()
    {
        m_collider.enabled = false;
        m_rigidbody.useGravity = false;
        m_rigidbody.isKinematic = false;
    }

    public void ShowHover()
    {
        // Without an Outline component the object never shows a highlight.
        if (m_outline == null)
            return;

        m_outline.enabled = true;
    }

    public void HideHover()
    {
        if (m_outline == null || m_outline.enabled == false)
            return;

        m_outline.enabled = false;
    }
}
