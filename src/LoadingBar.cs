/*
 * Shows a fading loading bar whose fill is tweened toward the reported progress; closing sets the
 * fill to 0.9, tweens it to full while fading out, then hides the bar and resets it to empty after
 * one second.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour
{
    [SerializeField] private Image img_Bar;
    public GameObject barBG;

    //로딩 바 설정
    public void SetAmount(float progress)
    {
        img_Bar.DOFillAmount(progress, 0.3f);
    }

    //로딩바 활성화
    public void OpenLoading()
    {

        barBG.SetActive(true);
        // Alpha is zeroed first so the half-second fade always starts from invisible.
        barBG.GetComponent<CanvasGroup>().alpha = 0;
        barBG.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
    }

    //로딩바 삭제
    public void CloseLoding()
    {
        StartCoroutine(CloseDelay());
    }


    IEnumerator CloseDelay()
    {
        barBG.SetActive(true);

        img_Bar.fillAmount = 0.9f;
        img_Bar.DOFillAmount(1f, 0.3f);
        barBG.GetComponent<CanvasGroup>().DOFade(0, 1f);

        yield return new WaitForSeconds(1);

        barBG.SetActive(false);
        img_Bar.fillAmount = 0;
    }
}
