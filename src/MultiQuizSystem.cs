/*
 * Runs a multiple-choice quiz that can have several correct answers. MultiQuiz fills the question
 * and options from '|'-separated strings, resets the O and X marks and blocks input for the
 * narration length. Btn_An checks each press and places an O mark on a correct button or an X mark
 * on a wrong one. When every correct answer is found, it runs the stored callback and closes the
 * canvas 1 s later.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds one question, its options, a correct index and a type as fields Unity can serialize.
/// </summary>
[System.Serializable]
public class quiz
{
    public string question;
    public string[] answers;
    public int correctIndex;
    public int type;
}

public class MultiQuizSystem : MonoBehaviour
{
    //---------데이터 ---------
    string[] question;
    string[] answersArr;


    [SerializeField] GameObject Canvas_multiQuiz;
    [SerializeField] Text txt_question;
    [SerializeField] Text[] txt_answers;
    [SerializeField] RectTransform[] btnRect;
    [SerializeField] UnityEngine.UI.Button[] ButtonComponent;
    [SerializeField] GridLayoutGroup btn_grid;

    int[] answer_num;  //퀴즈 답 숫자는 1번부터 시작
    int answerCount;   //답 개수 숫자는 0번부터 시작

    
    [SerializeField] Image[] img_O;
    [SerializeField] Image img_X;
    [SerializeField] Image img_Blocking;

    IEnumerator cor_Delay;
    IEnumerator cor_Delay2;

    [SerializeField] AudioSource[] audio_answer; //0,1번 : 정답 2,3번 오답 
    
    System.Action callback_f;

    void Start()
    {

    }




    //-----------------UI 설정---------------
    public void MultiQuiz(string text, string special1, string special2, float narrLen, System.Action callback)
    {
        Canvas_multiQuiz.SetActive(true);
        txt_question.text = text;
        QuestionCount(special1);
        AnswerCount(special2);

        img_Blocking.gameObject.SetActive(true); //지연 후 퀴즈 응답 활성화

        for (int i = 0; i < ButtonComponent.Length; i++) {
            ButtonComponent[i].enabled = true;
        }
        for (int i = 0; i < img_O.Length; i++)
        {
            img_O[i].gameObject.SetActive(false);
        }
        img_X.gameObject.SetActive(false);
        // A close still pending from the previous quiz would hide this one.
        if (cor_Delay2 != null) { StopCoroutine(cor_Delay2); }



        callback_f = callback;

        // The blocking image stays up for narrLen seconds, then ObjDelay hides it.
        cor_Delay = ObjDelay(img_Blocking.gameObject, false, narrLen);
        Debug.Log("narrLen: " + narrLen);

        StartCoroutine(cor_Delay);

        
    }

   





    //문제 개수별 카운팅
    void QuestionCount(string special1) { 
        // Each '|' piece labels one option button in order. Exactly four pieces, as in "A|B|C|D",
        // hide the fifth and sixth buttons and set the grid constraint count to 2; any other count
        // shows them and sets it to 3.
        question = special1.Split('|');
        
        for (int i=0;i<question.Length;i++) { 
            txt_answers[i].text = question[i];
        }

        if (question.Length == 4)
        {
            btnRect[4].gameObject.SetActive(false);
            btnRect[5].gameObject.SetActive(false);
            btn_grid.constraintCount = 2;
        }
        else { 
            btnRect[4].gameObject.SetActive(true);
            btnRect[5].gameObject.SetActive(true);
            btn_grid.constraintCount = 3;
        }
        
    }

    //정답 개수별 카운팅
    void AnswerCount(string special2) { 
        // special2 lists the correct option numbers; for example, "2|5" gives answer_num {2, 5}
        // and answerCount 2. Each piece must parse as an integer.
        answersArr= special2.Split('|');
        answerCount = answersArr.Length;
        answer_num = new int[answerCount];

        for (int i = 0; i < answersArr.Length; i++) {
            answer_num[i] = int.Parse(answersArr[i]);
        }
        Debug.Log("정답 개수: " + answerCount);
    }







    //-----------------UI 설정---------------
    public void Btn_An(int answer) //answer 숫자는 1번부터 시작
    {
        // A press counts as correct when any listed answer text starts with the pressed number.
        // The button is then disabled so it cannot count twice, and the falling answerCount picks
        // the O mark. With "2|5", pressing 5 puts img_O[1] on button 5, and pressing 2 then puts
        // img_O[0] on button 2 and ends the quiz.
        if (Array.Exists(answersArr, element => element.StartsWith(answer.ToString())))
        { //정답일 때
            ButtonComponent[answer-1].enabled = false;

            answerCount--;
            img_O[answerCount].gameObject.SetActive(true);
            img_O[answerCount].rectTransform.SetParent(btnRect[answer - 1]);
            img_O[answerCount].rectTransform.anchoredPosition = new Vector2(0, 0);
            audio_answer[0].Play();
            audio_answer[1].Play();
            Debug.Log("남은 정답 수: " + answerCount);

            if (answerCount == 0)
            {
                img_Blocking.gameObject.SetActive(true); //지연 후 퀴즈 응답 활성화
                if (cor_Delay2 != null) { StopCoroutine(cor_Delay2); }
                cor_Delay2 = ObjDelay(Canvas_multiQuiz, false, 1f);
                // The close starts first, so a quiz the callback opens can stop it. The callback
                // runs before the canvas closes 1 s later.
                StartCoroutine(cor_Delay2);
                if (callback_f != null)
                {
                    callback_f();
                }
            }
        }
        else
        { //오답일 때
            // The single X mark moves onto the pressed button and hides 1 s later; restarting
            // cor_Delay2 keeps an earlier hide from cutting this one short.
            img_X.gameObject.SetActive(true);
            img_X.rectTransform.SetParent(btnRect[answer-1]);
            img_X.rectTransform.anchoredPosition = new Vector2(0, 0);


            if (cor_Delay2 != null) { StopCoroutine(cor_Delay2); }
            cor_Delay2 = ObjDelay(img_X.gameObject, false, 1f);
            StartCoroutine(cor_Delay2);
            audio_answer[2].Play();
            audio_answer[3].Play();
        }

    }



    /// <summary>
    /// Sets obj's active state after len seconds; it lifts the blocking image, hides the X mark and
    /// closes the quiz canvas.
    /// </summary>
    IEnumerator ObjDelay(GameObject obj, bool isActive, float len)
    {
        yield return new WaitForSeconds(len);
        obj.SetActive(isActive);
    }

}
