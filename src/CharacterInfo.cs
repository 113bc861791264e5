using UnityEngine;

/// <summary>
/// Per-character animation wrapper. It needs an Animator on the same object, which Awake fetches.
/// </summary>
public class CharacterInfo : MultiSceneUtil
{
    public int index;
    public string charName;
    /// <summary>
    /// Last clip started through PlayAtFrame or PlayAtFrame_5. GetCurrentTime returns -1 unless the
    /// current state has this name.
    /// </summary>
    string ClipName = string.Empty;
    /// <summary>
    /// Frame count of the last clip found by name. It stays -1 until a lookup succeeds.
    /// </summary>
    int maxFrame = -1;

    private Animator anim;
    public GameObject objEffect;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// 캐릭터 애니메이션 셋팅
    /// </summary>
    /// <param name="anino"></param>
    public void SetAnimation(string anino)
    {
        // anino must be an integer string, because int.Parse throws otherwise. The integer is set
        // before the trigger so the transition reads the new value.
        anim.SetInteger("nAniNo", int.Parse(anino));
        anim.SetTrigger("tAnimate");
    }

    /// <summary>
    /// 애니메이션 원하는 시간에서 시작
    /// </summary>
    /// <param name="frame"></param>
    public void SetFrame(float frame)
    {
        anim.StopPlayback();
        // Animator.playbackTime is in seconds, so the argument is used as a time rather than a
        // frame index.
        anim.playbackTime = frame;
        anim.StartPlayback();
    }

    public void PlayAni()
    {
        // Speed 1 resumes. PauseAni sets 0, which freezes the pose without leaving the state.
        anim.speed = 1;
    }

    public void PauseAni()
    {
        anim.speed = 0;
    }


    public void ShowEffect()
    {
        objEffect?.SetActive(true);
    }

    /// <summary>
    /// 원하는 Effect on or off
    /// true on
    /// false off
    /// </summary>
    /// <param name="state"></param>
    public void SetEffect(bool state)
    {
        objEffect?.SetActive(state);
    }

    public void HideEffect()
    {
        objEffect?.SetActive(false);
    }

    public int FrameLength()
    {
        return maxFrame;
    }

    /// <summary>
    /// 애니메이션명에 해당하는 애니메이션 재생 ( 시작 )
    /// </summary>
    /// <param name="name"></param>
    /// <param name="fno"></param>
    public void PlayAtFrame(string name, int fno)
    {
        float frame = 0;
        foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips)
        {
            if (clip.name.Equals(name))
            {
                // Frame count is seconds × fps, so a 2.5 s clip at 30 fps gives 75.
                frame = clip.length * clip.frameRate;
                maxFrame = (int)frame;
                break;                
            }
        }

        // A different clip starts normally. Asking for the same clip again restarts it from
        // normalized time 0.
        if (!ClipName.Equals(name))
        {
            anim.Play(name);
            ClipName = name;
        }
            
        else
            anim.Play(name, -1, 0);
        anim.speed = 1;
        Debug.Log(frame);
    }

    /// <summary>
    /// 애니메이션명에 해당하는 프레임으로 매요 ( 시작 )
    /// normalizedTime으로 셋팅
    /// </summary>
    /// <param name="name"></param>
    /// <param name="fno"></param>
    public void PlayAtFrame_5(string name, int fno)
    {
        float frame = 0;
        foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips)
        {
            if (clip.name.Equals(name))
            {
                frame = clip.length * clip.frameRate;
                maxFrame = (int)frame;
                break;
            }
        }

        // frame stays 0 when no clip matches. Nothing is played then, and maxFrame keeps its
        // previous value.
        if (frame != 0)
        {
            // For example, fno 30 in a 75-frame clip gives 0.4.
            frame = fno / frame;  // 현재프레임(흐른 시간) / 프레임 = localTime ( 0 ~ 1)
            if (!ClipName.Equals(name))
            {
                anim.Play(name);
                ClipName = name;
            }
            else
            {
                anim.Play(name, -1, frame);
            }
                
       }            
        anim.speed = 1;
        Debug.Log(frame);
    }

    /// <summary>
    /// 현재 재생중인 애니메이션 frame 얻어옴
    /// </summary>
    /// <returns></returns>
    public int GetCurrentTime()
    {
        AnimatorStateInfo StateInfo = anim.GetCurrentAnimatorStateInfo(0);
        AnimatorClipInfo[] ClipInfo = anim.GetCurrentAnimatorClipInfo(0);

        int retNormalizedTime = 0;
        // normalizedTime 0.5 on a 75-frame clip gives frame 37. On a looping state the value keeps
        // growing past maxFrame.
        if (StateInfo.IsName(ClipName))
            retNormalizedTime = (int)(StateInfo.normalizedTime * maxFrame);
        else
            retNormalizedTime = -1;
        return retNormalizedTime;
    }

    /// <summary>
    /// 애니메이션 anim에 해당 aniname이 있는지
    /// </summary>
    /// <param name="aniname"></param>
    /// <returns></returns>
    public bool GetAnim(string aniname)
    {
        // Exact, case-sensitive match against every clip in the controller.
        foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips)
        {
            if (clip.name.Equals(aniname))
            {
                return true;
            }
        }         

        return false;
    }
}
