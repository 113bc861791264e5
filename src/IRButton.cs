/*
 * Button wrapper that stores a clip name and a parent callback, and reports the clip to that
 * callback once per enable when clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IRButton : IFButton
{
    Button mButton;
    TextMeshProUGUI mText;
    public string aniClip;
    Action<string> cbParent;

    private void Awake()
    {
    }

    /// <summary>
    /// mButton is assigned only in the SetData overloads, so one of them must run before SetEnable
    /// or OnClick.
    /// </summary>
    public void SetData(Action<string> callback)
    {
        mButton = GetComponent<Button>();
        SetEnable(false);
        SetActive(false);
        cbParent = callback;
    }

    public void SetData(string text, string ani, Action<string> callback)
    {
        mButton = GetComponent<Button>();
        mText = mButton.GetComponentInChildren<TextMeshProUGUI>();
        SetEnable(false);
        SetActive(false);
        mText.text = text;
        aniClip = ani;
        cbParent = callback;
    }

    public void SetEnable(bool state)
    {
        mButton.interactable = state;
    }

    public void OnClick()
    {
        // A click on a non-interactable button does nothing; otherwise the button disables itself
        // before notifying the parent.
        if(mButton.interactable)
        {
            SetEnable(false);
            cbParent?.Invoke(aniClip);
        }
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }
}
