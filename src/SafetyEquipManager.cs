/*
 * Scene singleton, found lazily by GetInstance, that stores a callback and the name of the gear
 * currently expected.
 */
using System;
using UnityEngine;

public class SafetyEquipManager : MonoBehaviour
{
    private static SafetyEquipManager _instance;

    private Action _callback;
    public string currentEquipName = string.Empty;

    public static SafetyEquipManager GetInstance()
    {
        // The first call searches the scene, and later calls reuse the cached _instance.
        if (_instance == null)
            _instance = FindObjectOfType<SafetyEquipManager>();

        return _instance;
    }


    public void SetCallback(System.Action callback)
    {
        _callback = callback;
    }


    public void SetCurrectEquipName(string equipName)
    {
        currentEquipName = equipName;
    }



    public void CheckCorrectEquip(string equipName)
    {
        equipName.Equals(currentEquipName);
    }


}
