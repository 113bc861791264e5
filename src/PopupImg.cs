/*
 * Shows one popup image chosen by index and runs the callback when it closes. An image with
 * children shows each child for 3 s in turn, so three children take 9 s. An image without children
 * stays for 5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupImg : MonoBehaviour
{
    [SerializeField] GameObject[] PopUpImgs;

    /// <summary>
    /// special1 must parse as an index into PopUpImgs; for example, "2" selects the third image.
    /// This object is activated first so its coroutines can start.
    /// </summary>
    public void Popup_img(string special1, System.Action callback) {
        this.gameObject.SetActive(true);
        PopUpImgs[int.Parse(special1)].SetActive(true);

        int childNum = PopUpImgs[int.Parse(special1)].transform.childCount;
        if (childNum > 0)
        {
            StartCoroutine(imagesTurn(int.Parse(special1), childNum, callback));
        }else
        {
            StartCoroutine(PopDelay(special1, callback));
        }
    }

    IEnumerator PopDelay(string special1, System.Action callback)
    {
        yield return new WaitForSeconds(5f);
        PopUpImgs[int.Parse(special1)].SetActive(false);
        this.gameObject.SetActive(false);

        if (callback != null) callback();
    }
    /// <summary>
    /// Like PopDelay, this path hides the popup and this object before calling the callback.
    /// </summary>
    IEnumerator imagesTurn(int special1, int childNum ,System.Action callback)
    {
        for (int i = 0; i < childNum; i++) {
            PopUpImgs[special1].transform.GetChild(i).gameObject.SetActive(true);
            yield return new WaitForSeconds(3f);
            PopUpImgs[special1].transform.GetChild(i).gameObject.SetActive(false);
        }
        PopUpImgs[special1].SetActive(false);
        this.gameObject.SetActive(false);

        if (callback != null) callback();
    }
}
