/*
 * Switches the player between two input modes by activating one list of objects and deactivating
 * the other. A scene instance, found on first use, exposes the switch to other scripts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerManager : MonoBehaviour
{
    public List<GameObject> lstGrabOrPoke;

    public List<GameObject> lstRaycast;

    public static ControllerManager _instance;

    public static ControllerManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<ControllerManager>();
        }
        return _instance;
    }

    /// <summary>
    /// Activation runs second, so an object placed in both lists ends up active.
    /// </summary>
    public void SetRaycast()
    {
        foreach (var obj in lstGrabOrPoke)
        {
            obj.SetActive(false);
        }

        foreach (var obj in lstRaycast)
        {
            obj.SetActive(true);
        }
    }

    public void SetGrabOrPoke()
    {
        foreach (var obj in lstGrabOrPoke)
        {
            obj.SetActive(true);
        }

        foreach (var obj in lstRaycast)
        {
            obj.SetActive(false);
        }
    }
}
