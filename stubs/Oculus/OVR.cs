// Stand-in for the Oculus Integration's OVR types: OVRInput (buttons down for the frame after the host
// presses them; axes and controller poses as the host set them), OVRPose, ToOVRPose, OVRCameraRig
// (raises UpdatedAnchors every frame), OVRScreenFade (holds its alpha) and OVRGrabber/OVRGrabbable with
// the fields and virtual members the Custom subclasses use. Written from the callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
    public enum Button { None, One, Two, Three, Four }
    public enum Controller { None, LTouch, RTouch }
    public enum Axis1D { None, PrimaryIndexTrigger, PrimaryHandTrigger }

    static readonly Dictionary<(Axis1D, Controller), float> axes = new Dictionary<(Axis1D, Controller), float>();
    static readonly Dictionary<Controller, (Vector3 pos, Quaternion rot, Vector3 vel, Vector3 angVel)> poses =
        new Dictionary<Controller, (Vector3, Quaternion, Vector3, Vector3)>();

    public static bool GetDown(Button button, Controller controller) => Input.IsDown((button, controller));
    public static float Get(Axis1D axis, Controller controller) => axes.TryGetValue((axis, controller), out float v) ? v : 0;

    static (Vector3 pos, Quaternion rot, Vector3 vel, Vector3 angVel) Pose(Controller c) =>
        poses.TryGetValue(c, out var p) ? p : (Vector3.zero, Quaternion.identity, Vector3.zero, Vector3.zero);
    public static Vector3 GetLocalControllerPosition(Controller c) => Pose(c).pos;
    public static Quaternion GetLocalControllerRotation(Controller c) => Pose(c).rot;
    public static Vector3 GetLocalControllerVelocity(Controller c) => Pose(c).vel;
    public static Vector3 GetLocalControllerAngularVelocity(Controller c) => Pose(c).angVel;

    /// <summary> The host's side: press a button, set an axis or a controller's pose and velocities. </summary>
    public static void Press(Button button, Controller controller) => Input.Press((button, controller));
    public static void SetAxis(Axis1D axis, Controller controller, float value) => axes[(axis, controller)] = value;
    public static void SetPose(Controller c, Vector3 pos, Quaternion rot, Vector3 vel, Vector3 angVel) => poses[c] = (pos, rot, vel, angVel);
    public static void Reset()
    {
        axes.Clear();
        poses.Clear();
    }
}

public struct OVRPose
{
    public Vector3 position;
    public Quaternion orientation;

    public static OVRPose operator *(OVRPose lhs, OVRPose rhs) => new OVRPose
    {
        position = lhs.position + lhs.orientation * rhs.position,
        orientation = lhs.orientation * rhs.orientation
    };

    public OVRPose Inverse()
    {
        Quaternion inv = Quaternion.Inverse(orientation);
        return new OVRPose { orientation = inv, position = inv * -position };
    }
}

public static class OVRExtensions
{
    public static OVRPose ToOVRPose(this Transform t, bool isLocal = false) => isLocal
        ? new OVRPose { position = t.localPosition, orientation = t.localRotation }
        : new OVRPose { position = t.position, orientation = t.rotation };
}

public class OVRCameraRig : MonoBehaviour
{
    public event Action<OVRCameraRig> UpdatedAnchors;

    void Update() => UpdatedAnchors?.Invoke(this);
}

/// <summary> A full-screen fade: alpha 0 is clear, 1 opaque. </summary>
public class OVRScreenFade : MonoBehaviour
{
    public float fadeTime = 2.0f;
    public Color fadeColor = new Color(0, 0, 0, 1);
    public float currentAlpha { get; protected set; }
}

public class OVRGrabber : MonoBehaviour
{
    public float grabBegin = 0.55f;
    public float grabEnd = 0.35f;
    [SerializeField] protected bool m_parentHeldObject;
    [SerializeField] protected bool m_moveHandPosition;
    [SerializeField] protected Transform m_gripTransform;
    [SerializeField] protected Collider[] m_grabVolumes = new Collider[0];
    [SerializeField] protected OVRInput.Controller m_controller;
    [SerializeField] protected Transform m_parentTransform;

