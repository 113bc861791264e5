/*
 * Shows a dialogue box with a line of text and a speaker portrait, taken either from strings
 * passed in or from one entry of the serialized Jsondata array. For an array entry it also loads
 * that entry's narration clip from Resources and plays it. The portrait is picked by matching the
 * speaker name against a fixed list of names.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueSystem : MonoBehaviour
{
    private float fadeTime = 1f;
    [SerializeField] private JsonManager JM;

    [SerializeField] private Jsondata[] data;

    [Header("UI")]
    [SerializeField] private GameObject Box_dialogue;
    [SerializeField] private Text txt_dialogue;
    [SerializeField] private Image img_prt;

    [Header("INFO")]
    [SerializeField] private Sprite[] img_characters;
    [SerializeField] AudioSource audioNarr;

    private int CurrentIndex;

    void Start()
    {
    }
    public void CallNarr(string charaterName, string txt)
    {
        Box_dialogue.SetActive(true);
        txt_dialogue.text = txt;
        charaterSetting(charaterName);
    }
    public void CallNarr(int index)
    {
        Box_dialogue.SetActive(true);

        // index must be a valid position in data; this method does no bounds check.
        txt_dialogue.text = data[index].text;
        string characterName = data[index].charName;
        charaterSetting(characterName);

        SoundNarrPlay(data[index].narr);
        // The wait length is the character count of the narration name, and nothing runs after the
        // wait ends.
        StartCoroutine(NarrationDelay(data[index].narr.Length));
        
    }

    void charaterSetting(string ch)
    {
        // Names must match exactly, including spacing. Any unmatched name falls through to the
        // second sprite, so img_characters needs at least eight entries.
        if (ch == "민지")
            img_prt.sprite = img_characters[0];
        else if (ch == "자두")
            img_prt.sprite = img_characters[1];
        else if (ch == "선생님")
            img_prt.sprite = img_characters[2];
        else if (ch == "돌돌이")
            img_prt.sprite = img_characters[3];
        else if (ch == "윤석이")
            img_prt.sprite = img_characters[4];
        else if (ch == "나쁜친구1")
            img_prt.sprite = img_characters[5];
        else if (ch == "나쁜친구2")
            img_prt.sprite = img_characters[6];
        else if (ch == "아빠친구")
            img_prt.sprite = img_characters[7];
        else
            img_prt.sprite = img_characters[1];
    }
    public void SoundNarrPlay(string nar)
    {
        // The clip is looked up by name under "51/narr/" in a Resources folder, replacing whatever
        // clip the source held before.
        audioNarr.clip = Resources.Load<AudioClip>("51/narr/" + nar);
        audioNarr.Play();
    }

    IEnumerator NarrationDelay(float time)
    {
        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// Waits time seconds, then resets the panel to full opacity and a fixed local position. It
    /// then slides the panel to anchored (0,0) with InOutQuint easing while fading it out, both
    /// over fadeTime.
    /// </summary>
    IEnumerator PannnelFadeOut(CanvasGroup canvasgroup, RectTransform rect, float time)
    {
        yield return new WaitForSeconds(time);

        canvasgroup.alpha = 1;
        rect.transform.localPosition = new Vector3(0f, 1f, 1.52f);

        rect.DOAnchorPos(new Vector2(0f, 0f), fadeTime).SetEase(Ease.InOutQuint);
        canvasgroup.DOFade(0, fadeTime);
    }


}
