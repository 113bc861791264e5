/*
 * Pressing Space gives the attached Obi actor one velocity change in a random direction, with
 * magnitude intensity.
 */
using UnityEngine;
using Obi;

[RequireComponent(typeof(ObiActor))]
public class AddRandomVelocity : MonoBehaviour
{

	public float intensity = 5;
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
            GetComponent<ObiActor>().AddForce(Random.onUnitSphere * intensity, ForceMode.VelocityChange);
		}
	}
}