    protected bool m_grabVolumeEnabled = true;
    protected Vector3 m_lastPos;
    protected Quaternion m_lastRot;
    protected Quaternion m_anchorOffsetRotation;
    protected Vector3 m_anchorOffsetPosition;
    protected float m_prevFlex;
    protected OVRGrabbable m_grabbedObj;
    protected Vector3 m_grabbedObjectPosOff;
    protected Quaternion m_grabbedObjectRotOff;
    protected Dictionary<OVRGrabbable, int> m_grabCandidates = new Dictionary<OVRGrabbable, int>();
    protected bool m_operatingWithoutOVRCameraRig = true;

    public OVRGrabbable grabbedObject => m_grabbedObj;

    protected virtual void Awake() { }

    /// <summary> Takes the parent transform the hand is placed relative to. </summary>
    protected virtual void Start()
    {
        m_lastPos = transform.position;
        m_lastRot = transform.rotation;
        if (m_parentTransform == null) m_parentTransform = transform.parent;
    }

    protected virtual void GrabBegin() { }

    protected virtual void MoveGrabbedObject(Vector3 pos, Quaternion rot, bool forceTeleport = false) { }

    /// <summary> Releases the object when the other hand takes it. </summary>
    protected virtual void OffhandGrabbed(OVRGrabbable grabbable)
    {
        if (m_grabbedObj != grabbable) return;
        m_grabbedObj.GrabEnd(Vector3.zero, Vector3.zero);
        m_grabbedObj = null;
    }

    /// <summary> Switches the grab volumes; switched off, the hand forgets its candidates. </summary>
    protected void GrabVolumeEnable(bool enabled)
    {
        if (m_grabVolumeEnabled == enabled) return;
        m_grabVolumeEnabled = enabled;
        foreach (Collider c in m_grabVolumes) c.enabled = enabled;
        if (!enabled) m_grabCandidates.Clear();
    }

    protected void SetPlayerIgnoreCollision(GameObject grabbable, bool ignore) { }
}

public class OVRGrabbable : MonoBehaviour
{
    [SerializeField] protected bool m_allowOffhandGrab = true;
    [SerializeField] protected bool m_snapPosition;
    [SerializeField] protected bool m_snapOrientation;
    [SerializeField] protected Transform m_snapOffset;
    [SerializeField] protected Collider[] m_grabPoints;

    protected bool m_grabbedKinematic;
    protected Collider m_grabbedCollider;
    protected OVRGrabber m_grabbedBy;

    public bool allowOffhandGrab => m_allowOffhandGrab;
    public bool isGrabbed => m_grabbedBy != null;
    public bool snapPosition => m_snapPosition;
    public bool snapOrientation => m_snapOrientation;
    public Transform snapOffset => m_snapOffset;
    public OVRGrabber grabbedBy => m_grabbedBy;
    public Rigidbody grabbedRigidbody => m_grabbedCollider.attachedRigidbody;
    public Collider[] grabPoints => m_grabPoints;

    /// <summary> Without grab points from the scene, the object's own collider is its grab point. </summary>
    protected virtual void Start()
    {
        if (m_grabPoints == null || m_grabPoints.Length == 0)
        {
            Collider c = GetComponent<Collider>();
            m_grabPoints = c == null ? new Collider[0] : new[] { c };
        }
    }

    /// <summary> Held: kinematic while in the hand, its earlier state kept for the release. </summary>
    public virtual void GrabBegin(OVRGrabber hand, Collider grabPoint)
    {
        m_grabbedBy = hand;
        m_grabbedCollider = grabPoint;
        Rigidbody rb = GetComponent<Rigidbody>();
        m_grabbedKinematic = rb.isKinematic;
        rb.isKinematic = true;
    }

    public virtual void GrabEnd(Vector3 linearVelocity, Vector3 angularVelocity)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        rb.isKinematic = m_grabbedKinematic;
        rb.velocity = linearVelocity;
        rb.angularVelocity = angularVelocity;
        m_grabbedBy = null;
        m_grabbedCollider = null;
    }
}
