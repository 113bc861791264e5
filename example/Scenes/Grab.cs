using Obi;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static OVRGrabbableCustom Grabbable(string name, GameObject parent, Vector3 pos, Vector3 size, bool outline = true)
        {
            GameObject go = Obj(name, parent);
            go.transform.localPosition = pos;
            Box(go, size);
            if (outline) go.Add<Outline>().enabled = false;
            return go.Add<OVRGrabbableCustom>();
        }

        /// <summary>
        /// Controller grabbing with the rig's hands: a plain Cup (outline, hand kept), the Safety_pin
        /// (hand hidden, snapped at PinSnap), the Extinguisher grabbed only through its Handle (disabled
        /// until then) and the Hose (kinematic, no offhand grab until SetAttachFlag; AfterKinematic).
        /// </summary>
        static void Build_Grab()
        {
            Rig();
            OVRGrabbableCustom cup = Grabbable("Cup", null, new Vector3(-0.1f, 1, 0.6f), new Vector3(0.1f, 0.1f, 0.1f));
            cup.gameObject.Add<Rigidbody>();
            cup.bGrabHide = false;
            OVRGrabbableCustom pin = Grabbable("Safety_pin", null, new Vector3(0, 1, 0.6f), new Vector3(0.05f, 0.05f, 0.05f));
            pin.gameObject.Add<Rigidbody>().isKinematic = true;
            GameObject snap = Obj("PinSnap");
            snap.transform.position = new Vector3(0.02f, 0, 0.05f);
            pin.With("m_snapPosition", true).With("m_snapOffset", snap.transform);
            OVRGrabbableCustom ext = Grabbable("Extinguisher", null, new Vector3(0.3f, 1, 0.6f), new Vector3(0.1f, 0.3f, 0.1f), false);
            ext.gameObject.Add<Rigidbody>();
            ext.enabled = false;
            GameObject handle = Obj("Handle", ext.gameObject);
            handle.transform.localPosition = new Vector3(0, 0.2f, 0);
            Box(handle, new Vector3(0.05f, 0.05f, 0.05f));
            handle.Add<Rigidbody>().isKinematic = true;
            handle.Add<Outline>().enabled = false;
            OVRGrabbleCustomParent h = handle.Add<OVRGrabbleCustomParent>();
            h.bCanAttached = false;
            h.parent = ext;
            h.parentColl = ext.GetComponent<Collider>();
            OVRGrabbableCustom hose = Grabbable("Hose", null, new Vector3(0.6f, 1, 0.6f), new Vector3(0.1f, 0.1f, 0.1f), false);
            Rigidbody rb = hose.gameObject.Add<Rigidbody>();
            rb.isKinematic = true;
            hose.bKinematic = true;
            hose.With("m_allowOffhandGrab", false);
            hose.gameObject.Add<AfterKinematic>().With("rigidbody", rb);
        }

        /// <summary>
        /// Obi fluid helpers: a Solver (ColliderHighlighter) with the Fluid actor (four particles,
        /// AddRandomVelocity on Space), COM following its centre of mass, a blinking Wall and a Floor.
        /// </summary>
        static void Build_Fluid()
        {
            GameObject solver = Obj("Solver", null, typeof(ObiSolver), typeof(ColliderHighlighter));
            solver.transform.position = new Vector3(0, 1, 2);
            ObiActor actor = Obj("Fluid", solver, typeof(ObiActor), typeof(AddRandomVelocity)).GetComponent<ObiActor>();
            actor.positions.AddRange(new[] { Vector3.zero, new Vector3(0.2f, 0, 0), new Vector3(0, 0.2f, 0), new Vector3(0.2f, 0.2f, 0) });
            actor.velocities.AddRange(new Vector3[4]);
            actor.masses.AddRange(new[] { 1f, 1f, 1f, 1f });
            Obj("COM").Add<ActorCOMTransform>().With("actor", actor).offset = new Vector3(0, 0.5f, 0);
            GameObject wall = Obj("Wall", null, typeof(MeshRenderer), typeof(ObiCollider));
            wall.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 1);
            wall.Add<Blinker>().highlightColor = new Color(1, 0, 0, 1);
            Obj("Floor", null, typeof(ObiCollider));
        }
    }
}
