/*
 * Destroys any colliding object whose name is exactly Safety_pin.
 */
using UnityEngine;

public class FloorCheck : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Equals("Safety_pin"))
        {
            Destroy(collision.gameObject);
        }
    }
}
