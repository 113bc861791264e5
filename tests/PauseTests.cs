/*
 * Checks the pause menu opened by the right controller's One or Two button, in the Menu scene and
 * in lesson 51. Pausing sets time scale 0 and silences the narration, and resuming restores both.
 * The end, setting and menu buttons act through the Pop_ panels. The stored isStop value, 1 or 2,
 * decides whether the buttons open the menu at all. The last two tests cover a lesson button's
 * pointer flip and its press pulse.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PauseTests : SceneTest
    {
        /// <summary>
        /// Pop, End and Set end with '/' so a button name can be appended; Shown trims that slash
        /// to check the panel itself.
        /// </summary>
        const string Menu = "PauseMenu/Pause_Menu", Pop = Menu + "/Pop_pause/", End = Menu + "/Pop_end/", Set = Menu + "/Pop_setting/";
        const string Ray = "RightController/Rays/ControllerRayInteractor", Lesson = "Canvas/Lesson_51";

        static bool Shown(string path) => Obj(path.TrimEnd('/')).activeInHierarchy;

        static void PauseInMenu()
        {
            Enter("Menu");
            // The press comes 2.5 s after entering Menu, since a press 1 s in is ignored, as the
            // next test shows.
            Do("wait 2.5", "ovr One RTouch", "wait 1");
        }

        /// <summary> From the menu into lesson 51, paused while its first narration plays (returned). </summary>
        static string PauseInLesson()
        {
            Enter("Menu");
            Do("wait 2", "click " + Lesson);
            // Polls in 0.1 s waits, at most 100 times (10 s), until a narration is playing, then
            // keeps that line to compare after resuming.
            for (int i = 0; i < 100 && !Show().Contains("SoundManager: playing"); i++) Do("wait 0.1");
            string narr = Show().Split('\n').First(l => l.StartsWith("SoundManager: playing"));
            Do("ovr One RTouch", "wait 0.6");
            return narr;
        }

        [Fact]
        public void AOrBPausesALessonOverItsCanvasAndTheNextPressResumes()
        {
            string narr = PauseInLesson();
            string paused = Show();
            Assert.StartsWith("scene 51, time scale 0", paused);
            Assert.Contains(Menu + ": alpha 1", paused);
            Assert.DoesNotContain("SoundManager: playing", paused);
            Assert.True(Obj(Ray).activeSelf);
            // In a lesson the menu sits at the Canvas position offset by (0,0.7,0.2).
            Assert.True(Obj("PauseMenu").transform.position == Obj("Canvas").transform.position + new Vector3(0, 0.7f, 0.2f));

            string log = Do("ovr Two RTouch", "wait 0.1");
            string resumed = Show();
            Assert.Contains("time scale 1", resumed);
            Assert.Contains(narr, resumed);
            Assert.False(Obj(Ray).activeSelf);
            log += Do("wait 0.5");
            Assert.False(Shown(Menu));

            // The paused narration has not ended: its step ends a second after it plays out.
            Assert.DoesNotContain("nCurIdx : 3", log + Do("wait 0.8"));
            // The log is kept from the moment of resuming: no step 3 by 1.4 s, then step 3 by 2.4
            // s.
            Assert.Contains("nCurIdx : 3", Do("wait 1"));
        }

        [Fact]
        public void PressesWhileFadedOrInTransitionAreIgnoredAndMenuPausesAtAFixedPlace()
        {
            Enter("Menu");
            Do("wait 1", "ovr One RTouch", "wait 1.5");
            Assert.False(Shown(Menu));
            // A One press 1 s into Menu did nothing. Here One opens the menu, and Two pressed 0.2
            // s later, while it opens, is ignored.
            Do("ovr One RTouch", "wait 0.2", "ovr Two RTouch", "wait 0.5");
            Assert.StartsWith("scene Menu, time scale 0", Show());
            // In Menu the panel sits at the fixed point (0.55,1,3.95), and the controller ray
            // stays off.
            Assert.True(Obj("PauseMenu").transform.position == new Vector3(0.55f, 1, 3.95f));
            Assert.False(Obj(Ray).activeSelf);
            // Two closes the menu, and One pressed 0.1 s later is ignored.
            Do("ovr Two RTouch", "wait 0.1", "ovr One RTouch", "wait 1");
            Assert.False(Shown(Menu));
            Assert.StartsWith("scene Menu, time scale 1", Show());
        }

        [Fact]
        public void MenuButtonStopsSoundFadesLoadsMenuAndThePauseWorksAgain()
        {
            PauseInLesson();
            // Btn_menu restores time scale 1, deactivates SoundManager and starts a fade. Menu
            // loads between 2.9 and 3.1 s after the click, and SoundManager returns with every
            // source silent.
            Assert.Contains("clicked", Do("click " + Pop + "Btn_menu", "wait 0.5"));
            Assert.StartsWith("scene 51, time scale 1", Show());
            Assert.False(Obj("SoundManager").activeSelf);
            Assert.True(OVRScreenFadeCustom.instance.getAlpha() > 0);
            Do("wait 2.4");
            Assert.True(Shown(Menu));
            Do("wait 0.2");
            Assert.StartsWith("scene Menu, time scale 1", Show());
            Assert.False(Shown(Menu));
            Do("wait 2.5");
            Assert.True(Obj("SoundManager").activeSelf);
            Assert.All(Obj("SoundManager").GetComponents<AudioSource>(), a => Assert.False(a.isPlaying));
            Do("ovr One RTouch", "wait 1");
            Assert.Contains(Menu + ": alpha 1", Show());
        }

        [Fact]
        public void EndPopupOpensClosesResetsOnReopenAndYesQuits()
        {
            PauseInMenu();
            Do("click " + Pop + "Btn_end");
            Assert.True(Shown(End));
            Assert.False(Shown(Pop));
            Do("click " + End + "Btn_no");
            Assert.False(Shown(End));
            Assert.True(Shown(Pop));

            // Resuming and pausing again while the end popup is open reopens on Pop_pause, not
            // Pop_end.
            Do("click " + Pop + "Btn_end", "ovr Two RTouch", "wait 1", "ovr One RTouch", "wait 1");
            Assert.True(Shown(Pop));
            Assert.False(Shown(End));
            Assert.Contains("Application.Quit", Do("click " + Pop + "Btn_end", "click " + End + "Btn_yes"));
            Assert.True(Player.QuitRequested);
        }

        [Fact]
        public void SettingToggleFlipsOnlyCloseDropsSaveOffStores2AndDisablesAB()
        {
            PauseInMenu();
            Assert.Equal(1, PlayerPrefs.GetInt("isStop"));
            // Btn_stop only flips the image. Closing discards the change, so isStop stays 1 and
            // reopening shows setting_on.
            Do("click " + Pop + "Btn_setting", "wait 0.1", "click " + Set + "Btn_stop");
            Assert.Contains(Set + "Btn_stop: image setting_off", Show());
            Assert.Equal(1, PlayerPrefs.GetInt("isStop"));
            Do("click " + Set + "Btn_close", "click " + Pop + "Btn_setting", "wait 0.1");
            Assert.Contains(Set + "Btn_stop: image setting_on", Show());

            // Saving the off state stores 2 and closes the settings panel. Two then leaves the
            // game paused, and after re-entering Menu, One no longer opens the menu.
            Do("click " + Set + "Btn_stop", "click " + Set + "Btn_save");
            Assert.Equal(2, PlayerPrefs.GetInt("isStop"));
            Assert.False(Shown(Set));
            Do("ovr Two RTouch", "wait 1");
            Assert.StartsWith("scene Menu, time scale 0", Show());

            PauseInMenu();
            Assert.Equal(2, PlayerPrefs.GetInt("isStop"));
            Assert.False(Shown(Menu));
        }

        [Fact]
        public void SavingOnAgainStores1AndResumeLetsAOpenIt()
        {
            PauseInMenu();
            Do("click " + Pop + "Btn_setting", "wait 0.1", "click " + Set + "Btn_stop", "click " + Set + "Btn_save",
                "click " + Pop + "Btn_setting", "wait 0.1");
            Assert.Contains(Set + "Btn_stop: image setting_off", Show());
            // Saving on again stores 1, and after Btn_resume, One opens the menu once more.
            Do("click " + Set + "Btn_stop", "click " + Set + "Btn_save", "click " + Pop + "Btn_resume", "wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("isStop"));
            Assert.False(Shown(Menu));
            Do("ovr One RTouch", "wait 1");
            Assert.True(Shown(Menu));
        }

        [Fact]
        public void PointingFlipsALessonButtonLeavingResetsAndPressingPulses()
        {
            Enter("Menu");
            // Within 0.6 s the enter call flips the button so Back shows lesson_51_back, and the
            // exit call hides Back at once.
            Do("wait 2", $"call {Lesson} MenuPointer.OnPointerEnter null", "wait 0.6");
            Assert.Contains(Lesson + "/Back: image lesson_51_back", Show());
            Do($"call {Lesson} MenuPointer.OnPointerExit null");
            Assert.False(Shown(Lesson + "/Back"));

            Transform button = Obj(Lesson).transform;
            Image image = Obj(Lesson).GetComponent<Image>();
            // A click shrinks the button below 0.97 and drops blue under 0.3 by 0.2 s. It swells
            // past 1.05 by 0.5 s and is back to scale one and blue 1 by 1 s.
            Do("click " + Lesson, "wait 0.2");
            Assert.True(button.localScale.x < 0.97f && image.color.b < 0.3f);
            Do("wait 0.3");
            Assert.True(button.localScale.x > 1.05f);
            Do("wait 0.5");
            Assert.True(button.localScale == Vector3.one && image.color.b == 1);
        }

        [Fact]
        public void LeavingMidFlipStopsItWithTheFrontWhole()
        {
            Enter("Menu");
            // Leaving 0.1 s into the flip stops it with Front at full scale and Back hidden.
            Do("wait 2", $"call {Lesson} MenuPointer.OnPointerEnter null", "wait 0.1", $"call {Lesson} MenuPointer.OnPointerExit null", "wait 0.5");
            Assert.True(Obj(Lesson + "/Front").transform.localScale == Vector3.one);
            Assert.False(Shown(Lesson + "/Back"));
        }
    }
}
