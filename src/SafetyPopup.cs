using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Single popup. Its callback is cleared on close and then runs once.
/// </summary>
public class SafetyPopup : MonoBehaviour
{
    private static SafetyPopup _instance;

    public TextMeshProUGUI text;
    private System.Action _callback;

    public GameObject objScreen;
    public GameObject objBtn;
    public static SafetyPopup GetInstance()
    {
        if (_instance == null)
            _instance = FindObjectOfType<SafetyPopup>();

        return _instance;
    }

    public void SetPopupText(string msg, Action callback=null, bool ShowBtn = false)
    {
        text.text = msg;
        _callback = callback;
        objBtn.SetActive(ShowBtn);
        objScreen.SetActive(true);
    }

    public void ClosePopup()
    {
        objScreen.SetActive(false);
        objBtn.SetActive(false);
        // The callback is cleared before it runs, so a callback that reopens the popup with a new
        // callback keeps it.
        Action callback = _callback;
        _callback = null;
        callback?.Invoke();

    }

    public void ShowBtn()
    {
        objBtn.SetActive(true);
    }
}
