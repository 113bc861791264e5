/*
 * Runs the safety-gear mission across several characters. SetMission stores the mission number and
 * callback, prepares the characters for mission 1 or 2 and returns at once. The player then picks
 * a character by name tag and picks gear by ray; each correct answer plays a sound, narration and
 * an animation before the tags are shown again. After every fourth cleared character the stored
 * callback fires and the tags are hidden.
 */
using Oculus.Interaction;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UIElements;

public class SafetyMissionMgr : MonoBehaviour
{
    private static SafetyMissionMgr _instance;
    public SafetyEquipItems[] safetyItems;
    public SafetyEquip[] character;
    int nCurrentNum;

    public int nClearChar;
    /// <summary>
    /// Because of the modulo, clears 4, 8 and 12 each finish a round, so the count can keep rising
    /// across missions.
    /// </summary>
    const int MAX_CLEAR_COUNT = 4;

    public SafetyEquip currentChar;

    private Action _callback;

    public GameObject successFX;


    bool bWaiting;

    //정답 모션
    public string[] correctAni;

    //오답 모션
    public string wrongAni;

    public AudioTrigger[] answerAudio;
    /// <summary>
    /// One cached 1-second wait, reused by corNextScript.
    /// </summary>
    private WaitForSeconds fDelay = new WaitForSeconds(1.0f);

    string strRaycastAnswer = string.Empty;
    public static SafetyMissionMgr GetInstance()
    {
        if (_instance == null)
            _instance = FindObjectOfType<SafetyMissionMgr>();

        return _instance;
    }

    public void SetMission(string missionNum, System.Action callback)
    {
        // Throws if missionNum is not an integer; numbers other than 1 and 2 only store the
        // values.
        nCurrentNum = int.Parse(missionNum);
        _callback = callback;
        switch (nCurrentNum)
        {
            case (1):
                foreach (SafetyEquip equip in character)
                {
                    equip.SetInitEquip();
                }
                break;
            case (2):
                foreach (SafetyEquip equip in character)
                {
                    equip.InitMission();
                }
                break;
            default:
                break;
        }
        
        //바로 리턴 
        _callback(); 
    }

    //이리스로 선택
    public void SetAnswer_Raycast(string answer, System.Action callback)
    {
        // The expected object name for the ray check when the mission number is 0.
        strRaycastAnswer = answer;
        _callback = callback;

        foreach (SafetyEquipItems items in safetyItems)
        {
            items.SetObject(true);
        }
    }

    public void ShowSafetyEquip()
    {
        foreach (SafetyEquipItems item in safetyItems)
        {
            item.SetObject(true);
        }
    }

    //이리스로 장비 선택
    public void CheckAnswer_Raycast(GameObject answerobj)
    {
        // Mission 1 compares the pick against the selected character's missing gear; mission 0
        // compares it against the stored ray answer, and an empty answer always counts as wrong.
        if (nCurrentNum == 1)
        {
            CheckAnswer(answerobj.name);
        }
        else if(nCurrentNum == 0)
        {
            if (strRaycastAnswer.Equals(string.Empty) || !strRaycastAnswer.Equals(answerobj.name))
            {
                answerAudio[0].PlayAudio();
                SoundManager.GetInstance().PlayNarr("uncle_8");
                CharacterManager.GetInstance().PlayAniAtFrame(wrongAni, "-1", null, false);
            }
            else
            {
                foreach (SafetyEquipItems item in safetyItems)
                {
                    item.SetObject(false);
                }
                answerAudio[1].PlayAudio();
                SoundManager.GetInstance().PlayNarr("uncle_1");
                // Only the correct path passes _callback to the animation call; the wrong path
                // passes null.
                CharacterManager.GetInstance().PlayAniAtFrame(correctAni[nCurrentNum], "-1", _callback, false);
            }
        }
    }

    public void CheckAnswer(string name)
    {
        // Nothing happens until a character has been selected through SetNameTag.
        if (currentChar != null)
        {
            if (currentChar.GetMissingEquipName().Equals(name))
            {
                currentChar.OnMissingEquip();

                foreach (SafetyEquipItems item in safetyItems)
                {
                    item.SetObject(false);
                }

                StartCoroutine(CheckNextMission());
            }
            else
            {
                answerAudio[0].PlayAudio();
                SoundManager.GetInstance().PlayNarr("uncle_8");
                CharacterManager.GetInstance().PlayAniAtFrame(wrongAni, "-1", null, false);
            }
        }
    }

    public void CorrectEquip()
    {
        // In mission 2 the character's gear is swapped for the correct set and counted as cleared;
        // in mission 1 this only shows the gear items for picking.
        if (nCurrentNum == 2 && currentChar != null)
        {
            currentChar.OnCorrectEquip();
            StartCoroutine(CheckNextMission());
        }
        else if (nCurrentNum == 1 && currentChar != null)
        {
            ShowSafetyEquip();
        }
        
    }

    private void ChkNextMission()
    {
        nClearChar++;

        currentChar.bMissionClear = true;

        if (nClearChar % MAX_CLEAR_COUNT != 0)
        {
            SetNameTag(null, true);
        }
        else/*캐릭터를 선택하는 단계 완료*/
        {
            _callback?.Invoke();

            SetNameTag(null, false);
        }
    }


    IEnumerator CheckNextMission()
    {
        // Reset first so the WaitUntil below blocks until NextMission's coroutine waits one
        // second, turns narration off and sets the flag.
        bWaiting = false;
        nClearChar++;
        currentChar.bMissionClear = true;
        answerAudio[1].PlayAudio();

        InteractionControl.GetInstance().CallNarrOn();
        // nCurrentNum is also the 1-based level, so mission 2 reads the second entry of each
        // table.
        InteractionControl.GetInstance().CallNarr("아빠친구", currentChar.GetNarrText(nCurrentNum));

        SoundManager.GetInstance().PlayNarr(currentChar.GetNarr(nCurrentNum));

        CharacterManager.GetInstance().PlayAniAtFrame(currentChar.GetAni(nCurrentNum), "-1", NextMission, false);
        yield return new WaitUntil(() => bWaiting);

        // After the third clear, 3 % 4 is 3, so the tags return for the remaining characters; the
        // fourth clear gives 0 and ends the round.
        if (nClearChar % MAX_CLEAR_COUNT != 0)
        {
            SetNameTag(null, true);
        }
        else/*캐릭터를 선택하는 단계 완료*/
        {
            _callback?.Invoke();

            SetNameTag(null,false);
        }
    }

    public void NextMission()
    {
        StartCoroutine(corNextScript());
    }

    IEnumerator corNextScript()
    {
        yield return fDelay;
        InteractionControl.GetInstance().CallNarrOff();
        bWaiting = true;
    }

    //캐릭터 이름표는 미션이 완료된 캐릭터는 뺀다.
    public void SetNameTag(SafetyEquip chr, bool state)
    {
        // Passing null clears the selection; passing a character with false selects it, hides
        // every tag and shows its popup.
        currentChar = chr;
        foreach (SafetyEquip c in character)
        {
            c.SetNameTag(state);
        }

        if (chr != null && !state)
        {
            // The popup index is nCurrentNum minus 1, so mission 1 shows popupMsg[0].
            SafetyPopup.GetInstance().SetPopupText(chr.GetPopupText(nCurrentNum-1), null, true);
            InteractionControl.GetInstance().SetEnable(true);
        }
    }
}
