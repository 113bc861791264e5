/*
 * Gives a menu button a card-flip hover effect and a press pulse using DOTween. Pointer enter
 * flips the front image over to the back image. Pointer exit cancels the flip and restores the
 * front. BtnEFT pulses a button's scale and color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MenuPointer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    bool _isEnter = false;

    [SerializeField] GameObject img;
    [SerializeField] GameObject img_back;
    IEnumerator cor_flip;
    IEnumerator cor_btnSize;
    GameObject btn;




    public void OnPointerEnter(PointerEventData eventData)
    {
        cor_flip = FlipEffect(img);
        StartCoroutine(cor_flip);
    }



    public void OnPointerExit(PointerEventData eventData)
    {
        StopCoroutine(cor_flip);
        img.transform.DOKill();
        img.transform.localScale = new Vector3(1, 1, 1);
        img_back.SetActive(false);

    }

    /// <summary>
    /// Squeezes the item to zero width in 0.25 s, then shows img_back growing from zero width while
    /// the item regrows, both over 0.25 s.
    /// </summary>
    IEnumerator FlipEffect(GameObject item)
    {
        item.transform.DOScale(new Vector3(0, 1, 1), 0.25f);
        yield return new WaitForSeconds(0.25f);
        img_back.SetActive(true);
        img_back.transform.localScale = new Vector3(0, 1, 1);
        img_back.transform.DOScale(new Vector3(1, 1, 1), 0.25f);
        item.transform.DOScale(new Vector3(1, 1, 1), 0.25f);
    }

    /// <summary>
    /// Pulses whatever object the EventSystem has selected, then disables this component. The pulse
    /// still finishes, because disabling a MonoBehaviour does not stop its coroutines.
    /// </summary>
    public void BtnEFT()
    {
        btn = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        Debug.Log(btn.name);
        if (cor_btnSize != null) StopCoroutine(cor_btnSize);
        cor_btnSize = SizeEffect(btn);
        StartCoroutine(cor_btnSize);
        this.enabled = false;
    }
    public void BtnEFT(GameObject item)
    {
        if (cor_btnSize != null) StopCoroutine(cor_btnSize);
        cor_btnSize = SizeEffect(item);
        StartCoroutine(cor_btnSize);
    }

    /// <summary>
    /// Shrinks to 0.95 while tinting, then overshoots to 1.08 while the color returns to white over
    /// 0.5 s. It settles back to 1 from 0.5 s on.
    /// </summary>
    IEnumerator SizeEffect(GameObject item)
    {
        item.transform.DOScale(new Vector3(0.95f, 0.95f, 0.95f), 0.25f);
        item.GetComponent<Image>().DOColor(new Color(162f/255f,164f/255f,0f/255f),0.25f);
        yield return new WaitForSeconds(0.25f);
        item.transform.DOScale(new Vector3(1.08f, 1.08f, 1.08f), 0.25f);
        item.GetComponent<Image>().DOColor(new Color(1, 1, 1), 0.5f);
        yield return new WaitForSeconds(0.25f);
        item.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f);

    }


}
