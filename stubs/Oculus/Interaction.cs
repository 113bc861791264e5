// Stand-in for the Meta Interaction SDK (Oculus.Interaction): the interactables are plain components
// whose enabled the scripts switch; the scene's event wiring (the host's call command) stands for a
// select, poke or hover. AudioTrigger plays its clip on its AudioSource.
using UnityEngine;

namespace Oculus.Interaction
{
    public class Grabbable : MonoBehaviour { }

    public class PokeInteractable : MonoBehaviour { }

    public class RayInteractable : MonoBehaviour
    {
        /// <summary> The collider the ray hits, set in the scene. </summary>
        public Collider Collider;
    }

    public class InteractableGroupView : MonoBehaviour { }

    public class AudioTrigger : MonoBehaviour
    {
        public AudioSource audioSource;
        public AudioClip clip;

        public void PlayAudio()
        {
            audioSource.clip = clip;
            audioSource.Play();
        }
    }
}

namespace Oculus.Interaction.HandGrab
{
    public class HandGrabInteractable : MonoBehaviour { }

    public class HandGrabUseInteractable : MonoBehaviour { }
}
