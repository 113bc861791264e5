/*
 * Runs a repeated button-choice interaction: buttons are bound to PlayAni, then DoInteraction
 * shows them, waits for a click that plays an animator clip, hides them, and counts rounds until
 * nRepeat times the button count. A clicked IRButton disables itself, and all buttons are
 * re-enabled only at the start of each full cycle, so every button is pressed once per cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Obi;

public class IRBControl : MonoBehaviour
{
    [SerializeField] IRButton[] arrButtons;
    [SerializeField] GameObject parent;
    public int nRepeat;
    public Animator anim;
    int nCurCount;
    string sCurAniClip = string.Empty;

    // 파라미터에 text를 구분문자( | ) 기준으로 파싱하여 버튼에 text 입력 ( 버튼 개수만큼 )
    // 애니메이션 실행
    public void Setting(string text, System.Action callback)
    {
        // Pieces of text go to buttons in array order, while each button keeps its own aniClip.
        string[] arrText = text.Split('|');
        int i = 0;
        foreach (IRButton btn in arrButtons)
        {
            btn.SetData(arrText[i++], btn.aniClip, PlayAni);
        }
        StartCoroutine(DoInteraction(callback));
    }
    public void Setting(System.Action callback)
    {
        parent.SetActive(true);
        foreach (IRButton btn in arrButtons)
        {
            btn.SetData(PlayAni);
        }
        StartCoroutine(DoInteraction(callback));
    }

    bool bAniPlay = false;
    IEnumerator DoInteraction(System.Action callback)
    {                
        do
        {
            bAniPlay = false;
            // E.g. 3 buttons and nRepeat 2 give 6 rounds, with buttons re-enabled at counts 0 and
            // 3.
            if (nCurCount % arrButtons.Length == 0)
            {
                // 버튼 활성화
                foreach (IRButton btn in arrButtons)
                {
                    btn.SetEnable(true);
                }
            }            
            Show();
            // bAniPlay becomes true when a button click reaches PlayAni.
            yield return new WaitUntil(() => bAniPlay);
            yield return new WaitForSeconds(.5f);
            Hide();
            nCurCount = nCurCount + 1;
            yield return new WaitForSeconds(1);            
        } while (nCurCount != (nRepeat * arrButtons.Length));

        parent?.SetActive(false);
        callback?.Invoke();
    }

    public void Show()
    {
        SetActive(true);
    }
    public void Hide()
    {
        SetActive(false);
    }

    private void SetActive(bool state)
    {
        foreach (IRButton btn in arrButtons)
        {
            btn.SetActive(state);
        }
    }

    // 애니 실행
    public void PlayAni(string aniclip)
    {
        bAniPlay = true;
        anim.Play(aniclip);
    }

    public void CheckFinish()
    {
        int value = nCurCount;
        int max = nRepeat * arrButtons.Length;
    }

}
