/*
 * Detects gaze and raised-hand actions with a filling gauge. Each frame while no hand is raised, a
 * ray is cast from the camera centre along its forward axis against whatIsTarget. On a hit, the
 * clock canvas is placed at a pose chosen by the hit object's name and its gauge fills over
 * gauzeTime seconds; looking away resets it. A full gauge plays sounds through Interation_02Trans,
 * and may stop an EdgeGlow particle or complete the Car step, which advances the shared callback.
 * A trigger entering this object's collider switches to hand-raise mode, where the gauge fills
 * over 3 seconds instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Interation_02Headset : MonoBehaviour
{
    Camera playerCam;
    [SerializeField] private float distance = 10f;
    [SerializeField] private LayerMask whatIsTarget; // 포텐셜 타겟 레이어로 설정~

    [SerializeField] private GameObject[] LocationsObj;

    /// <summary>
    /// Overwritten in Start from LocationsObj. Pose 0 is the default and hand pose, 1 is left, 2 is
    /// right and 3 is the car, so both arrays need at least as many entries as LocationsObj.
    /// </summary>
    [SerializeField] private Vector3[] Locations; // Canvase

    [SerializeField] private Quaternion[] Rotations; // Canvase

    public float gauzeTime = 1f;

    [SerializeField] private RectTransform Canvas_clock;
    [SerializeField] private Image gauze;

    private float gaugeTimer;

    [SerializeField] private Outline car_ouline;
    [SerializeField] private Collider car_col;

    [SerializeField] private Collider col;

    [SerializeField] private Interation_02Trans sc_tarns;

    void Start()
    {
        // Camera.main finds the camera tagged MainCamera; the ray origin and direction follow it.
        playerCam = Camera.main;
        for (int i = 0; i < LocationsObj.Length; i++)
        {
            Locations[i] = LocationsObj[i].transform.position;
            Rotations[i] = LocationsObj[i].transform.rotation;
        }
        // Replaces any inspector value with this object's own collider, which RaisingHandCheck
        // later disables.
        col = GetComponent<Collider>();

    }

    /// <summary>
    /// While true, the gaze raycast is skipped and OnTriggerStay drives the gauge.
    /// </summary>
    private bool isRaise;
    /// <summary>
    /// Counts deactivated glow objects other than the sign-stare one; the second one advances the
    /// step.
    /// </summary>
    private int LR_count;

    private void Update()
    {
        if (!isRaise)
        {
            // A viewport z of 0 gives the point at the camera's own position, so the ray starts
            // there.
            Vector3 viewpos = playerCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
            Vector3 viewdir = playerCam.transform.forward;

            Debug.DrawRay(viewpos, viewdir * distance, Color.red);

            RaycastHit hit;

            if (Physics.Raycast(viewpos, viewdir, out hit, distance, whatIsTarget))
            {
                Debug.Log(hit.transform.gameObject.name);
                Debug.Log(hit.transform.gameObject.name);

                if (!Canvas_clock.gameObject.activeSelf)
                {
                    Canvas_clock.gameObject.SetActive(true);
                }

                // Pose is chosen by exact object name; any other hit target uses pose 0.
                if (hit.transform.gameObject.name == "EdgeGlow_left")
                {
                    Canvas_clock.position = Locations[1];
                    Canvas_clock.rotation = Rotations[1];
                }
                else if (hit.transform.gameObject.name == "EdgeGlow_right")
                {
                    Canvas_clock.position = Locations[2];
                    Canvas_clock.rotation = Rotations[2];
                }
                else if (hit.transform.gameObject.name == "Car")
                {
                    Canvas_clock.position = Locations[3];
                    Canvas_clock.rotation = Rotations[3];
                    car_ouline.enabled = true;
                }
                else
                {
                    Canvas_clock.position = Locations[0];
                    Canvas_clock.rotation = Rotations[0];
                }

                // With gauzeTime 1 at 60 frames per second, each frame adds about 1/60, so the
                // gauge fills in about one second of unbroken gaze. Image clamps fillAmount to 1.
                gauze.fillAmount += (1 / gauzeTime) * Time.deltaTime;

                // The gauge is reset on success, so these actions run once per full gauge.
                if (gauze.fillAmount >= 1)
                {
                    Debug.Log("성공");
                    gauze.fillAmount = 0;
                    
                    sc_tarns.SoundEFT(0);
                    sc_tarns.SoundAnswer(0);

                    // The tag check comes before the name check.
                    if (hit.transform.gameObject.tag == "EdgeGlow")
                    {
                        StopParticle(hit.transform.gameObject);
                    }
                    else if (hit.transform.gameObject.name == "Car")
                    {
                        car_col.enabled = false;
                        // Disabling the car collider keeps the ray from hitting it again, so this
                        // completion happens once.
                        Canvas_clock.gameObject.SetActive(false);
                        sc_tarns.callbackFunction();
                        sc_tarns.Particle_eyeTracking.SetActive(false);
                    }
                }
            }
            else
            {
                // Any frame without a hit clears the gauge, so gaze must stay on one target
                // without a break.
                if (car_ouline.enabled)
                {
                    car_ouline.enabled = false;
                }

                if (Canvas_clock.gameObject.activeSelf)
                {
                    Canvas_clock.gameObject.SetActive(false);
                }
                gauze.fillAmount = 0;
            }
        }
    }
    /// <summary>
    /// The object must have a ParticleSystem and a Collider. Disabling the collider at once stops
    /// the ray from completing it again during the 1 second before it is deactivated.
    /// </summary>
    void StopParticle(GameObject particle)
    {
        particle.GetComponent<ParticleSystem>().Stop();
        particle.GetComponent<Collider>().enabled = false;
        StartCoroutine(DelayObjSet(particle, false));
    }

    IEnumerator DelayObjSet(GameObject obj, bool isSet)
    {
        yield return new WaitForSeconds(1f);
        obj.SetActive(isSet);
        if (obj.name == "2-1_1_signStare")
        {
            sc_tarns.callbackFunction();
            sc_tarns.Particle_eyeTracking.SetActive(false);
        }
        else
        {
            LR_count++;
            // For example, left then right gives LR_count 2 on the second deactivation, and only
            // then does the callback run.
            if (LR_count > 1)
            {
                sc_tarns.callbackFunction();
                sc_tarns.Particle_eyeTracking.SetActive(false);

            }
        }
    }
    /// <summary>
    /// Any collider entering the trigger starts hand mode and puts the clock at pose 0.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        isRaise = true;
        Canvas_clock.gameObject.SetActive(true);

        Canvas_clock.position = Locations[0];
        Canvas_clock.rotation = Rotations[0];
    }
    void OnTriggerStay(Collider col)
    {
        // Called each physics step. Time.deltaTime inside physics callbacks returns the fixed
        // step, so the gauge still fills in about 3 seconds.
        RaisingHandCheck();
    }
    void OnTriggerExit(Collider col)
    {
        isRaise = false;
        // Leaving before the gauge is full discards the progress.
        gauze.fillAmount = 0;
        Canvas_clock.gameObject.SetActive(false);
    }
    public void RaisingHandCheck()
    {
        gauze.fillAmount += (1 / 3f) * Time.deltaTime;
        if (gauze.fillAmount >= 1)
        {
            sc_tarns.SoundEFT(0);
            sc_tarns.SoundAnswer(0);
            // Disabling this collider stops further trigger events, so the hand step completes
            // only once.
            col.enabled = false;
            isRaise = false;
            gauze.fillAmount = 0;
            Canvas_clock.gameObject.SetActive(false);

            sc_tarns.callbackFunction();
        }
    }
}
