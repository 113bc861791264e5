using TMPro;
using UnityEngine;

/// <summary>
/// This component holds no logic yet. Start and Update are both empty, so attaching it changes
/// nothing.
/// </summary>
public class LicenseChek : MonoBehaviour
{
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }
}
