// Stand-in for Obi's particle physics (plain): an ObiActor holds the particles (positions, masses,
// velocities) the scene gives it in solver space; GetMass gives their mass and centre of mass, AddForce
// with VelocityChange adds to their velocities, and the solver moves them each frame. ObiSolver raises
// OnCollision with the contacts the host reports; ObiColliderWorld maps handles to their owners.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Obi
{
    public static class Oni
    {
        public struct Contact
        {
            public float distance;
            public int bodyA;
            public int bodyB;
        }
    }

    public class ObiNativeList<T>
    {
        public T[] Data = new T[0];
        public int Count;
    }

    public class ObiActor : MonoBehaviour
    {
        public List<Vector3> positions = new List<Vector3>();
        public List<Vector3> velocities = new List<Vector3>();
        public List<float> masses = new List<float>();

        public ObiSolver solver => GetComponentInParent<ObiSolver>();
        public bool isLoaded => solver != null && positions.Count > 0;

        public float GetMass(out Vector3 com)
        {
            float total = masses.Sum();
            com = Vector3.zero;
            for (int i = 0; i < positions.Count; i++) com += positions[i] * masses[i];
            if (total > 0) com /= total;
            return total;
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            for (int i = 0; i < velocities.Count; i++)
                velocities[i] += mode == ForceMode.VelocityChange || mode == ForceMode.Acceleration || masses[i] <= 0
                    ? force : force / masses[i];
        }
    }

    public class ObiSolver : MonoBehaviour
    {
        public class ObiCollisionEventArgs : EventArgs
        {
            public ObiNativeList<Oni.Contact> contacts = new ObiNativeList<Oni.Contact>();
        }

        public event EventHandler<ObiCollisionEventArgs> OnCollision;

        void Update()
        {
            foreach (ObiActor actor in GetComponentsInChildren<ObiActor>())
                for (int i = 0; i < actor.positions.Count; i++)
                    actor.positions[i] += actor.velocities[i] * Time.deltaTime;
        }

        /// <summary> The host's side: contacts found this step. </summary>
        public void ReportContacts(params Oni.Contact[] contacts)
        {
            var args = new ObiCollisionEventArgs();
            args.contacts.Data = contacts;
            args.contacts.Count = contacts.Length;
            OnCollision?.Invoke(this, args);
        }
    }

    public class ObiColliderHandle
    {
        public ObiColliderBase owner;
    }

    public class ObiColliderWorld
    {
        static ObiColliderWorld instance;
        public List<ObiColliderHandle> colliderHandles = new List<ObiColliderHandle>();
        public static ObiColliderWorld GetInstance() => instance ??= new ObiColliderWorld();
    }

    /// <summary> A collider known to the solver; its handle index is what contacts name as bodyB. </summary>
    public class ObiColliderBase : MonoBehaviour
    {
        public int Handle { get; private set; } = -1;

        void Awake()
        {
            List<ObiColliderHandle> handles = ObiColliderWorld.GetInstance().colliderHandles;
            Handle = handles.Count;
            handles.Add(new ObiColliderHandle { owner = this });
        }
    }

    public class ObiCollider : ObiColliderBase { }
}
