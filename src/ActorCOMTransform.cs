using UnityEngine;
using Obi;

/// <summary>
/// Keeps this object at the actor's centre of mass plus a fixed world-space offset.
/// </summary>
public class ActorCOMTransform : MonoBehaviour
{
	public Vector3 offset = Vector3.zero;
	public ObiActor actor;

	// Update is called once per frame
	public void Update ()
	{
		// Runs only while the actor is loaded, since the mass and the solver are read from it.
		if (actor != null && actor.isLoaded)
		{
			Vector3 com;
			actor.GetMass(out com);

			// transform center of mass to world space, and add offset:
			transform.position = actor.solver.transform.TransformPoint(com) + offset;
		}
	}
}
