/*
 * Drives lesson 61 through its three stages by sending host commands and searching Show's text
 * dump. Stage 0 is one gear pick, stage 1 is finding each character's missing gear, and stage 2 is
 * swapping the wrong gear. Open, ToStage1 and Clear build on one another, so each test replays the
 * lesson from the menu up to the stage it checks. They rely on fixed wait lengths to land after
 * each popup or narration step. Pick sends gear choices through the mission manager's raycast
 * answer check instead of a click. The last test reads the equip manager's stored name and
 * callback directly.
 */
using System;
using System.Reflection;
using Xunit;

namespace Tests
{
    /// <summary> Lesson 61, safety gear, started from the menu's button. </summary>
    public class SafetyTests : SceneTest
    {
        /// <summary>
        /// Kids and Gear are paired by index: Gear[i] is the gear the tests give Kids[i] in stage
        /// 1, so reordering either array breaks the loops that walk them together.
        /// </summary>
        static readonly string[] Kids = { "MinJi", "JaDoo", "DolDol", "YunSeok" }, Gear = { "Helmet", "Goggles", "Gloves", "Shoes" };

        /// <summary>
        /// Calls the mission manager's answer check on the item under SafetyItems, then waits half
        /// a second. It returns the joined command output, which tests search for sounds such as
        /// uncle_8.
        /// </summary>
        static string Pick(string item) => Do($"call SafetyMissionMgr SafetyMissionMgr.CheckAnswer_Raycast SafetyItems/{item}", "wait 0.5");

        /// <summary>
        /// True only when the object and every parent are active, so an item inside a hidden popup
        /// also reads as off.
        /// </summary>
        static bool On(string path) => Obj(path).activeInHierarchy;

        /// <summary> Menu, the lesson's button, then the script up to the stage-0 gear pick. </summary>
        static void Open()
        {
            Enter("Menu");
            // The 9-second wait carries the lesson up to the stage-0 gear pick that every caller
            // starts from.
            Do("click Canvas/Lesson_61", "wait 9");
        }

        /// <summary> Stage 0 done and the next popup confirmed: the stage-1 name tags are up. </summary>
        static void ToStage1()
        {
            Open();
            Pick("Helmet");
            // Helmet is the stage-0 answer. The confirm-popup test shows the button refusing
            // clicks 3 seconds after the pick and accepting them by 4.5, so the 5-second wait must
            // not shrink. The final 2.5 seconds bring up the name tags.
            Do("wait 5", "click Canvas/SafetyPopup/Screen/Button", "wait 2.5");
        }

        /// <summary> Picks a character's tag and the popup's button, and its missing gear when given. </summary>
        static string Clear(string kid, string gear)
        {
            Do($"click Characters/{kid}/NameTag", "wait 0.5", "click Canvas/SafetyPopup/Screen/Button");
            // A null gear is the stage-2 case, where confirming alone does the swap, so only a
            // wait is sent. The dump is taken before the 3-second wait that lets the next
            // character become pickable.
            return (gear == null ? Do("wait 0.5") : Pick(gear)) + Show() + Do("wait 3");
        }

        [Fact]
        public void Stage0WrongGearFailsAndTheNamedOneGoesOn()
        {
            Open();
            Assert.True(On("SafetyItems/Gloves/Effect"));
            Pick("Gloves");
            string screen = Show();
            Assert.Contains("AnswerAudio/Failed: playing failed", screen);
            Assert.Contains("SoundManager: playing uncle_8", screen);
            Assert.Contains("Characters/MinJi: animator A_Common_Wrong_Tea_01", screen);
            // A wrong pick leaves the item's highlight on, so the player can try again.
            Assert.True(On("SafetyItems/Gloves/Effect"));

            Pick("Helmet");
            screen = Show();
            Assert.Contains("AnswerAudio/Success: playing success", screen);
            Assert.Contains("SoundManager: playing uncle_1", screen);
            Assert.Contains("Characters/MinJi: animator A_Common_Correct_Tea_01", screen);
            // No Effect anywhere in the dump shows that the correct pick cleared every item
            // highlight.
            Assert.DoesNotContain("Effect", screen);
            Assert.DoesNotContain("SafetyPopup", screen);
            Do("wait 4");
            Assert.Contains("Screen/Text: \"친구들이 빠뜨린 장비를 찾아 주세요.\"", Show());
        }

