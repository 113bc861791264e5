/*
 * Drives story situations of a scene chosen by special2: each branch plays character animations
 * through CharacterManager, moves or turns models, and invokes the stored callback either at once
 * or after a delay. situation01 plays a DOTweenPath and restarts one animation on a short timer
 * before handing control back; Q calls back first and starts its animation one second later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Oculus.Interaction;
using TMPro;
using UnityEngine;

public class Interation07_1 : MonoBehaviour
{
    [SerializeField] private Transform model_CH_YunSeok;
    [SerializeField] private Transform model_CH_Minji;
    [SerializeField] private DG.Tweening.DOTweenPath situation01_doldolPath;

    private System.Action callbackFunction;
    private void Start()
    {

    }

    public void interaton07_1(string special2, System.Action callback)
    {
        // Overwritten on every call, so a later call replaces a callback that delayFun is still
        // waiting to invoke.
        callbackFunction = callback;
        if (special2 == "situation01")
        {
            StartCoroutine(situation01_bump());
        }
        else if (special2 == "situation02")
        {
            situation02();
        }
        else if (special2 == "situation02-1")
        {
            situation02_transYunSeok();
        }
        else if (special2 == "Q")
        {
            StartCoroutine(QuizSituation());
        }

    }


    IEnumerator situation01_bump()
    {
        situation01_doldolPath.DOPlay();
        CharacterManager.GetInstance().PlayAniAtFrame("A_0701_Story01_Yun_01", "-1", null,false);
        CharacterManager.GetInstance().PlayAniAtFrame("A_0701_Story01_Dol_01", "-1", null, false);

        // The same Dol_01 animation is restarted after 0.24, 0.24, 0.24 and 0.28 seconds, about 1
        // second in total, before the Story02 clips play.
        yield return new WaitForSeconds(0.24f);
        CharacterManager.GetInstance().PlayAniAtFrame("A_0701_Story01_Dol_01", "-1", null, false);
        yield return new WaitForSeconds(0.24f);
        CharacterManager.GetInstance().PlayAniAtFrame("A_0701_Story01_Dol_01", "-1", null, false);
        yield return new WaitForSeconds(0.24f);
        CharacterManager.GetInstance().PlayAniAtFrame("A_0701_Story01_Dol_01", "-1", null, false);
        yield return new WaitForSeconds(0.28f);
        CharacterManager.GetInstance().PlayAniAtFrame("A_0701_Story02_Dol_01", "30", null, false);
        CharacterManager.GetInstance().PlayAniAtFrame("A_0701_Story01_Min_02", "-1", null, false);

        // The callback fires 0.2 s after the last animations start, about 1.2 s after the path
        // begins.
        StartCoroutine(delayFun(0.2f));
    }

    IEnumerator delayFun(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (callbackFunction != null)
        {
            callbackFunction.Invoke();
        }
        
    }

    void situation02_transYunSeok()
    {
        CharacterManager.GetInstance().PlayAniAtFrame("JaDoo_Idle", "-1", null, false);
        // Places the model at a fixed world position and turns it to 90 degrees about Y.
        model_CH_YunSeok.position = new Vector3(-3.5f, 0, 5);
        model_CH_YunSeok.rotation = Quaternion.Euler(0, 90f, 0);
        callbackFunction();
    }

    void situation02()
    {
        CharacterManager.GetInstance().PlayAniAtFrame("A_0701_Story04_Yun_03", "-1", null, false);

        callbackFunction();
    }

    IEnumerator QuizSituation()
    {
        // The callback runs before the wait, so the caller continues while the animation is still
        // one second away.
        callbackFunction();
        yield return new WaitForSeconds(1f);
        CharacterManager.GetInstance().PlayAniAtFrame("A_0701_Story02_JA_04", "-1", null, false);
    }
}
