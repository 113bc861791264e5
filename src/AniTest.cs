/*
 * Looks up clips on the Animator's controller by name, either to log a clip's frame count or to
 * start playback at a chosen frame; AniPlay jumps to frame 10 of JStory1.
 */
using UnityEngine;

public class AniTest : MonoBehaviour
{
    Animator anim;

    void Start ()
    {
        anim = GetComponent<Animator>();
	}
	
    public void AniPlay()
    {
        GetFrame("JStory1", 10);
    }

    /// <summary>
    /// 이름으로 Animation의 길이각 가져옵니다.
    /// </summary>
    /// <param name="name">Animation 이름</param>
    public void GetLengthByName(string name)
    {
        float retval = 0;

        foreach (AnimationClip a in anim.runtimeAnimatorController.animationClips)
        {
            if (a.name.Equals(name))
            {
                // Length in seconds times frames per second gives the frame count. If no clip
                // matches, 0 is logged.
                retval = a.length * a.frameRate;
                break;
            }
        }

        Debug.Log(retval);
    }

    public void GetFrame(string name, int fno)
    {
        float time = 0;

        foreach (AnimationClip a in anim.runtimeAnimatorController.animationClips)
        {
            if (a.name.Equals(name))
            {
                time = a.length * a.frameRate;
                break;
            }
        }

        // Zero means no clip matched, so Play is skipped.
        if (time != 0)
        {
            // Converts the frame to the normalized time that Play expects: a 2 s clip at 30 fps
            // has 60 frames, so frame 10 becomes 10/60 ≈ 0.167.
            time = fno / time;

            anim.Play(name, 0, time);
        }

        Debug.Log(time);
        
    }
}
