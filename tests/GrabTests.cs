/*
 * Checks the custom hand grab in the Grab scene and the Obi fluid in the Fluid scene. Hands move
 * by their anchors and grip through the PrimaryHandTrigger axis. A candidate near a hand shows its
 * Outline, a full grip makes that hand's grabber the object's grabbedBy, and letting go hands the
 * controller's motion to the rigidbody. Positions are compared with Near.
 */
using Obi;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GrabTests : SceneTest
    {
        /// <summary>
        /// Fetches the T component on the object at the given path.
        /// </summary>
        static T C<T>(string path) => Obj(path).GetComponent<T>();
        static Vector3 Pos(string path) => Obj(path).transform.position;
        /// <summary>
        /// Passes only when the two vectors are less than 1e-4 apart, and prints both when they are
        /// not.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4, $"{expected} != {actual}");
        /// <summary>
        /// Builds the axis command that sets the L or R touch controller's grip trigger to v.
        /// </summary>
        static string Grip(string hand, float v) => $"axis PrimaryHandTrigger {hand}Touch {v}";
        const string L = "CustomHandLeft", R = "CustomHandRight";

        [Fact]
        public void HandGrabsACandidateCarriesItAndThrowsIt()
        {
            Enter("Grab");
            Do("move LeftHandAnchor 0 1 0.6", "wait 0.1");
            Assert.True(C<Outline>("Safety_pin").enabled);
            // The pose is set before the grab so the release below can check it: velocity (1,2,3)
            // comes back as (-3,2,1) and angular velocity (0,0,1) as (-1,0,0) once the 90° yaw is
            // taken into account.
            OVRInput.SetPose(OVRInput.Controller.LTouch, Vector3.zero, Quaternion.Euler(0, 90, 0), new Vector3(1, 2, 3), new Vector3(0, 0, 1));
            Do(Grip("L", 1), "wait 0.1", "move LeftHandAnchor 0 1.2 0.4", "wait 0.1");
            var pin = C<OVRGrabbableCustom>("Safety_pin");
            Assert.Same(C<OVRGrabberCustom>(L), pin.grabbedBy);
            Assert.False(Obj(L + "/HandMesh").activeSelf);
            Assert.False(C<Outline>("Safety_pin").enabled);
            Near(new Vector3(-0.02f, 1.18f, 0.5f), Pos("Safety_pin")); // grip (0,-0.02,0.05) + snap (0.02,0,0.05) mirrored
            Do(Grip("L", 0), "wait 0.1");
            Rigidbody rb = C<Rigidbody>("Safety_pin");
            Assert.False(pin.isGrabbed);
            Assert.True(Obj(L + "/HandMesh").activeSelf);
            Assert.False(rb.isKinematic);
            Near(new Vector3(-3, 2, 1), rb.velocity); // controller-local, turned into the tracking space
            Near(new Vector3(-1, 0, 0), rb.angularVelocity);
            // Back at the pin, the Outline returns. From a point far from every candidate, a full
            // grip neither outlines nor grabs it.
            Do("move LeftHandAnchor -0.02 1.18 0.5", "wait 0.1");
            Assert.True(C<Outline>("Safety_pin").enabled);
            Do("move LeftHandAnchor -0.5 1 0", "wait 0.1", Grip("L", 1), "wait 0.1");
            Assert.False(C<Outline>("Safety_pin").enabled);
            Assert.False(pin.isGrabbed);
        }

        [Fact]
        public void NearestCandidateIsTakenAndOnlyTheLeftHandMirrorsTheSnap()
        {
            Enter("Grab");
            Do("move RightHandAnchor 0 1 0.6", "wait 0.1", "move RightHandAnchor -0.02 1 0.6", "wait 0.1", Grip("R", 1), "wait 0.1");
            Assert.True(C<Outline>("Cup").enabled);
            Assert.Same(C<OVRGrabberCustom>(R), C<OVRGrabbableCustom>("Safety_pin").grabbedBy);
            // The right hand at (-0.02,1,0.6) puts the pin at (0,0.98,0.7), an offset of
            // (+0.02,-0.02,+0.1). The left hand's offset earlier was (-0.02,-0.02,+0.1), so only x
            // is mirrored.
            Near(new Vector3(0, 0.98f, 0.7f), Pos("Safety_pin"));
            Assert.False(C<OVRGrabbableCustom>("Cup").isGrabbed);
        }

        [Fact]
        public void GripBetweenThresholdsChangesNothingAndAPlainCupKeepsHandAndOutline()
        {
            Enter("Grab");
            // From rest a grip of 0.5 grabs nothing. Below, 0.6 grabs, 0.4 still holds, and only
            // 0.3 releases.
            Do("move RightHandAnchor -0.15 1 0.6", "wait 0.1", Grip("R", 0.5f), "wait 0.1");
            var cup = C<OVRGrabbableCustom>("Cup");
            Assert.False(cup.isGrabbed);
            Do(Grip("R", 0.6f), "wait 0.1", Grip("R", 0.4f), "wait 0.1", "move RightHandAnchor -0.15 1.1 0.6", "wait 0.1");
            Assert.True(cup.isGrabbed);
            Assert.True(Obj(R + "/HandMesh").activeSelf);
            Assert.True(C<Outline>("Cup").enabled);
            // The Cup keeps its offset from the hand: the hand at (-0.15,1.1,0.6) puts it at
            // (-0.1,1.1,0.6).
            Near(new Vector3(-0.1f, 1.1f, 0.6f), Pos("Cup"));
            Do(Grip("R", 0.3f), "wait 0.1");
            Assert.False(cup.isGrabbed);
        }

        [Fact]
        public void HandleGrabsItsParentWhichTheOtherHandCanTake()
        {
            Enter("Grab");
            var ext = C<OVRGrabbableCustom>("Extinguisher");
            Do("move RightHandAnchor 0.3 1.2 0.6", "wait 0.1");
            Assert.True(C<Outline>("Handle").enabled);
            // Gripping the Handle grabs the Extinguisher it belongs to: the hand at (0.3,1.3,0.5)
            // puts it at (0.3,1.1,0.5).
            Do(Grip("R", 1), "wait 0.1", "move RightHandAnchor 0.3 1.3 0.5", "wait 0.1");
            Assert.True(ext.enabled);
            Assert.Same(C<OVRGrabberCustom>(R), ext.grabbedBy);
            Assert.False(C<Outline>("Handle").enabled);
            Near(new Vector3(0.3f, 1.1f, 0.5f), Pos("Extinguisher"));
            // The left hand takes the extinguisher over from the right, which shows its hand mesh
            // again.
            Do("move LeftHandAnchor 0.3 1.3 0.5", "wait 0.1", Grip("L", 1), "wait 0.1");
            Assert.Same(C<OVRGrabberCustom>(L), ext.grabbedBy);
            Assert.True(Obj(R + "/HandMesh").activeSelf);
            Assert.False(Obj(L + "/HandMesh").activeSelf);
            Do(Grip("L", 0), "wait 0.1");
            Assert.False(ext.enabled);
            Assert.False(ext.isGrabbed);
        }

        [Fact]
        public void AttachFlagsAndAfterKinematicSwitchTheBody()
        {
            Enter("Grab");
            var hose = C<OVRGrabbableCustom>("Hose");
            Rigidbody rb = C<Rigidbody>("Hose");
            // Both hands grip the Hose, and the left hand, which gripped first, keeps it.
            Do("move LeftHandAnchor 0.6 1 0.6", "wait 0.1", Grip("L", 1), "move RightHandAnchor 0.6 1 0.6", "wait 0.1", Grip("R", 1), "wait 0.1");
            Assert.Same(C<OVRGrabberCustom>(L), hose.grabbedBy);
            // UnSetAttachFlag turns off the collider and gravity and leaves the body
            // non-kinematic. SetAttachFlag turns the collider back on and makes the body
            // kinematic, with gravity still off.
            Do("call Hose OVRGrabbableCustom.UnSetAttachFlag");
            Assert.False(C<Collider>("Hose").enabled);
            Assert.False(rb.useGravity);
            Assert.False(rb.isKinematic);
            Do("call Hose OVRGrabbableCustom.SetAttachFlag");
            Assert.True(C<Collider>("Hose").enabled);
            Assert.False(rb.useGravity);
            Assert.True(rb.isKinematic);
            Do(Grip("R", 0), "wait 0.1", Grip("R", 1), "wait 0.1");
            Assert.Same(C<OVRGrabberCustom>(R), hose.grabbedBy);
            Do("call Hose AfterKinematic.GrabEnd");
            Assert.False(rb.isKinematic);
            Do("call Hose AfterKinematic.GrabBegin");
            Assert.True(rb.isKinematic);
            // For the Cup, the same pair of calls ends with its collider disabled.
            Do("call Cup OVRGrabbableCustom.UnSetAttachFlag", "call Cup OVRGrabbableCustom.SetAttachFlag");
            Assert.False(C<Collider>("Cup").enabled);
        }

        [Fact]
        public void FluidFollowsItsCentreTakesRandomVelocityAndBlinksTheWall()
        {
            Enter("Fluid");
            Do("wait 0.1");
            Near(new Vector3(0.1f, 1.6f, 2), Pos("COM"));
            // Space gives the fluid a velocity of magnitude 5. After 1 s, COM has moved by that
            // velocity times 59/60, to within 0.01.
            Do("key Space", "wait 1");
            Vector3 v = C<ObiActor>("Fluid").velocities[0];
            Assert.Equal(5, v.magnitude, 3);
            Assert.True((Pos("COM") - new Vector3(0.1f, 1.6f, 2) - v * (59 / 60f)).magnitude < 0.01f);
            var solver = C<ObiSolver>("Solver");
            Material wall = C<Renderer>("Wall").material;
            int handle = C<ObiCollider>("Wall").Handle;
            // A wall contact at 0.02, given together with a floor contact, leaves the wall's red
            // at 0.5. One at 0.005 raises it to 1, it reads 0.75 to 0.85 after 0.1 s, and it is
            // back to 0.5 two seconds later.
            solver.ReportContacts(new Oni.Contact { distance = 0.02f, bodyB = handle }, new Oni.Contact { distance = 0, bodyB = C<ObiCollider>("Floor").Handle });
            Assert.Equal(0.5f, wall.color.r);
            solver.ReportContacts(new Oni.Contact { distance = 0.005f, bodyB = handle });
            Assert.Equal(1, wall.color.r);
            Do("wait 0.1");
            Assert.InRange(wall.color.r, 0.75f, 0.85f);
            Do("wait 2");
            Assert.Equal(0.5f, wall.color.r, 3);
        }
    }
}
