/*
 * Covers the License scene. It checks the seven-day trial stored in PlayerPrefs and the locked
 * start once the trial has passed. It also checks the keypad that fills four serial boxes, a
 * confirmation that cannot reach a server, and the close, Escape and exit paths. Serial reads the
 * four boxes in order. Keys clicks one keypad digit at a time and joins the output of each click.
 */
using System;
using System.Linq;
using Example;
using Lorvetix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LicenseTests : SceneTest
    {
        static string[] Serial() => Enumerable.Range(1, 4).Select(i => Obj("NoLicense/Serial" + i).GetComponent<TextMeshProUGUI>().text).ToArray();

        static string Keys(string digits) => string.Concat(digits.Select(d => Do("click Keypad/" + d)));

        [Fact]
        public void FirstStartIsDay7OfTheTrialAndStartLoadsMenu()
        {
            Host.Start("License");
            Do("wait 1");
            Assert.Contains("Canvas/LicenseText: \"라이선스 정보(무료체험 7/7일)\"", Show());
            // The start button only logs the click at once; Menu is loaded 3 s later.
            Assert.Equal("clicked BtnStart\n", Do("click BtnStart"));
            Do("wait 3");
            Assert.Equal("Menu", Player.ActiveScene);

            PlayerPrefs.FilePath = prefs; // a second start reads the first-run date back from the file
            Host.Start("License");
            string output = Do("wait 1");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("(무료체험 7/7일)", Show());
            Assert.True(Obj("BtnStart").GetComponent<Button>().interactable);
        }

        [Fact]
        public void AfterSevenDaysStartIsLockedUntilALicenceIsSaved()
        {
            // A round-trip ("o") date eight days back puts the first run past the seven trial
            // days.
            PlayerPrefs.SetString("LCDate", DateTime.Now.AddDays(-8).ToString("o"));
            Host.Start("Menu");
            Do("wait 1");
            Assert.False(Obj("BtnStart").GetComponent<Button>().interactable);
            Assert.DoesNotContain("무료체험", Show());
            // The click is refused, and 3 s on the player is still in License, which is also where
            // starting at Menu left it.
            Assert.Equal("not clickable: BtnStart\n", Do("click BtnStart", "wait 3"));
            Assert.Equal("License", Player.ActiveScene);

            SaveData.SaveOption(Setting.License, true);
            Host.Start("License");
            // With the licence option saved, the panel shows the licensed text and hides the
            // keypad. Menu loads between 1.9 and 4.4 s after the click.
            Do("wait 1", "click BtnLicense");
            Assert.Contains("Canvas/LicenseText: \"라이선스 정보(정식 라이센스)\"", Show());
            Assert.True(Obj("Licensed").activeInHierarchy);
            Assert.False(Obj("Keypad").activeSelf);
            Do("wait 1.9");
            Assert.Equal("License", Player.ActiveScene);
            Do("wait 2.5");
            Assert.Equal("Menu", Player.ActiveScene);
        }

        [Fact]
        public void KeypadFillsFourBoxesOfFourAndDelRemovesTheLastDigit()
        {
            Host.Start("License");
            string output = Do("wait 1", "click BtnLicense", "click Keypad/DEL");
            Assert.Equal(new[] { "", "", "", "" }, Serial());
            // Seventeen digits fill the four boxes with the first sixteen, four each; the
            // seventeenth changes nothing shown.
            output += Keys("12345678901234567");
            Assert.Equal(new[] { "1234", "5678", "9012", "3456" }, Serial());
            // Five DELs remove 3456 and then the 2, leaving 901 in the third box, and the next
            // digit joins that box.
            output += Do(Enumerable.Repeat("click Keypad/DEL", 5).ToArray());
            Assert.Equal(new[] { "1234", "5678", "901", "" }, Serial());
            output += Keys("4");
            Assert.Equal(new[] { "1234", "5678", "9014", "" }, Serial());
            Assert.DoesNotContain("error:", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ConfirmationFailsWithoutAServerAndSavesNoLicence()
        {
            Host.Start("License");
            Do("wait 1", "click BtnLicense");
            Keys("1234123412341234");
            Do("click BtnConfirm");
            Assert.True(Obj("Loading").activeSelf);
            string output = Do("wait 1");
            // Either a network or an HTTP error is accepted, and the Loading object is hidden
            // again after the failure.
            Assert.Matches("Error: (Network|HTTP) error", output);
            Assert.False(Obj("Loading").activeSelf);
            Assert.Contains("Canvas/Popup/Message: \"서버에 연결할 수 없습니다.\n네트워크 상태를 확인해 주세요.\"", Show());
            // The failed check saves no licence, so the trial text remains.
            Assert.False(SaveData.GetOption(Setting.License));
            Assert.Contains("(무료체험 7/7일)", Show());
            Do("click BtnOk");
            Assert.False(Obj("Popup").activeSelf);
        }

        [Fact]
        public void LicencePanelOpensWithTheKeypadAndClosesAndEscapeOrExitQuits()
        {
            Host.Start("License");
            Do("wait 1", "click BtnLicense");
            Assert.True(Obj("Keypad").activeInHierarchy && Obj("NoLicense").activeInHierarchy);
            Assert.False(Obj("Licensed").activeSelf);
            Do("click BtnClose");
            Assert.False(Obj("License").activeSelf || Obj("Keypad").activeSelf || Obj("NoLicense").activeSelf);
            // Escape pressed after the panel is closed requests Application.Quit.
            Assert.Contains("Application.Quit", Do("key Escape", "wait 0.1"));
            Assert.True(Player.QuitRequested);

            Host.Start("License");
            Assert.Contains("Application.Quit", Do("wait 1", "click BtnExit"));
            Assert.True(Player.QuitRequested);
        }
    }
}
