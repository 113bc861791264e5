/*
 * Wires each child Button that has a TextMeshPro label so that a click reports the label's text to
 * a single callback. Init must run before clicks are handled, and SetInput supplies the receiver;
 * until then, clicks do nothing.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KeyPad : MonoBehaviour
{

	public Button[] arrButton;

	Action<string> callback;

	public void Init()
	{
		arrButton = transform.GetComponentsInChildren<Button>();
		if (arrButton != null)
		{
			foreach (var item in arrButton)
			{
				var txtValue = item.GetComponentInChildren<TextMeshProUGUI>();
				if (txtValue != null)
				{
					item.onClick.AddListener(()=> {

						// The label is read at click time, not when the listener is wired, so a
						// relabelled button sends its current text.
						OnClick(txtValue.text);
					});
				}
			}
		}
	}

	public void OnClick(string value)
	{
		if (callback != null)
		{
			callback(value);
		}
	}

	/// <summary>
	///키패드 숫자 터치 결과 리턴을 설정
	/// </summary>
	public void SetInput(System.Action<string> callback)
	{
		this.callback = callback;
	}
}
