/*
 * Runs one staged interaction. A caller passes a step key and a callback, and each step toggles
 * scene objects (hurt and bend markers, blood, select-mode objects) and starts animations through
 * CharacterManager. situation00 and RayMode call back at once. situation01 and situation02 only
 * set up objects and wait for the public situation01_Clear or situation02_Clear to be called,
 * which hide them, play sounds and then call back. situation03 calls back after a 3 second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Interation07_2 : MonoBehaviour
{
    /// <summary>
    /// Holds the callback from the latest interaton07_2 call; the Clear methods and delayFun invoke
    /// whichever callback was stored last.
    /// </summary>
    private System.Action callbackFunction;
    [SerializeField] private GameObject[] hurt;
    [SerializeField] private GameObject[] bend;
    [SerializeField] private GameObject Blood;
    [SerializeField] private Collider col_hurt;
    [SerializeField] private AudioClip[] clips;
    [SerializeField] private AudioSource[] audios;

    [SerializeField] private GameObject[] selectMode;

    private void Start()
    {
        // Starts with every select-mode object hidden.
        ChangeSelectMode("");
    }
    /// <summary>
    /// Any key not listed here does nothing, and the callback is not invoked.
    /// </summary>
    public void interaton07_2(string special2, System.Action callback)
    {
        callbackFunction = callback;


        if (special2 == "situation00")
        {
            situation00();
        }
        else if(special2 == "situation01")
        {
            situation01();
        }
        else if (special2 == "situation02")
        {
            situation02();
        }
        else if (special2 == "situation03")
        {
            situation03();
        }
        else if (special2 == "RayMode")
        {
            ChangeSelectMode("ray");
            // The select-mode objects are shown before the callback fires, so the caller can rely
            // on them being active.
            CharacterManager.GetInstance().PlayAniAtFrame("A_0702_Story03_JA_12", "95", null, true);
            callbackFunction();
        }
    }

    private void situation00()
    {
        // Only the first hurt and bend objects are shown here, unlike situation01, which shows
        // every hurt object.
        hurt[0].SetActive(true);
        bend[0].SetActive(true);
        callbackFunction();
    }

    private void situation01()
    {
        CharacterManager.GetInstance().PlayAniAtFrame("JaDoo_Idle", "30", null, true);
        CharacterManager.GetInstance().PlayAniAtFrame("JaDoo_Idle_Eye", "30", null, true);
        CharacterManager.GetInstance().PlayAniAtFrame("DolDol_Idle_Eye", "50", null, true);
        CharacterManager.GetInstance().PlayAniAtFrame("MinJi_Idle_Eye", "30", null, true);

        for (int i = 0; i < hurt.Length; i++)
        {
            hurt[i].SetActive(true);
        }
    }
    /// <summary>
    /// Needs a prior interaton07_2 call with a non-null callback; otherwise the invoke below
    /// throws.
    /// </summary>
    public void situation01_Clear()
    {
        CharacterManager.GetInstance().PlayAniAtFrame("JaDoo_Idle_Eye", "-1", null, true);

        for (int i = 0; i < hurt.Length; i++)
        {
            hurt[i].SetActive(false);
        }
        // audios needs at least two entries here and three for situation02_Clear.
        audios[0].Play();
        audios[1].Play();
        callbackFunction();
    }

    private void situation02()
    {
        col_hurt.enabled = true;
        CharacterManager.GetInstance().PlayAniAtFrame("DolDol_Idle_Eye", "95", null, true);
        // Only the first three bend objects are used. situation02_Clear then reveals bend[3], so
        // bend needs at least four entries.
        for (int i = 0; i < 3; i++)
        {
            bend[i].SetActive(true);
        }
    }

    public void situation02_Clear()
    {
        CharacterManager.GetInstance().PlayAniAtFrame("A_Common_Correct_JA_01", "45", null, true);
       
        for (int i = 0; i < 3; i++)
        {
            bend[i].SetActive(false);
        }

        // bend[3] is shown after the first three are hidden, so it replaces them.
        bend[3].SetActive(true);

        audios[0].Play();
        audios[1].Play();
        audios[2].Play();

        // The callback runs before Blood is activated, so the callback sees Blood still in its
        // previous state.
        callbackFunction();
        Blood.SetActive(true);
    }

    private void situation03()
    {
        ChangeSelectMode("");
        CharacterManager.GetInstance().PlayAniAtFrame("A_Stand_By_YUN_01", "100", null, true);
        // The callback comes 3 seconds later through delayFun, which also hides Blood.
        StartCoroutine(delayFun(3f));
    }

    IEnumerator delayFun(float delay)
    {
        yield return new WaitForSeconds(delay);
        Blood.SetActive(false);
        // This path alone null-checks the callback before calling it.
        if(callbackFunction != null)
            callbackFunction();
    }
    /// <summary>
    /// Only the exact string "ray" shows the objects; any other value, including "", hides all of
    /// them.
    /// </summary>
    private void ChangeSelectMode(string mode)
    {
        if (mode == "ray")
        {
            for (int i = 0; i < selectMode.Length; i++)
            {
                selectMode[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < selectMode.Length; i++)
            {
                selectMode[i].SetActive(false);
            }
        }
    }
}
