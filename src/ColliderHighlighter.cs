/*
 * Listens to the Obi solver's collision event and flashes the Blinker on each collider that a
 * particle touches. Awake caches the solver before OnEnable subscribes, and OnDisable unsubscribes
 * so that a disabled component receives no further callbacks.
 */
using UnityEngine;
using Obi;

[RequireComponent(typeof(ObiSolver))]
public class ColliderHighlighter : MonoBehaviour {

    ObiSolver solver;
	
    void Awake()
    {
        solver = GetComponent<ObiSolver>();
    }

    void OnEnable()
    {
        solver.OnCollision += Solver_OnCollision;
    }

    void OnDisable()
    {
        solver.OnCollision -= Solver_OnCollision;
    }

    void Solver_OnCollision(object sender, ObiSolver.ObiCollisionEventArgs e)
    {
        ObiColliderWorld world = ObiColliderWorld.GetInstance();

        Oni.Contact[] contacts = e.contacts.Data;

        // Only the first Count entries of the contacts buffer are read.
        for (int j = 0; j < e.contacts.Count; ++j)
        {
            Oni.Contact contact = contacts[j];

            // Only contacts closer than 0.01 count as touches. bodyB is a collider handle index,
            // resolved through the global collider world to its owning collider.
            if (contact.distance < 0.01)
            {
                ObiColliderBase collider = world.colliderHandles[contact.bodyB].owner;

                if (collider != null)
                {
                    Blinker blinker = collider.GetComponent<Blinker>();
                    if (blinker)
                    {
                        blinker.Blink();
                    }
                }
            }
        }
    }
}
