/*
 * Runs the intro: three seconds after start it plays the JA intro animation and moves JadooObj to
 * a fixed point over 2.7 s, then sets the Animator's bAnimate flag 2 s later, while the move still
 * has 0.7 s left.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class intro_interact : MonoBehaviour
{
    [SerializeField] private GameObject JadooObj;

    [SerializeField] private Animator ani;

    void Start()
    {
        Jadoo_Intro();
    }

    private void Jadoo_Intro()
    {
        StartCoroutine(intro_d());
    }

    IEnumerator intro_d()
    {
        yield return new WaitForSeconds(3);
        CharacterManager.GetInstance().PlayAniAtFrame("A_0001_Story01_JA_01", "20", null, true);
        JadooObj.transform.DOMove(new Vector3(11.5f, 0.153f, -5.8f), 2.7f);
        yield return new WaitForSeconds(2f);
        Debug.Log("stop");
        ani.SetBool("bAnimate", true);
    }
}
