/*
 * Runs steps of a teacher-and-quiz scene chosen by the special2 string, keeping the caller's
 * callback in a field so it can be invoked when the step is done.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Interation03 : MonoBehaviour
{
    private System.Action callbackFunction;
    [SerializeField] private GameObject CH_Teacher;
    [SerializeField] private GameObject CH_JaDoo;
    /// <summary>
    /// 생긴 순서
    /// 1. 선생님 출현
    /// 2. quiz 출현
    /// 3. 퀴즈 실행 
    /// 4. 정답인지 확인
    /// </summary>
    public void interaton03(string special2, System.Action callback)
    {
        // Stored before branching so the delayed coroutine can reach it; an unmatched special2
        // stores the callback but never calls it.
        callbackFunction = callback;
        if (special2 == "appear_teacher")
        {
            AppearTeacher();
        }
        else if (special2 == "quiz1")
        {
            CharacterManager.GetInstance().PlayAniAtFrame("A_0301_Story02_JA_06", "-1", null, true);
            CH_JaDoo.transform.DOLocalRotate(new Vector3(0, -45f, 0), 1, RotateMode.Fast);
            
            // Called right away, not after the 1-second rotation; the quiz1 and Correct branches
            // expect a non-null callback, while delayFun checks for null.
            callbackFunction();
        }
        else if (special2 == "Correct")
        {
            CharacterManager.GetInstance().PlayAniAtFrame("A_Common_Correct_JA_01", "45", null, true);
            CH_JaDoo.transform.DOLocalRotate(new Vector3(0, 55f, 0), 1, RotateMode.Fast);
            callbackFunction();
        }
    }


    private void AppearTeacher()
    {
        CH_Teacher.SetActive(true);
        // The callback fires one second after the teacher is shown.
        StartCoroutine(delayFun(1f));
    }

    IEnumerator delayFun(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (callbackFunction != null)
        {
            callbackFunction.Invoke();
        }

    }
}
