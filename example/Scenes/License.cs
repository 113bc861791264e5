using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary> The scene that BtnStart loads, as the inspector holds it: the start's scene (Host.Start). </summary>
        public static string Next = "Menu";

        /// <summary>
        /// The licence screen: LicenseMgr with the licence text and start/licence/exit buttons; the
        /// licence panel (inactive) with the no-licence part (four serial boxes, confirm), the licensed
        /// part and the KeyPad (0-9, DEL, TMP labels; LicenseMgr wires them); the loading panel and the
        /// popup (inactive); the rig with the screen fade. Start loads Next.
        /// </summary>
        static void Build_License()
        {
            TextMeshProUGUI Tmp(string name, GameObject parent, string text = "")
            {
                TextMeshProUGUI t = UI(name, parent).Add<TextMeshProUGUI>();
                t.text = text;
                return t;
            }
            Rig();
            GameObject canvas = UI("Canvas");
            LicenseMgr mgr = Obj("LicenseMgr", canvas).Add<LicenseMgr>();
            mgr.sSceneName = Next;
            mgr.textLicense = Tmp("LicenseText", canvas);
            Button B(string name, GameObject parent, UnityEngine.Events.UnityAction onClick, string label, float x, float y)
            {
                Button b = Button(name, parent, onClick);
                b.transform.localPosition = new Vector3(x, y, 0);
                Tmp("Label", b.gameObject, label);
                return b;
            }
            mgr.btnStart = B("BtnStart", canvas, mgr.BtnStart, "시작", -300, -300);
            B("BtnLicense", canvas, mgr.ShowLicense, "라이선스", 0, -300);
            B("BtnExit", canvas, mgr.BtnExit, "종료", 300, -300);

            GameObject panel = mgr.uiLicense = UI("License", canvas).Inactive();
            GameObject none = mgr.objNoLicense = UI("NoLicense", panel).Inactive();
            mgr.arrTextSerial = Enumerable.Range(1, 4).Select(i => Tmp("Serial" + i, none)).ToArray();
            B("BtnConfirm", none, mgr.ConfirmLicense, "인증", 100, -220);
            mgr.objLicensed = UI("Licensed", panel).Inactive();
            Tmp("Text", mgr.objLicensed, "정식 라이센스");
            GameObject pad = UI("Keypad", panel).Inactive();
            mgr.keypad = pad.Add<KeyPad>();
            string[] keys = Enumerable.Range(0, 10).Select(i => i.ToString()).Append("DEL").ToArray();
            for (int i = 0; i < keys.Length; i++) B(keys[i], pad, null, keys[i], -100 + 100 * (i % 3), 100 - 60 * (i / 3));
            B("BtnClose", panel, mgr.CloseLicense, "닫기", -100, -220);

            mgr.uiLoading = UI("Loading", canvas).Inactive();
            Image("Spinner", mgr.uiLoading, "loading");
            mgr.uiPopup = UI("Popup", canvas).Inactive();
            mgr.textPopupMsg = Tmp("Message", mgr.uiPopup);
            B("BtnOk", mgr.uiPopup, mgr.ClosePopup, "확인", 0, -100);
        }
    }
}
