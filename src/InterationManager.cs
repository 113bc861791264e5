/*
 * Drives the quiz and dialogue UI: a multiple-choice panel, an OX panel and a dialogue box. Each
 * entry point hides the other two before showing its own. Event_Quiz and Event_OX fill a panel,
 * tween it in with DOTween, parse the correct answer, store the callback, and block input through
 * img_Blocking for the narration length. Btn_Quiz and Btn_OX check the chosen answer, show an O or
 * X mark, play result and effect sounds, and invoke the stored callback on a correct answer. The
 * single cur_interation slot means a new quiz or a new OX mark stops the previous tracked
 * coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InterationManager : MonoBehaviour
{
    private float fadeTime = 1f;
    [Header("Quiz Multiple")]

    [SerializeField] private CanvasGroup Quiz_multiple_choice;
    [SerializeField] private RectTransform rect_Quiz;
    [SerializeField] private Text txt_question;
    [SerializeField] private Text[] txt_answers;
    /// <summary>
    /// Filled by splitting special1 on '|'; for example, "A|B|C" gives three answers.
    /// </summary>
    private string[] answers;

    [SerializeField] private RectTransform[] btnRect;
    [SerializeField] private RectTransform img_O, img_X;

    [Header("Quiz OX")]
    [SerializeField] private CanvasGroup Quiz_ox;
    [SerializeField] private RectTransform rect_OX;
    [SerializeField] private Text txt_question_ox;
    [SerializeField] private GameObject img_O2, img_X2;

    [Header("Quiz Common")]
    [SerializeField] private GameObject img_Blocking;

    /// <summary>
    /// Holds the correct choice as a 1-based number. Btn_Quiz maps select 1 to btnRect[0].
    /// </summary>
    private int correct;

    [Header("Dialogue")]
    [SerializeField] private CanvasGroup Box_dialogue;
    [SerializeField] private RectTransform rect_dialogue;
    [SerializeField] private Text txt_dialogue;
    [SerializeField] private Image img_prt;

    [SerializeField] private Sprite[] img_characters;

    [Header("Sound")]
    [SerializeField] AudioSource audioEFT;
    [SerializeField] AudioSource audioResult;

    [SerializeField] private AudioClip[] effectClip, resultClip;

    private System.Action callback_f;
    /// <summary>
    /// Holds either DelayQuiz or ItemInOut. Stopping one part-way leaves img_Blocking in whatever
    /// state it had reached.
    /// </summary>
    private IEnumerator cur_interation;

    /// <summary>
    /// Set on every Event_OX call, so an earlier "end" flag does not carry over to the next quiz.
    /// </summary>
    private bool _isOX;
    private void Start()
    {
        _isOX = false;
    }

    public void Event_Quiz(string text, string special1, string special2, float narrLen, System.Action callback)
    {
        if (Box_dialogue.gameObject.activeSelf)
            Box_dialogue.gameObject.SetActive(false);
        if (Quiz_ox.gameObject.activeSelf)
            Quiz_ox.gameObject.SetActive(false);

        Quiz_multiple_choice.gameObject.SetActive(true);
        img_O.gameObject.SetActive(false);

        // The panel starts transparent at (0,-550) and bounces up to (0,150) over fadeTime.
        PanelFideIn(Quiz_multiple_choice, rect_Quiz, new Vector2(0, -550), new Vector2(0, 150));

        if (cur_interation != null)
        {
            StopCoroutine(cur_interation);
        }

        cur_interation = DelayQuiz(narrLen);
        StartCoroutine(cur_interation);

        txt_question.text = text;
        // There must be no more answers than txt_answers entries. With fewer, the unused labels
        // keep their old text.
        answers = special1.Split('|');
        for (int i = 0; i < answers.Length; i++)
        {
            txt_answers[i].text = answers[i];
        }

        // The third button is hidden for two-answer quizzes and shown again for the others.
        btnRect[2].gameObject.SetActive(answers.Length != 2);

        // special2 must be integer text such as "2"; int.Parse throws otherwise.
        correct = int.Parse(special2);

        if (callback != null)
        {
            callback_f = callback;
        }
        else
        {
            callback_f = null;
        }
    }
    public void Btn_Quiz(int select)
    {
        if (select == correct)
        {
            // The blocker stays on after a correct answer. The panel then deactivates about 2
            // seconds later through PannnelFadeOut.
            img_Blocking.SetActive(true);
            img_O.parent = btnRect[select - 1];
            img_O.gameObject.SetActive(true);
            img_X.gameObject.SetActive(false);
            img_O.anchoredPosition = new Vector2(0, 0);

            // The fade starts after 1 second, while the callback below runs immediately, before
            // the panel leaves.
            StartCoroutine(PannnelFadeOut(Quiz_multiple_choice, rect_Quiz, 1, new Vector2(0, -550)));
            SoundResultPlay(0);
            SoundEffectPlay(1);
            if (callback_f != null)
                callback_f();
            else
                return;

        }
        else
        {
            // On a wrong answer, the X moves under the chosen button and the panel stays open for
            // another try; no callback runs.
            img_X.parent = btnRect[select - 1];
            img_X.gameObject.SetActive(true);
            img_X.anchoredPosition = new Vector2(0, 0);
            SoundResultPlay(1);
            SoundEffectPlay(2);
            return;
        }
    }
    /// <summary>
    /// special1 is optional. Only the value "end" makes a correct answer close the panel.
    /// </summary>
    public void Event_OX(string text, string special2, float narrLen, System.Action callback, string special1="")
    {
        if (Box_dialogue.gameObject.activeSelf)
            Box_dialogue.gameObject.SetActive(false);
        if (Quiz_multiple_choice.gameObject.activeSelf)
            Quiz_multiple_choice.gameObject.SetActive(false);

        // Input is blocked right away, and DelayQuiz then keeps it blocked for narrLen seconds.
        img_Blocking.SetActive(true);
        Quiz_ox.gameObject.SetActive(true);
        img_O2.SetActive(false);

        PanelFideIn(Quiz_ox, rect_OX, new Vector2(0, -550), new Vector2(0, 0));

        if (cur_interation != null)
        {
            StopCoroutine(cur_interation);
        }

        cur_interation = DelayQuiz(narrLen);
        StartCoroutine(cur_interation);

        txt_question_ox.text = text;
        correct = int.Parse(special2);

        if (callback != null)
        {
            callback_f = callback;
        }
        else
        {
            callback_f = null;
        }

        // Only an OX quiz marked "end" fades out on a correct answer.
        _isOX = special1 == "end";

        // Random.Range with ints excludes the upper bound, so ran is 1, 2 or 3, giving
        // A_Common_Talk_Tea_01 to _03.
        int ran = Random.Range(1, 4);
        string anim = "A_Common_Talk_Tea_0" + ran;
        CharacterManager.GetInstance().PlayAniAtFrame(anim, "-1", null, true);
    }
    /// <summary>
    /// sel is compared with the number parsed from special2, just as in Btn_Quiz.
    /// </summary>
    public void Btn_OX(int sel)
    {
         if (sel == correct)
        {
            img_Blocking.SetActive(true);
            if (_isOX)
            {
                Debug.Log("Btn_OX end");
                StartCoroutine(PannnelFadeOut(Quiz_ox, rect_OX, 1, new Vector2(0, -550)));
            }
            img_O2.SetActive(true);
            img_X2.SetActive(false);
            if (cur_interation != null)
            {
                StopCoroutine(cur_interation);
            }
            // Replaces any running DelayQuiz with the mark animation. ItemInOut lifts the blocker
            // after 1.5 seconds, so the next question can be answered.
            cur_interation = ItemInOut(img_O2);
            StartCoroutine(cur_interation);

            SoundResultPlay(0);
            SoundEffectPlay(1);
            CharacterManager.GetInstance().PlayAniAtFrame("A_Common_Correct_Tea_01", "-1", null, true);
            // The callback runs immediately, while the mark is still animating.
            if (callback_f != null)
                callback_f();
            else
                return;

        }
        else
        {
            img_O2.SetActive(false);
            img_X2.SetActive(true);
            if (cur_interation != null)
            {
                StopCoroutine(cur_interation);
            }
            cur_interation = ItemInOut(img_X2);
            StartCoroutine(cur_interation);

            SoundResultPlay(1);
            SoundEffectPlay(2);
            CharacterManager.GetInstance().PlayAniAtFrame("A_Common_Wrong_Tea_01", "-1", null, true);
        }
    }
    /// <summary>
    /// The panel starts fading at 1 second and is deactivated at 2 seconds. The callback fires at
    /// 1.1 seconds, while the fade is still running.
    /// </summary>
    public void End_OX(System.Action callback)
    {
        StartCoroutine(PannnelFadeOut(Quiz_ox, rect_OX, 1, new Vector2(0, -550)));
        StartCoroutine(delayCallback(1.1f, callback));
    }

    /// <summary>
    /// Blocks answers until the narration has had narrLen seconds to play.
    /// </summary>
    IEnumerator DelayQuiz(float narrLen)
    {
        img_Blocking.SetActive(true);
        yield return new WaitForSeconds(narrLen);
        img_Blocking.SetActive(false);
    }
    /// <summary>
    /// Clears the box and types txt in over 0.5 seconds. The callback runs immediately, not after
    /// the typing ends.
    /// </summary>
    public void EventNarr(string charaterName, string txt, System.Action callback)
    {
        if (Quiz_multiple_choice.gameObject.activeSelf)
            Quiz_multiple_choice.gameObject.SetActive(false);
        if (Quiz_ox.gameObject.activeSelf)
            Quiz_ox.gameObject.SetActive(false);
        if (!Box_dialogue.gameObject.activeSelf)
            Box_dialogue.gameObject.SetActive(true);

        txt_dialogue.text = "";
        txt_dialogue.DOText(txt, 0.5f).SetEase(Ease.Linear);
        charaterSetting(charaterName);

        if (callback != null)
        {
            callback();
        }
        else
        {
            callback = null;
        }
    }
    public void EventNarrIn()
    {
        if (Quiz_multiple_choice.gameObject.activeSelf)
            Quiz_multiple_choice.gameObject.SetActive(false);
        if (Quiz_ox.gameObject.activeSelf)
            Quiz_ox.gameObject.SetActive(false);
        Box_dialogue.gameObject.SetActive(true);

        // The box slides from (0,-200) to (0,0) in 0.25 seconds, while the alpha fades in over the
        // longer fadeTime.
        NarrFideIn(Box_dialogue, rect_dialogue, new Vector2(0, -200), new Vector2(0, 0));
    }
    public void EventNarrOut()
    {
        // A time of 0 starts the fade with no wait.
        StartCoroutine(NarrFadeOut(Box_dialogue, rect_dialogue, 0, new Vector2(0, -200)));
    }
    /// <summary>
    /// This list uses its own sprite order: 아빠친구 is 5 and the two 나쁜친구 entries are 6 and 7. An
    /// unmatched name keeps the previous portrait, and a null name throws at the first Equals call.
    /// </summary>
    void charaterSetting(string ch)
    {
        if (ch == "민지")
            img_prt.sprite = img_characters[0];
        else if (ch == "자두")
            img_prt.sprite = img_characters[1];
        else if (ch == "선생님")
            img_prt.sprite = img_characters[2];
        else if (ch == "돌돌이" || ch == "돌돌")
            img_prt.sprite = img_characters[3];
        else if (ch == "윤석")
            img_prt.sprite = img_characters[4];
        else if (ch.Equals("아빠친구"))
            img_prt.sprite = img_characters[5];
        else if (ch.Equals("나쁜친구1"))
            img_prt.sprite = img_characters[6];
        else if (ch.Equals("나쁜친구2"))
            img_prt.sprite = img_characters[7];
    }
    /// <summary>
    /// Alpha and position are reset first, so every fade-in starts from the same state even if a
    /// previous tween left the panel elsewhere.
    /// </summary>
    void PanelFideIn(CanvasGroup canvasgroup, RectTransform rect, Vector2 rectinit, Vector2 endvalue)
    {
        canvasgroup.alpha = 0;
        rect.transform.localPosition = rectinit;

        rect.DOAnchorPos(endvalue, fadeTime).SetEase(Ease.OutElastic);
        canvasgroup.DOFade(1, fadeTime);
    }
    /// <summary>
    /// The same WaitForSeconds is used for both waits. With time 1, the fade starts at 1 second and
    /// the panel deactivates at 2 seconds, matching fadeTime only because both are 1.
    /// </summary>
    IEnumerator PannnelFadeOut(CanvasGroup canvasgroup, RectTransform rect, float time, Vector2 endvalue)
    {
        WaitForSeconds wfs = new WaitForSeconds(time);
        yield return wfs;
        canvasgroup.alpha = 1;
        rect.DOAnchorPos(endvalue, fadeTime).SetEase(Ease.InOutQuint);
        canvasgroup.DOFade(0, fadeTime);
        yield return wfs;
        canvasgroup.gameObject.SetActive(false);

    }
    /// <summary>
    /// Also clears the dialogue text, so the old line does not show while the box slides in.
    /// </summary>
    void NarrFideIn(CanvasGroup canvasgroup, RectTransform rect, Vector2 rectinit, Vector2 endvalue)
    {
        canvasgroup.gameObject.SetActive(true);
        canvasgroup.alpha = 0;
        canvasgroup.DOFade(1, fadeTime);
        txt_dialogue.text = "";
        rect.transform.localPosition = rectinit;

        rect.DOAnchorPos(endvalue, 0.25f).SetEase(Ease.InQuad);
    }
    /// <summary>
    /// Does nothing if the box is already inactive, so a repeated EventNarrOut is harmless.
    /// </summary>
    IEnumerator NarrFadeOut(CanvasGroup canvasgroup, RectTransform rect, float time, Vector2 endvalue)
    {
        if (canvasgroup.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(time);
            canvasgroup.alpha = 1;
            canvasgroup.DOFade(0, 0.5f);
            rect.DOAnchorPos(endvalue, 1f).SetEase(Ease.InQuad);
            // The 1 second wait matches the 1 second slide, so the box is deactivated after it has
            // moved out.
            yield return new WaitForSeconds(1f);
            canvasgroup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The mark grows from 0 to 2 over fadeTime with a bounce and holds until 1.25 seconds. It then
    /// starts shrinking, and the blocker is lifted at 1.5 seconds, while the shrink runs until
    /// about 2.25 seconds.
    /// </summary>
    IEnumerator ItemInOut(GameObject item)
    {
        img_Blocking.SetActive(true);
        item.transform.localScale = Vector3.zero;
        item.transform.DOScale(2, fadeTime).SetEase(Ease.OutBounce);
        yield return new WaitForSeconds(1.25f);
        item.transform.DOScale(0, fadeTime).SetEase(Ease.InQuad);
        yield return new WaitForSeconds(0.25f);
        img_Blocking.SetActive(false);
    }
    /// <summary>
    /// Unlike the quiz callbacks, this one is not null-checked.
    /// </summary>
    IEnumerator delayCallback(float DelayTime, System.Action callback)
    {
        yield return new WaitForSeconds(DelayTime);

        callback();
    }
    /// <summary>
    /// Index 1 is played for correct answers and 2 for wrong ones.
    /// </summary>
    public void SoundEffectPlay(int clipNum)
    {
        audioEFT.clip = effectClip[clipNum];
        audioEFT.Play();
    }
    /// <summary>
    /// Index 0 is the correct-answer result and 1 the wrong-answer result.
    /// </summary>
    public void SoundResultPlay(int r)
    {
        audioResult.clip = resultClip[r];
        audioResult.Play();
    }

}
