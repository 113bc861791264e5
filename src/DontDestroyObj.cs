using Oculus.Interaction;
using UnityEngine;

/// <summary>
/// This code is used inside a script that is to be persisted.
/// </summary>
public class DontDestroyObj : MonoBehaviour
{
    /// <summary>
    /// Keeps this component's GameObject across scene loads. Unity honours this only for root
    /// objects.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
