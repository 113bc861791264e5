/*
 * Casts a ray along the object's up axis each frame. While the ray hits a collider tagged
 * Interactable, water particles and sound play and a timer gauge fills. After more than 3 seconds
 * on target, the water object and timer are hidden and sc_Interation07_2 is told the situation is
 * cleared. Losing the target while pouring stops the effect and resets the timer and gauge to
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiquidCollider : MonoBehaviour
{
    private float distance;

    RaycastHit rayHit;

    Ray ray;

    [SerializeField]
    private ParticleSystem particle_liquid;

    private float time;

    [SerializeField]
    private GameObject Canvas_timer;

    [SerializeField]
    private Image timer_gauze;

    [SerializeField]
    private GameObject OBJ_Water;

    [SerializeField]
    private Interation07_2 sc_Interation07_2;

    [SerializeField]
    private AudioSource audio_water;

    private void Update()
    {
        Debug.DrawRay(transform.position, transform.up * 10, Color.red);

        // A ray that hits nothing while pouring stops the water as a hit on anything else does.
        if (Physics.Raycast(transform.position, transform.up, out rayHit) || particle_liquid.isPlaying)
        {
            // The tag comparison is exact and case-sensitive. Particles and audio start on the
            // first frame that hits the target.
            if (rayHit.collider != null && rayHit.collider.gameObject.tag == "Interactable")
            {
                if (!particle_liquid.isPlaying)
                {
                    particle_liquid.Play();
                    audio_water.Play();
                }

                time += Time.deltaTime;
                Canvas_timer.SetActive(true);
                // The gauge fills at 0.33 per second, so it reads 0.495 at 1.5 s and about 0.99
                // when time passes 3.
                timer_gauze.fillAmount = 0.33f * time;

                if (time > 3)
                {
                    Debug.Log("성공");
                    particle_liquid.Stop();
                    OBJ_Water.SetActive(false);
                    Canvas_timer.SetActive(false);
                    sc_Interation07_2.situation01_Clear();
                }
            }
            else
            {
                // The reset runs only if water was flowing, so a miss while idle changes nothing.
                if (particle_liquid.isPlaying)
                {
                    particle_liquid.Stop();
                    audio_water.Stop();
                    time = 0;
                    timer_gauze.fillAmount = 0;
                    Canvas_timer.SetActive(false);
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        Debug.DrawRay(ray.origin, ray.direction * distance, Color.red);
    }

    private void FireRay()
    {
      
    }

    
}
