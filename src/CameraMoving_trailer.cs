/*
 * Plays a fixed camera turn once on start: a coroutine chains five DOTween local rotations, each
 * waiting exactly its tween's duration so the next turn begins as the previous one ends.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMoving_trailer : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(CameraMove());
    }
    IEnumerator CameraMove()
    {
        transform.DOLocalRotate(new Vector3(0, -36f, 0), 2, RotateMode.Fast);
        yield return new WaitForSeconds(2);
        transform.DOLocalRotate(new Vector3(0, -25f, 0), 1, RotateMode.Fast);
        yield return new WaitForSeconds(1);
        transform.DOLocalRotate(new Vector3(0, 22.5f, 0), 2.5f, RotateMode.Fast);
        yield return new WaitForSeconds(2.5f);
        transform.DOLocalRotate(new Vector3(0, 130f, 0), 5, RotateMode.Fast);
        yield return new WaitForSeconds(5);
        // No wait follows this last tween, so the coroutine ends while the 4-second turn is still
        // running.
        transform.DOLocalRotate(new Vector3(6.6f, 180f, 0), 4, RotateMode.Fast);
    }
}