        [Fact]
        public void Stage1FindsEachCharactersMissingGear()
        {
            ToStage1();
            foreach (string kid in Kids) Assert.True(On($"Characters/{kid}/NameTag"));
            // MinJi's hair is on, and the helmet pick later replaces it with the helmet.
            Assert.True(On("Characters/MinJi/Hair") && !On("Characters/JaDoo/Hair"));
            Assert.False(On("Characters/MinJi/Helmet"));

            Do("click Characters/MinJi/NameTag", "wait 0.5");
            string screen = Show();
            Assert.Contains("Screen/Text: \"민지에게 빠진 장비는 무엇일까요?\"", screen);
            // While the question popup is open, every name tag and highlight is hidden. Confirming
            // the popup then brings back the highlight for the missing item.
            Assert.DoesNotContain("NameTag", screen);
            Assert.DoesNotContain("Effect", screen);
            Do("click Canvas/SafetyPopup/Screen/Button");
            Assert.False(On("Canvas/SafetyPopup/Screen"));
            Assert.True(On("SafetyItems/Helmet/Effect"));

            // A wrong item plays the failure sound but changes nothing: the helmet stays
            // highlighted and off the character.
            Assert.Contains("playing uncle_8", Pick("Shoes") + Show());
            Assert.True(On("SafetyItems/Helmet/Effect") && !On("Characters/MinJi/Helmet"));
            screen = Pick("Helmet") + Show();
            Assert.True(On("Characters/MinJi/Helmet"));
            Assert.False(On("Characters/MinJi/Hair"));
            Assert.Contains("Dialogue/Text: \"민지, 안전모를 착용했어요!\"", screen);
            Assert.Contains("SoundManager: playing minji_1", screen);
            Assert.Contains("Characters/MinJi: animator A_Safety_MinJi_1", screen);
            Assert.DoesNotContain("Effect", screen);
            Do("wait 3");
            // Between characters no one is picked: gear picks do nothing.
            Assert.DoesNotContain("uncle_8", Pick("Shoes"));
            // A finished character's tag stays off, while the tags of characters still waiting
            // come back.
            Assert.False(On("Characters/MinJi/NameTag"));
            Assert.True(On("Characters/JaDoo/NameTag") && On("Characters/YunSeok/NameTag"));

            // Indices 1 to 3 finish the other three characters, each with the gear paired in the
            // arrays.
            for (int i = 1; i < 4; i++) Clear(Kids[i], Gear[i]);
            Do("wait 1");
            Assert.True(On("Characters/YunSeok/ShoeR") && On("Characters/DolDol/GloveL"));
            Assert.Contains("Screen/Text: \"이번에는 잘못 착용한 것을 안전 장비로 바꿔 주세요.\"", Show());
            Assert.DoesNotContain("NameTag", Show());
        }

        [Fact]
        public void Stage2SwapsTheWrongGearForTheSet()
        {
            ToStage1();
            for (int i = 0; i < 4; i++) Clear(Kids[i], Gear[i]);
            // With all four cleared, the same wait, confirm, wait sequence as stage 0 brings up
            // the stage-2 tags and every scarf.
            Do("wait 3", "click Canvas/SafetyPopup/Screen/Button", "wait 2.5");
            foreach (string kid in Kids) Assert.True(On($"Characters/{kid}/NameTag") && On($"Characters/{kid}/Scarf"));

            Do("click Characters/JaDoo/NameTag", "wait 0.5");
            Assert.Contains("\"자두의 목도리는 위험해요. 안전 조끼와 마스크로 바꿔 볼까요?\"", Show());
            string screen = Clear("JaDoo", null);
            Assert.False(On("Characters/JaDoo/Scarf"));
            Assert.True(On("Characters/JaDoo/Vest") && On("Characters/JaDoo/Mask"));
            // Only the picked character changes; the others keep their scarves.
            Assert.True(On("Characters/MinJi/Scarf"));
            Assert.Contains("SoundManager: playing jadoo_2", screen);
            Assert.Contains("Characters/JaDoo: animator A_Safety_JaDoo_2", screen);
            Assert.Contains("\"자두, 이제 안전 조끼와 마스크를 착용했어요!\"", screen);
            Assert.False(On("Characters/JaDoo/NameTag"));

            // Finishes the rest in an order different from Kids, so stage 2 is not tied to that
            // order.
            foreach (string kid in new[] { "MinJi", "DolDol", "YunSeok" }) Clear(kid, null);
            Do("wait 1.5");
            Assert.Contains("\"모두 안전 장비를 바르게 갖췄어요!\"", Show());
            Do("wait 8");
            Assert.StartsWith("scene Menu", Show());
        }

        [Fact]
        public void ConfirmPopupShowsItsTextButtonAfterNarrationAndGoesOn()
        {
            Open();
            Pick("Helmet");
            Do("wait 3");
            Assert.Contains("Screen/Text: \"친구들이 빠뜨린 장비를 찾아 주세요.\"", Show());
            Assert.Contains("SoundManager: playing uncle_2", Show());
            // Three seconds after the pick the button is visible but refuses clicks; by 4.5
            // seconds it accepts them.
            Assert.Contains("not clickable", Do("click Canvas/SafetyPopup/Screen/Button"));
            Do("wait 1.5");
            Assert.Contains("clicked", Do("click Canvas/SafetyPopup/Screen/Button"));
            Assert.False(On("Canvas/SafetyPopup/Screen"));
            // The name tags appear only some time after the popup closes, not at the click.
            Assert.False(On("Characters/DolDol/NameTag"));
            Do("wait 2.5");
            Assert.True(On("Characters/DolDol/NameTag"));
        }

        [Fact]
        public void SafetyEquipManagerKeepsCallbackAndEquipName()
        {
            Enter("61");
            Do("call SafetyEquipManager SafetyEquipManager.SetCurrectEquipName Goggles");
            SafetyEquipManager m = SafetyEquipManager.GetInstance();
            Assert.Equal("Goggles", m.currentEquipName);
            Action cb = () => { };
            m.SetCallback(cb);
            // _callback is private, so it is read by reflection. Assert.Same checks that the
            // stored delegate is the very instance passed in.
            Assert.Same(cb, typeof(SafetyEquipManager).GetField("_callback", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m));
        }
    }
}
