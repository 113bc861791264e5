/*
 * Shows a timed notice banner. Notic_pop resets the panel and starts a coroutine that widens the
 * panel to fit the text length, fades the message in and holds it for three seconds. The coroutine
 * then fades the text, shrinks the panel and hides it. A scene instance, found on first use, lets
 * other scripts post notices.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SystemMsg : MonoBehaviour
{
    [SerializeField]
    GameObject canvas_notic;
    [SerializeField]
    RectTransform img_notic;
    [SerializeField]
    Text txt_notic;



    public static SystemMsg _instance;

    IEnumerator cor_notic;

    public static SystemMsg GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<SystemMsg>();
        }
        return _instance;
    }

    //알림창 처리
    public void Notic_pop(string msg)
    {
        canvas_notic.SetActive(true);
        // The target width is 100 units per character, so a 20-character message grows the panel
        // to 2000 by 260.
        int textlen = msg.Length;

        txt_notic.text = "";
        // An earlier notice's animation and tweens stop, so they cannot shrink or hide this one.
        if (cor_notic != null) { StopCoroutine(cor_notic); }
        img_notic.DOKill();
        txt_notic.DOKill();
        // The text starts transparent and the panel at zero width, so every notice animates from
        // the same starting point.
        txt_notic.DOFade(0f, 0);
        img_notic.sizeDelta = new Vector2(0f, 260f);
        cor_notic = NoticAni(textlen, msg);
        StartCoroutine(cor_notic);
    }


    IEnumerator NoticAni(int endvalue, string msg)
    {
        yield return new WaitForSeconds(0.2f);
        img_notic.DOSizeDelta(new Vector2(endvalue * 100, 260f), 0.5f);
        yield return new WaitForSeconds(0.5f);
        txt_notic.text = msg;
        txt_notic.DOFade(1f, 0.5f);
        yield return new WaitForSeconds(3f);
        txt_notic.DOFade(0f, 0.2f);
        // The shrink starts after 0.1 seconds, while the 0.2 second fade is still running.
        yield return new WaitForSeconds(0.1f);
        img_notic.DOSizeDelta(new Vector2(0f, 260f), 1f);
        yield return new WaitForSeconds(1f);
        canvas_notic.SetActive(false);
    }

    /// <summary>
    /// Pressing Tab posts a fixed test notice.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            Notic_pop("안전마개로 콘센트를 막고, 전원을 끄세요");
        }
    }
}
