/*
 * Finds every CharacterInfo in the scene and keys it by charName, then drives those characters
 * from string commands: placing them on tagged markers, toggling effects and starting animations.
 * The frame-based play methods bind the matching characters into shared delegate fields, pick the
 * first one as mainChar, and start WaitAniFrame. WaitAniFrame polls mainChar each fixed step, then
 * pauses the bound characters and runs the caller's callback. Because those delegates and mainChar
 * are fields reset on every play call, a WaitAniFrame still running uses whatever the latest call
 * installed. Most commands take numbers as strings and parse them with int.Parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 해당 신으로 넘어가면 캐릭터들이 셋팅되어 있어야 함
/// => 씬이름에 푸쉬 메시지를 보내면 캐릭터를 셋팅함
/// </summary>
public class CharacterManager : MonoBehaviour
{
    /// <summary>
    /// Keyed by CharacterInfo.charName; rebuilt by GetCharacterInfo on Awake, and the only source
    /// for GetCharacter and the LookatPlayer methods.
    /// </summary>
    public Dictionary<string, CharacterInfo> character = new Dictionary<string, CharacterInfo>();
    static CharacterManager _instance = null;

    private Action<string> aniEvent;
    private Action<string, int> aniFrameEvent;
    private Action aniStopEvent, aniPlayEvent;

    CharacterInfo mainChar = null;

    private GameObject[] objChars;
    private void Awake()
    {
        GetCharacterInfo();
    }

    public void GetCharacterInfo()
    {
        character.Clear();
        // ToDictionary throws ArgumentException if two CharacterInfo objects share a charName,
        // leaving the field as the cleared map; only active objects present at call time are
        // included.
        character = FindObjectsOfType<CharacterInfo>().ToDictionary(na => na.charName);
    }

    /// <summary>
    /// Lazily finds the scene's CharacterManager and caches it in the static field; Awake does not
    /// set it, so the first call performs the search.
    /// </summary>
    public static CharacterManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<CharacterManager>();
        }
        return _instance;
    }

    public void BatchCharacter(string tag, Action callback)
    {
        Debug.Log("Call BatchCharacter");
        // Each marker's name picks the action: the camera rig and canvas names move those objects,
        // and any other name is treated as a character enum name.
        GameObject[] markers = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject obj in markers)
        {
            if (obj.name.Equals("OVRCameraRig"))
            {
                // The rig is placed in world space, while the canvas and characters below copy
                // local position and rotation.
                Transform cameraRig = FindObjectOfType<OVRCameraRig>().transform;
                cameraRig.transform.position = obj.transform.position;
                cameraRig.transform.rotation = obj.transform.rotation;
            }
            else if (obj.name.Equals("Canvas"))
            {
                Transform mainCanvas = FindObjectOfType<InteractionControl>().transform;
                mainCanvas.transform.localPosition = obj.transform.localPosition;
                mainCanvas.transform.localRotation = obj.transform.localRotation;                
            }
            else
            {
                // The parsed CharacterEngName is cast by its numeric value to CharacterName, whose
                // ToString is the dictionary key; if parsing fails, charenum keeps the enum's
                // default value and that value's name is looked up.
                Enum.TryParse(obj.name, out CharacterEngName charenum);
                CharacterName charName = (CharacterName)charenum;
                // A marker for a character that is not in the map is skipped.
                if (GetCharacter(charName.ToString()) == null) continue;
                Transform character = GetCharacter(charName.ToString()).transform;
                // Deactivating before the move and reactivating after it makes the character's
                // components receive OnDisable and OnEnable around the new pose.
                character.gameObject.SetActive(false);
                character.transform.localPosition = obj.transform.localPosition;
                character.transform.localRotation = obj.transform.localRotation;
                character.gameObject.SetActive(true);
            }            
        }
        // The callback runs synchronously once every marker has been handled.
        callback?.Invoke();
    }

    public void SetEffect(string charName, string state)
    {
        CharacterInfo info = GetCharacter(charName);
        if (info != null)
        {
            // Only the exact, case-sensitive string "on" enables the effect; any other value turns
            // it off, and unknown character names are ignored.
            if (state.Equals("on") )
                info.SetEffect(true); // 위치 잡아줘야 함
            else
                info.SetEffect(false);
        }
    }

    /// <summary>
    /// Binds every CharacterInfo found in the scene, not only those in the dictionary, so each one
    /// sets the animator integer from anino and fires its trigger; the callback runs at once
    /// without waiting for the animation.
    /// </summary>
    public void PlayAnimation(string anino, Action callback)
    {
        aniEvent = null;
        foreach (CharacterInfo character in FindObjectsOfType<CharacterInfo>())
        {
            aniEvent += character.SetAnimation;
        }
        aniEvent(anino);
        callback?.Invoke();
    }

    /// <summary>
    /// Same flow as PlayAniAtFrame but through CharacterInfo.PlayAtFrame_5, which, when the clip is
    /// already the last one played, restarts it at fno divided by the clip's frame count, e.g.
    /// frame 30 of a 60-frame clip starts at normalized time 0.5.
    /// </summary>
    public void PlayAniAtFrame_5(string aniname, string frameno, Action callback, bool loop = false)
    {        
        CharacterInfo[] arrCInfo = FindObjectsOfType<CharacterInfo>();        
        aniFrameEvent = null;
        aniPlayEvent = null;
        aniStopEvent = null;
        CharacterInfo main = null;

        foreach (CharacterInfo character in arrCInfo)
        {
            // Only characters whose controller holds a clip with this exact name take part; the
            // first such one becomes main and mainChar, which WaitAniFrame polls.
            if (character.GetAnim(aniname))
            {
                if (main == null)
                {
                    main = mainChar = character; // 프레임 종료 체크용
                }
                aniFrameEvent += character.PlayAtFrame_5;
            
            // With loop true no pause handler is bound, so these characters keep playing.
            if (!loop)
            {
                aniPlayEvent += character.PlayAni;
                aniStopEvent += character.PauseAni;
            }
            }                
        }        

        aniFrameEvent(aniname, int.Parse(frameno));

        if (callback != null)
        {
            // Waiting happens only for a non-looping call with a callback; in loop mode the
            // callback runs at once, and with no callback no wait starts, so the characters are
            // not paused.
            if(!loop)
            {
                // The string "-1" means wait for the whole clip: main's maxFrame, set by the call
                // just made, becomes the target, e.g. a 2 s clip at 30 fps gives 60.
                if(frameno.Equals("-1"))
                {
                    int frame = main.FrameLength();
                    StartCoroutine(WaitAniFrame(frame.ToString(), callback));
                }
                else
                    StartCoroutine(WaitAniFrame(frameno, callback));
            }
            else
                callback?.Invoke();
        }        
    }

    /// <summary>
    /// Binds CharacterInfo.PlayAtFrame, which ignores the frame number and plays the clip,
    /// restarting it from time 0 when it is already the last clip played, so frameno here only sets
    /// how far WaitAniFrame waits before pausing.
    /// </summary>
    public void PlayAniAtFrame(string aniname, string frameno, Action callback, bool loop = false)
    {
        CharacterInfo[] arrCInfo = FindObjectsOfType<CharacterInfo>();
        aniFrameEvent = null;
        aniPlayEvent = null;
        aniStopEvent = null;
        CharacterInfo main = null;

        foreach (CharacterInfo character in arrCInfo)
        {
            if (character.GetAnim(aniname))
            {
                if (main == null)
                {
                    main = mainChar = character; // 프레임 종료 체크용
                }
                aniFrameEvent += character.PlayAtFrame;

                if (!loop)
                {
                    aniPlayEvent += character.PlayAni;
                    aniStopEvent += character.PauseAni;
                }
            }
        }

        // Because fno is unused by PlayAtFrame, this parse matters only in that a non-numeric
        // frameno throws here.
        aniFrameEvent(aniname, int.Parse(frameno));

        if (callback != null)
        {
            if (!loop)
            {

                if (frameno.Equals("-1"))
                {
                    int frame = main.FrameLength();
                    StartCoroutine(WaitAniFrame(frame.ToString(), callback));
                }
                else
                {
                    StartCoroutine(WaitAniFrame(frameno, callback));
                }
            }                
            else
                callback?.Invoke();
        }
    }

    /// <summary>
    /// Polls at least once, then once per fixed update, until mainChar's current frame exceeds the
    /// target; GetCurrentTime returns -1 while the state is not mainChar's last clip, which keeps
    /// it waiting. E.g. target 45 ends on the first step where the frame reads 46 or more.
    /// </summary>
    IEnumerator WaitAniFrame(string frameno, Action callback)
    {
        int frame = int.Parse(frameno);
        do
        {
            yield return new WaitForFixedUpdate();
        } while (mainChar.GetCurrentTime() <= frame);
        // Pauses every character bound by the latest non-looping call by setting its animator
        // speed to 0, then notifies the caller.
        aniStopEvent?.Invoke();
        callback?.Invoke();
    }

    /// <summary>
    /// 시나리오에서 캐릭터 이름을 넘겨주면 해당 캐릭터 정보를 넘김
    /// </summary>
    /// <param name="charName"></param>
    /// <returns></returns>
    public CharacterInfo GetCharacter(string charName)
    {
        // Returns null for unknown names instead of throwing; BatchCharacter and SetEffect rely on
        // that to skip missing characters.
        if (character.ContainsKey(charName))
            return character[charName];
        return null;
    }

    public void LookatPlayer(string key, Transform obj)
    {
        // Uses the indexer directly, so an unknown key throws KeyNotFoundException.
        character[key].transform.LookAt(obj);
    }

    public void LookatPlayer_All(Transform obj)
    {
        // Turns every mapped character to face obj; characters absent from the map are untouched.
        foreach (string key in character.Keys)
        {
            character[key].transform.LookAt(obj);
        }
    }
}
