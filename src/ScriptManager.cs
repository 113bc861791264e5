/*
 * Plays a JSON script step by step. LoadScript reads the TextAsset at "<name>/<name>", loads that
 * name's narration clips into SoundManager and starts LoadScriptor. LoadScriptor hands the step at
 * nCurIdx to the scene, sound, character, quiz or interaction managers, with NextScript or
 * DoubleCheck as the completion callback, and then waits. A callback starts corNextScript, which
 * after one second increments nCurIdx and sets bWaiting, releasing the loop for the next step.
 * After the last step the busy flag and index reset and Menu loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary> Speech type </summary>
enum ScriptType
{
    /// <summary>
    /// Values map the JSON typ number: Scenes is 1, Speech 2, Speech_5 101, and the rest count up
    /// from there, so Quiz is 102, Ani 104, Ani_5 105 (matching its explicit value), Interaction
    /// 108, FadeIn 110 and Timer 114.
    /// </summary>
    Scenes = 1,
    Speech,
    Speech_5 = 101,
    Quiz,
    OXQuiz,
    Ani,
    Ani_5 = 105,
    Effect,
    LookAt,
    Interaction,
    FadeOut,
    FadeIn,
    BatchObject,
    PopupImage, //Pop_UP
    SystemMsg, //상황 별 특정 팝업
    Timer //딜레이
}

public class ScriptManager : MonoBehaviour
{
    /// <summary> delay </summary>
    WaitForSeconds fDelay = new WaitForSeconds(1.0f);

    private Dictionary<int, ScriptInfo> scriptInfo;

    /// <summary>
    /// bLoadScript is true from LoadScript until the last step finishes; bWaiting is the gate
    /// LoadScriptor waits on after each step, and corNextScript opens it.
    /// </summary>
    bool bLoadScript, bWaiting;

    /// <summary>
    /// Starts at 1, so parents[0] is never played. LoadScript does not reset it; the end of a script
    /// sets it back to 1.
    /// </summary>
    int nCurIdx = 1;
    /// <summary>
    /// Narration and animation duplication completion confirmation
    /// </summary>
    int nDoubleChk;

    /// <summary> Data waiting until it is loaded </summary>
    List<UnityEngine.Object> loadObjects = new List<UnityEngine.Object>();

    /// <summary>
    /// Parsed script of the current load; each LoadScript replaces it, and LoadScriptor reads
    /// parents[nCurIdx] from it.
    /// </summary>
    [SerializeField]
    ScriptInfos scriptor;

    /// <summary>
    /// The running LoadScriptor, kept so that a new load can stop it first.
    /// </summary>
    IEnumerator corScript;

    /// <summary>
    /// bFadeIn and bNarrOff record that the narration panel may be hidden, after a FadeIn step or a
    /// step that called CallNarrOff; the next Speech step calls CallNarrOn and clears both.
    /// bRaycast records that the controllers were put in raycast mode; the next step's start
    /// switches them back.
    /// </summary>
    bool bFadeIn, bNarrOff, bRaycast;

    /// <summary> Single instnace variable </summary>
    [SerializeField]
    ScriptManager[] objs;

    /// <summary>
    /// Only acts in the Menu scene. This instance survives scene loads; every other instance found is
    /// destroyed.
    /// </summary>
    void Awake()
    {
        // Collects every ScriptManager present, including this one and any kept from an earlier
        // Menu visit.
        ScriptManager[] sc = FindObjectsOfType<ScriptManager>();

        objs = sc;

        if (SceneManager.GetActiveScene().name == "Menu")
        {
            if (sc.Length == 1)
            {
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // Keeps this instance and destroys every other, so on returning to Menu the newly
                // loaded instance replaces the one carried over.
                for (int i = 0; i < sc.Length; i++)
                {
                    if (sc[i] != this) Destroy(sc[i].gameObject);
                }

                DontDestroyOnLoad(gameObject);
            }
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // Keyboard shortcut for script 51 from step 5. LoadScript ignores it while a script is
            // loaded, and the running script keeps its step.
            if (!bLoadScript) nCurIdx = 5;
            LoadScript("51");
        }
    }

    /// <summary>
    /// Unloads the TextAssets kept from earlier loads and empties the list; with nothing loaded it
    /// returns at once.
    /// </summary>
    void Init()
    {
        if (loadObjects.Count == 0) return;

        foreach(UnityEngine.Object o in loadObjects)
        {
            Resources.UnloadAsset(o);
        }

        loadObjects.Clear();
    }

    public void LoadScript(string script)
    {
        // The fade-out is requested before the busy check, so even an ignored call fades the
        // screen.
        ScenesManager.GetInstance().FadeOut();
        // bLoadScript is cleared when a script ends, so calls made while one runs are ignored.
        if (bLoadScript) return;

        bLoadScript = true;

        if (corScript != null)
        {
            // Stops a leftover coroutine from an earlier load before a new one replaces it.
            StopCoroutine(corScript);
        }

        Init();

        // The Resources path repeats the name: "51" loads "51/51". If the asset is absent, the
        // method returns without parsing or starting anything.
        UnityEngine.Object origin = Resources.Load(script + "/" + script);

        if (origin == null) return;

        loadObjects.Add(origin);

        // JsonUtility needs the text to be an object whose "parents" array holds ScriptInfo
        // entries.
        scriptor = JsonUtility.FromJson<ScriptInfos>((origin as TextAsset).text);

        if (scriptor == null) return;

        // Narration clips come from "<name>/narr", keyed by clip name; each step's narr field must
        // be one of those keys or PlayNarr throws.
        SoundManager.GetInstance().LoadNarr(script);

        // nCurIdx is not reset here, so play starts from whatever index it holds: 1 after a
        // finished script, or 5 through the Tab key.
        corScript = LoadScriptor();

        StartCoroutine(corScript);
    }

    IEnumerator LoadScriptor()
    {
        // A script with no steps ends the coroutine at once, without loading Menu.
        if (scriptor.parents.Length == 0) yield break;

        // Each pass hands off one step and then waits. The loop moves on only when a callback
        // reaches corNextScript, through NextScript, a second DoubleCheck call, or a handler that
        // calls one of them later. Without such a call the loop stays on that step.
        while(nCurIdx < scriptor.parents.Length)
        {
            // Cleared before the step is handed off, so only a callback from this step can release
            // the wait below.
            bWaiting = false;
            // Reset each step so DoubleCheck counts only this step's narration and animation.
            nDoubleChk = 0;

            if(bRaycast)
            {
                bRaycast = false;
                // Reverts the raycast mode that a previous quiz, OX or IRBControl step turned on.
                ControllerManager.GetInstance()?.SetGrabOrPoke();
            }

            // Interaction input is off at the start of every step; quiz, OX and confirm-popup
            // steps turn it back on.
            InteractionControl.GetInstance()?.SetEnable(false);

            Debug.LogError($"nCurIdx : {nCurIdx}");

            switch ((ScriptType)scriptor.parents[nCurIdx].typ)
            {
                // Scenes
                // special1 : SceneName
                // special2 : None
                case ScriptType.Scenes:
                    // ScenesManager runs NextScript after the new scene loads and the fade-in wait
                    // passes.
                    ScenesManager.GetInstance().LoadScene(scriptor.parents[nCurIdx].special1, NextScript);
                    break;
                case ScriptType.Speech:
                    // bFadeIn => Script_MG06 에서 사용됨, 모든 Script_MG06 는 SceneChange로 씬 변경됨.
                    if(bFadeIn || bNarrOff)
                    {
                        bFadeIn = false;
                        bNarrOff = false;
                        InteractionControl.GetInstance().CallNarrOn();
                    }

                    InteractionControl.GetInstance().CallNarr(scriptor.parents[nCurIdx].charName, scriptor.parents[nCurIdx].text);

                    // special1 (animation) and special2 (frame range) are both set. With empty
                    // explain, narration and animation both report to DoubleCheck, and the step
                    // advances when the second of them finishes. Otherwise only the narration
                    // advances, and the animation gets no callback and true as its last argument.
                    // Without an animation, the end of the narration alone advances.
                    if (scriptor.parents[nCurIdx].special1.Length != 0 && scriptor.parents[nCurIdx].special2.Length != 0)
                    {
                        if (scriptor.parents[nCurIdx].explain.Equals(string.Empty))
                        {
                            SoundManager.GetInstance().PlayNarr(scriptor.parents[nCurIdx].narr, true, DoubleCheck);
                            CharacterManager.GetInstance().PlayAniAtFrame(scriptor.parents[nCurIdx].special1, scriptor.parents[nCurIdx].special2, DoubleCheck);
                        }
                        else
                        {
                            SoundManager.GetInstance().PlayNarr(scriptor.parents[nCurIdx].narr, true, NextScript);
                            CharacterManager.GetInstance().PlayAniAtFrame(scriptor.parents[nCurIdx].special1, scriptor.parents[nCurIdx].special2, null, true);
                        }
                    }
                    else
                    {
                        SoundManager.GetInstance().PlayNarr(scriptor.parents[nCurIdx].narr, true, NextScript);
                    }
                    break;
                case ScriptType.Speech_5:
                    // bFadeIn => Script_MG06 에서 사용됨, 모든 Script_MG06 는 SceneChange로 씬 변경됨.
                    if (bFadeIn || bNarrOff)
                    {
                        bFadeIn = false;
                        bNarrOff = false;
                        InteractionControl.GetInstance().CallNarrOn();
                    }

                    InteractionControl.GetInstance().CallNarr(scriptor.parents[nCurIdx].charName, scriptor.parents[nCurIdx].text);

                    // Same split as Speech, but the animation plays through PlayAniAtFrame_5.
                    if (scriptor.parents[nCurIdx].special1.Length != 0 && scriptor.parents[nCurIdx].special2.Length != 0)
                    {
                        Debug.Log("A");
                        if (scriptor.parents[nCurIdx].explain.Equals(string.Empty))
                        {
                            Debug.Log("C");
                            SoundManager.GetInstance().PlayNarr(scriptor.parents[nCurIdx].narr, true, DoubleCheck);
                            CharacterManager.GetInstance().PlayAniAtFrame_5(scriptor.parents[nCurIdx].special1, scriptor.parents[nCurIdx].special2, DoubleCheck);
                        }
                        else
                        {
                            SoundManager.GetInstance().PlayNarr(scriptor.parents[nCurIdx].narr, true, NextScript);
                            CharacterManager.GetInstance().PlayAniAtFrame_5(scriptor.parents[nCurIdx].special1, scriptor.parents[nCurIdx].special2, null, true);
                        }
                    }
                    else
                    {
                        Debug.Log("B");
                        SoundManager.GetInstance().PlayNarr(scriptor.parents[nCurIdx].narr, true, NextScript);
                    }
                    break;
                // Quiz
                // MultiQuiz
                // special1 : QuizValue
                // special2 : QuizDescription

                case ScriptType.Quiz:
                    // Controllers switch to raycast for answering; the next step's start switches
                    // them back.
                    if (!bRaycast)
                    {
                        bRaycast = true;
                        ControllerManager.GetInstance()?.SetRaycast();
                    }
                    // Read a narration.
                    SoundManager.GetInstance().PlayNarr(scriptor.parents[nCurIdx].narr, true, null);
                    //When did I finish reading it?
                    float fTime = SoundManager.GetInstance().GetClipLength(scriptor.parents[nCurIdx].narr);

                    // Multiple choice quiz.
                    if (scriptor.parents[nCurIdx].explain == "MultiQuiz")
                    {
                        // The multiple-choice quiz hides the narration panel and sets bNarrOff so
                        // the next Speech step restores it. The narration length fTime is handed
                        // to the quiz along with NextScript, which the quiz calls to advance.
                        InteractionControl.GetInstance().CallNarrOff();
                        bNarrOff = true;

                        InteractionControl.GetInstance().CallMultiQuiz(scriptor.parents[nCurIdx].text, scriptor.parents[nCurIdx].special1, scriptor.parents[nCurIdx].special2, fTime, NextScript);
                    }
                    // 4-choice quiz
                    else
                    {
                        // The 4-choice form keeps the panel and re-enables interaction before the
                        // quiz gets the same arguments.
                        InteractionControl.GetInstance().SetEnable(true);
                        InteractionControl.GetInstance().CallQuiz(scriptor.parents[nCurIdx].text, scriptor.parents[nCurIdx].special1, scriptor.parents[nCurIdx].special2, fTime, NextScript);
                    }
                    break;
                case ScriptType.OXQuiz:
                    if (!bRaycast)
                    {
                        bRaycast = true;
                        ControllerManager.GetInstance()?.SetRaycast();
                    }

                    // With explain "end" the OX closing call gets NextScript to advance, and no
                    // narration plays.
                    if (scriptor.parents[nCurIdx].explain == "end")
                    {
                        InteractionControl.GetInstance().CallOX_End(NextScript);
                    }
                    else
                    {
                        Debug.Log($"nCurIdx : {nCurIdx}");
                        // Read a narration.
                        SoundManager.GetInstance().PlayNarr(scriptor.parents[nCurIdx].narr, true, null);
                        //When did I finish reading it?
                        float ftime = SoundManager.GetInstance().GetClipLength(scriptor.parents[nCurIdx].narr);

                        // Argument order is text, then special2, clip length, NextScript, and
                        // special1 last.
                        InteractionControl.GetInstance().SetEnable(true);
                        // QuizValue and QuizDescription input at the same time.
                        InteractionControl.GetInstance().CallOX(scriptor.parents[nCurIdx].text, scriptor.parents[nCurIdx].special2
                            , ftime, NextScript, scriptor.parents[nCurIdx].special1);
                    }

                    break;
                // Ani
                // special1 : AnimationName
                // special2 : StartFrame_EndFrame
                case ScriptType.Ani:
                    // Empty explain passes false as the last argument and any other value passes
                    // true; both forms advance when the animation calls NextScript.
                    if (scriptor.parents[nCurIdx].explain.Equals(string.Empty))
                    {
                        Debug.Log("Ani Empty?");

                        CharacterManager.GetInstance().PlayAniAtFrame(scriptor.parents[nCurIdx].special1
                            , scriptor.parents[nCurIdx].special2, NextScript, false);
                    }
                    else
                    {
                        CharacterManager.GetInstance().PlayAniAtFrame(scriptor.parents[nCurIdx].special1
                        , scriptor.parents[nCurIdx].special2, NextScript, true);
                    }
                    break;
                case ScriptType.Ani_5:
                    // Same as Ani, through PlayAniAtFrame_5.
                    if (scriptor.parents[nCurIdx].explain.Equals(string.Empty))
                    {
                        Debug.Log("Ani Empty?");

                        CharacterManager.GetInstance().PlayAniAtFrame_5(scriptor.parents[nCurIdx].special1
                            , scriptor.parents[nCurIdx].special2, NextScript, false);
                    }
                    else
                    {
                        CharacterManager.GetInstance().PlayAniAtFrame_5(scriptor.parents[nCurIdx].special1
                        , scriptor.parents[nCurIdx].special2, NextScript, true);
                    }
                    break;
                // Effect
                // special1 : EffectName
                // special2 : EffectOption
                case ScriptType.Effect:
                    // This step reads charName and special2, not special1. With empty charName
                    // nothing is set, and either way the step advances at once.
                    if (scriptor.parents[nCurIdx].charName.Length != 0)
                    {
                        CharacterManager.GetInstance().SetEffect(scriptor.parents[nCurIdx].charName, scriptor.parents[nCurIdx].special2);
                    }
                    NextScript();
                    break;
                // Interation
                // {GameObject}.NextScript().SetInteractive()
                // special1 : GameObject name
                // special2 : None
                case ScriptType.Interaction:
                    // Hides the narration panel for the interaction; bNarrOff makes the next
                    // Speech step show it again.
                    bNarrOff = true;
                    InteractionControl.GetInstance().CallNarrOff();

                    // special1 picks the handler by name. Names not listed fall to the default,
                    // which finds an active GameObject of that name and hands NextScript to its
                    // CommonInteract, such as Multitap.
                    switch(scriptor.parents[nCurIdx].special1)
                    {
                        case "IRBControl" :
                            // The IRBControl object is found by the special1 name, and raycast is
                            // turned on after its setup.
                            GameObject.Find(scriptor.parents[nCurIdx].special1).GetComponent<IRBControl>().Setting(NextScript);
                            if(!bRaycast)
                            {
                                bRaycast = true;
                                ControllerManager.GetInstance()?.SetRaycast();
                            }
                            break;
                        case "Interation_02Trans" :
                            // Singleton handler; it gets special2 and explain along with
                            // NextScript.
                            Interation_02Trans.GetInstance().Interation_02(scriptor.parents[nCurIdx].special2, scriptor.parents[nCurIdx].explain, NextScript);
                            break;
                        case "Interation03":
                            GameObject.Find("Interation03").GetComponent<Interation03>().interaton03(scriptor.parents[nCurIdx].special2, NextScript);
                            break;
                        case "Interation07_1":
                            GameObject.Find("Interation07_1").GetComponent<Interation07_1>().interaton07_1(scriptor.parents[nCurIdx].special2, NextScript);
                            break;
                        case "Interation07_2":
                            GameObject.Find("Interation07_2").GetComponent<Interation07_2>().interaton07_2(scriptor.parents[nCurIdx].special2, NextScript);
                            break;
                        case "SetActive":
                            GameObject.Find("Fire")?.SetActive(true);
                            // The step advances right after the Find call.
                            NextScript();
                            break;
                        case "SafetyEquipRayCast":
                            // Both SafetyMissionMgr cases pass special2 and NextScript, leaving
                            // the manager to advance the step.
                            SafetyMissionMgr.GetInstance().SetAnswer_Raycast(scriptor.parents[nCurIdx].special2, NextScript);
                            break;
                        case "SetSafetyMission":
                            SafetyMissionMgr.GetInstance().SetMission(scriptor.parents[nCurIdx].special2, NextScript);
                            break;
                        case "NameTag":
                            SafetyMissionMgr.GetInstance().SetNameTag(null, true);
                            break;
                        case "ConfirmPopup":
                            // The end of the narration shows the popup's button; the popup gets
                            // the text and NextScript, so the popup and not the narration advances
                            // the step.
                            SoundManager.GetInstance().PlayNarr(scriptor.parents[nCurIdx].narr, true, SafetyPopup.GetInstance().ShowBtn);
                            SafetyPopup.GetInstance().SetPopupText(scriptor.parents[nCurIdx].text, NextScript, false);
                            InteractionControl.GetInstance().SetEnable(true);
                            break;
                        default :
                            GameObject.Find(scriptor.parents[nCurIdx].special1).GetComponent<CommonInteract>().SetInteractive(NextScript);
                            break;
                    }

                    break;

                case ScriptType.FadeOut:
                    // FadeOut steps only advance; the one fade-out in this class is the one
                    // LoadScript requests.
                    Debug.Log("230525 call FadeOut");
                    NextScript();
                    break;

                case ScriptType.FadeIn:
                    // Advances when the fade-in finishes; bFadeIn makes the next Speech step show
                    // the narration panel again.
                    ScenesManager.GetInstance().FadeIn(NextScript);
                    bFadeIn = true;
                    break;

                case ScriptType.LookAt:
                    // LookAt steps only advance.
                    NextScript();
                    break;

                // Places the object named in special1 through CharacterManager, which is given
                // NextScript to advance.
                case ScriptType.BatchObject:
                    // special1 : ObjectName
                    CharacterManager.GetInstance().BatchCharacter(scriptor.parents[nCurIdx].special1, NextScript);

                    break;

                case ScriptType.PopupImage:
                    // special1 : SpritesName
                    bNarrOff = true;
                    // Hides the narration like an interaction step; the image popup named by
                    // special1 advances through NextScript.
                    InteractionControl.GetInstance().CallNarrOff();
                    InteractionControl.GetInstance().CallPopImg(scriptor.parents[nCurIdx].special1, NextScript);
                    break;
                case ScriptType.SystemMsg:
                    // Shows the text as a notice and advances when the matching narration ends.
                    SystemMsg.GetInstance().Notic_pop(scriptor.parents[nCurIdx].text);
                    ///Play a voice message that corresponds to the situation.
                    SoundManager.GetInstance().PlayNarr(scriptor.parents[nCurIdx].narr, true, NextScript);
                    break;

                // special1 holds seconds, parsed with the invariant culture; bad text throws. The
                // local fDelay hides the field of the same name.
                case ScriptType.Timer:
                    // special1 : Time
                    float fDelay = float.Parse(scriptor.parents[nCurIdx].special1, System.Globalization.CultureInfo.InvariantCulture);
                    // Waits special1 seconds in scaled time, then NextScript adds the usual one
                    // second: "2.5" advances about 3.5 s after the step starts.
                    StartCoroutine(corDelay(fDelay));
                    break;

                default :
                    Debug.Log("해당 조건에 해당하는 타입이 없습니다");
                    break;
            }

            // Checked once per frame until corNextScript sets bWaiting.
            yield return new WaitUntil(() => bWaiting);
        }

        // Clears the busy flag so LoadScript accepts a new script, resets the step to 1 and loads
        // Menu.
        bLoadScript = false;
        nCurIdx = 1;
        ScenesManager.GetInstance().LoadScene("Menu", null);
    }

    /// <summary>
    /// Used by Timer steps; WaitForSeconds follows Time.timeScale.
    /// </summary>
    IEnumerator corDelay(float time)
    {
        yield return new WaitForSeconds(time);

        NextScript();
    }

    /// <summary>
    /// Each call adds one to nCurIdx after a second, so two calls within one step skip the step
    /// after it.
    /// </summary>
    public void NextScript()
    {
        StartCoroutine(corNextScript());
        Debug.Log("Call NextScript");
    }

    /// <summary>
    /// The first call counts to 1, and the second reaches 2 and advances; nDoubleChk is zeroed when
    /// the next step begins.
    /// </summary>
    public void DoubleCheck()
    {
        Debug.LogError("double check");
        
        if (nDoubleChk < 2)
        {
            nDoubleChk++;
        }

        if (nDoubleChk == 2)
        {
            Debug.LogError("double check2");
            StartCoroutine(corNextScript());
        }
    }

    /// <summary>
    /// 안전교대 미션1의 Act5에서 SafetyMIssionMgr의 NextScript가 실행될 경우,
    /// ScriptMG09로 오류사항 발생
    /// </summary>
    public void ShowBtn_By_SafetyPopup()
    {
        // Forwards to the popup singleton.
        SafetyPopup.GetInstance().ShowBtn();
    }

    /// <summary>
    /// Reuses the shared one-second WaitForSeconds, then increments nCurIdx before setting
    /// bWaiting, so the loop reads the new index when it wakes.
    /// </summary>
    IEnumerator corNextScript()
    {
        yield return fDelay;
        nCurIdx++;

        bWaiting = true;
    }
}
