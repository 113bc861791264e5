/*
 * Runs the license screen. Once SaveData reports it is initialized, a stored paid license loads
 * the menu scene; otherwise the screen shows the remaining free-trial days and routes keypad
 * digits into a 16-digit serial. ConfirmLicense posts that serial to the license server, and
 * SendPost reads the reply, saves a successful activation through SaveData and shows the outcome
 * in a popup. Scene loading runs at most once per component, guarded by the LoadScene field.
 * Escape or the exit button quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using MiniJSON;
using UnityEngine.UI;
using System.Net.NetworkInformation;
using System.Text;
using System;
using Lorvetix;

public class LicenseMgr : MonoBehaviour
{
	public TextMeshProUGUI textPopupMsg;

	/// <summary>
	/// Serial length in digits. Entry fills four-digit groups, one per arrTextSerial field, so at
	/// least four fields are needed.
	/// </summary>
	private int nMaxCntSerial = 16;

	public GameObject uiLicense;
	public GameObject uiLoading;
	public GameObject uiPopup;

	public KeyPad keypad;

	public GameObject objNoLicense;
	public GameObject objLicensed;

	public Button btnStart;
	public TextMeshProUGUI textLicense;

	public bool bLicense = false;

	public string sSceneName;

	/// <summary>
	/// {0} receives the remaining trial days computed in InitData.
	/// </summary>
	string msgLicenseFree = "라이선스 정보(무료체험 {0}/7일)";
	string msgLicensePaid = "라이선스 정보(정식 라이센스)";

	public TextMeshProUGUI[] arrTextSerial;

	private int nCntInputSerial = 0;

	Dictionary<string, string> request = new Dictionary<string, string>();

	float timeout = 10f;

	private string url;

	/// <summary>
	/// Holds the running scene-load coroutine; a non-null value means a load is already under way.
	/// </summary>
	IEnumerator LoadScene;
	private void Start()
	{
		StartCoroutine(CheckLogic());
	}

	public void InputSerial(string value)
	{
		int idx = -1;
		if (value.Equals("DEL"))
		{
			if (nCntInputSerial == 0) return;

			// Finds the field that holds the last digit. With 5 digits entered, 5/4 = 1. With 4
			// entered, 4/4 = 1 is the next empty field, so the decrement below steps back to field
			// 0.
			idx = nCntInputSerial / 4;

			if (nCntInputSerial % 4 == 0) idx--;

			var str = arrTextSerial[idx].text;
			if (str.Length == 0) return;

			str = str.Substring(0, str.Length - 1);
			nCntInputSerial--;
			arrTextSerial[idx].text = str;
			return;
		}

		// Digits beyond the sixteenth are ignored.
		if (nCntInputSerial == nMaxCntSerial) return;

		idx = nCntInputSerial / 4;
		// Any label other than DEL that is not an integer throws here, before any field changes.
		int num = int.Parse(value);

		var text = arrTextSerial[idx].text;

		text += value;

		nCntInputSerial++;

		arrTextSerial[idx].text = text;

	}

	void InitData()
	{
		string str = PlayerPrefs.GetString("LCDate");

		DateTime dtNow = DateTime.Now;
		// The stored trial start date is compared with now, and the difference in whole days sets
		// how many trial days remain.
		DateTime dtPrev = DateTime.Parse(str);

		TimeSpan span = dtNow - dtPrev;
		// Example: 2 whole days elapsed leaves 5; 7 or more elapsed leaves 0 or less, which
		// disables the Start button below.
		int day = 7 - span.Days;

		bLicense = SaveData.GetOption(Setting.License);

		if (bLicense == false)
		{
			if (day <= 7 && day > 0)
			{
				textLicense.text = string.Format(msgLicenseFree, day);
			}
			else
			{
				btnStart.interactable = false;
			}

			// The keypad is wired only for unlicensed users, because licensed users skip ahead to
			// the menu.
			keypad.Init();

			keypad.SetInput(InputSerial);
		}
		else
		{
			textLicense.text = msgLicensePaid;
			// Invoke finds the method by name, so renaming LoadMenu would break this delayed call
			// without any compile error.
			Invoke("LoadMenu", 3.0f);
		}
	}
	public void BtnStart()
	{
		LoadMenu();
	}

	IEnumerator CheckLogic()
	{
		// InitData reads SaveData options, so it must wait until SaveData has finished
		// initializing.
		yield return new WaitUntil(() => SaveData.Instance.bInit);

		InitData();
	}

	IEnumerator LoadSceneMenu()
	{
		yield return new WaitForFixedUpdate();

		// The scene loads from the callback passed to the fade, not immediately.
		OVRScreenFadeCustom.instance.FadeIn(() =>
		{
			SceneManager.LoadScene(sSceneName);
		});
	}

	void LoadMenu()
	{
		if (LoadScene != null) return;

		LoadScene = LoadSceneMenu();
		StartCoroutine(LoadScene);
	}

	public void ShowLicense()
	{
		if (bLicense)
		{
			objLicensed.SetActive(true);
		}
		else
		{
			objNoLicense.SetActive(true);
			keypad.gameObject.SetActive(true);
		}

		uiLicense.SetActive(true);
	}

	public void CloseLicense()
	{
		objLicensed.SetActive(false);

		// The keypad is hidden only when the unlicensed panel is open, mirroring what ShowLicense
		// turned on.
		if (objNoLicense.activeSelf)
		{
			keypad.gameObject.SetActive(false);
			objNoLicense.SetActive(false);
		}

		uiLicense.SetActive(false);
	}

	public string GetMacAddresses()
	{
		StringBuilder sb = new StringBuilder();

		NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

		foreach (NetworkInterface networkInterface in allNetworkInterfaces)
		{
			if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback && networkInterface.OperationalStatus == OperationalStatus.Up)
			{
				PhysicalAddress physicalAddress = networkInterface.GetPhysicalAddress();
				// Interfaces without an address are skipped, and the rest are joined with ", ".
				if (physicalAddress != null && physicalAddress.ToString() != "")
				{
					if (sb.Length > 0) sb.Append(", ");
					sb.Append(physicalAddress.ToString());
				}
			}
		}

		return sb.ToString();
	}

	public void ConfirmLicense()
	{

		url = "https://www.license-server.example/license2_regist_launcher.php";

		WWWForm form = new WWWForm();
		form.AddField("mac", "");  // mac 주소를 가져올 방법이 없으므로 필요없음

		// GetSerialNumber joins the serial fields with hyphens.
		form.AddField("license_num", GetSerialNumber());

		uiLoading.SetActive(true);

		StartCoroutine(SendPost(url, form));
	}

	public void SetPopup(bool state, string msg = "")
	{
		textPopupMsg.text = msg;
		uiPopup.SetActive(state);
	}

	public void ClosePopup()
	{
		SetPopup(false);
	}

	public string GetSerialNumber()
	{
		StringBuilder sb = new StringBuilder();

		foreach (var item in arrTextSerial)
		{
			// A hyphen goes before a field only if text has already been written. Fields "1234"
			// and "5678" give "1234-5678", and an empty first field also drops the hyphen before
			// the second.
			if (sb.Length!=0)sb.Append("-");
			sb.Append(item.text);
		}
		return sb.ToString();
	}

	IEnumerator SendPost(string url,WWWForm postdata)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		using (var request = new UnityWebRequest(url, "POST"))
		{
			request.timeout = (int)timeout;
			// The form's encoded bytes are sent as a raw body, which is why the content type is
			// set by hand below.
			request.uploadHandler = new UploadHandlerRaw(postdata.data);
			request.downloadHandler = new DownloadHandlerBuffer();
			request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");

			string msg = string.Empty;

			yield return request.SendWebRequest();

			// Connection and HTTP errors show the same popup and hide the loading indicator.
			if (request.result == UnityWebRequest.Result.ConnectionError)
			{
				msg = "서버에 연결할 수 없습니다.\n네트워크 상태를 확인해 주세요.";
				Debug.LogError("Network error: " + request.error);
				uiLoading.SetActive(false);
				SetPopup(true, msg);
			}
			else if (request.result == UnityWebRequest.Result.ProtocolError)
			{
				msg = "서버에 연결할 수 없습니다.\n네트워크 상태를 확인해 주세요.";
				Debug.LogError("HTTP error: " + request.error);
				uiLoading.SetActive(false);
				SetPopup(true, msg);
			}
			else
			{
				uiLoading.SetActive(false);
				// 파싱
				data = Json.Deserialize(request.downloadHandler.text) as Dictionary<string, object>;

				// The result code arrives as a string. "0" saves the license flag, so later
				// launches take the licensed branch in InitData and go straight to the menu.
				if (data["result"].Equals("0")) // 인증완로
				{
					msg = "인증이 완료되었습니다";
					textLicense.text = msgLicensePaid;
					bLicense = true;
					SaveData.SaveOption(Setting.License, bLicense);

					btnStart.interactable = true;
					
					CloseLicense();
				}
				else if (data["result"].Equals("1")) // 유효하지 않은 라이센스 키
				{
					msg = "유효하지 않은 라이선스 키입니다.";
				}
				else if (data["result"].Equals("2")) // 이미 사용된 라이센스 키
				{
					msg = "이미 사용 된 라이선스 키입니다.";
				}

				// A code other than 0, 1 or 2 leaves msg empty, so the popup opens with no text.
				SetPopup(true, msg);
			}
		}
	}

	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}

	public void BtnExit()
	{
		Application.Quit();
	}
}
