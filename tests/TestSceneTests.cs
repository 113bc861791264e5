/*
 * Exercises helper components of the Test scene, the Trailer scene's camera and JSON dictionary
 * serialization. The first tests drive InteractionControl's quiz, OX and dialogue panels through
 * TestUI buttons and direct CallQuiz and CallMultiQuiz calls. Later tests reach QuizManager,
 * DialogueSystem, TestLog and AniTest through the host's call command and read their state back
 * from Show's dump. The last test loads Trailer from Test and checks that TestLog outlives the
 * load while Test's own objects do not.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TestSceneTests : SceneTest
    {
        [Fact]
        public void TestButtonsOpenQuizOxLineAndDialogueBoxThroughInteractionControl()
        {
            Enter("Test");
            Do("wait 1", "click TestUI/Btn1", "wait 1");
            Assert.Contains("Canvas/Quiz/Question: \"화재가 발생 했어요! 불이 난 것을 발견하면 어떻게 해야 할까요?\"", Show());
            Assert.Contains("Canvas/Quiz/Answer2/Text: \"불이야! 하고 큰소리로 외쳐요.\"", Show());
            // The fire quiz has only two answers, so the third answer slot stays hidden.
            Assert.False(Obj("Canvas/Quiz/Answer3").activeSelf);
            bool answered = false;
            // Choices are split on '|'. Answer "3" matches the Answer3 button, whose click runs
            // the callback.
            InteractionControl.GetInstance().CallQuiz("q", "a|b|c", "3", 0, () => answered = true);
            Do("wait 0.1", "click Canvas/Quiz/Answer3");
            Assert.True(answered);
            Do("click TestUI/Btn2", "wait 1");
            Assert.Contains("Canvas/OX/Question: \"화재신고 전화 번호는 911이다.\"", Show());
            // Opening the OX panel hides the quiz panel, and the dialogue box later hides the OX
            // panel the same way.
            Assert.False(Obj("Canvas/Quiz").activeSelf);
            Do("click TestUI/Btn3", "wait 1");
            Assert.Contains("Canvas/Dialogue/Text: \"알코올램프가 넘어졌어! 어떡해!\"", Show());
            Assert.Contains("Canvas/Dialogue/Portrait: image portrait_민지", Show());
            Assert.False(Obj("Canvas/OX").activeSelf);
            Do("click TestUI/Btn3_off", "wait 1.2");
            Assert.False(Obj("Canvas/Dialogue").activeSelf);
            Do("click TestUI/Btn3_on", "wait 1.2");
            Assert.Contains("Canvas/Dialogue: alpha 1", Show());
            // Btn3_off hides the box within 1.2 seconds. Btn3_on brings it back fully opaque but
            // with no text line.
            Assert.DoesNotContain("Canvas/Dialogue/Text", Show());
        }

        [Fact]
        public void AMultiQuizOpenedByTheLastOnesCallbackStaysOpen()
        {
            Enter("Test");
            InteractionControl.GetInstance().CallMultiQuiz("q1", "a|b|c|d", "1", 0,
                () => InteractionControl.GetInstance().CallMultiQuiz("q2", "a|b|c|d", "2", 0, null));
            Do("wait 0.1", "click Canvas/MultiQuiz/Panel/Grid/Choice1", "wait 1.5");
            Assert.Contains("Canvas/MultiQuiz/Panel/Question: \"q2\"", Show());
        }

        [Fact]
        public void QuizManagerShowsFireQuizAndExampleOxQuiz()
        {
            Enter("Test");
            Do("wait 1.1");
            Assert.Contains("QuizManager/Quiz/Question: \"화재가 발생 했어요! 불이 난 것을 발견하면 어떻게 해야 할까요?\"", Show());
            Assert.False(Obj("QuizManager/Quiz/Answer3").activeSelf);
            Do("click QuizManager/Quiz/Answer1");
            // Answer1 gets the X image and the quiz stays open; Answer2 gets O, and about two
            // seconds later the quiz closes.
            Assert.Contains("QuizManager/Quiz/Answer1/X: image X", Show());
            Do("click QuizManager/Quiz/Answer2");
            Assert.Contains("QuizManager/Quiz/Answer2/O: image O", Show());
            Do("wait 2.1");
            Assert.False(Obj("QuizManager/Quiz").activeSelf);

            // Entry 9 is a quiz of typ 102, which QuizManager's typ 3 and 4 cases do not open.
            Do("call QuizManager QuizManager.Btn_ExampleQuiz 9", "wait 0.1");
            // The open sound still plays although neither panel opens.
            Assert.Contains("QuizManager/EffectAudio: playing quiz_open", Show());
            Assert.False(Obj("QuizManager/Quiz").activeSelf || Obj("QuizManager/OX").activeSelf);

            Do("click TestUI/EX_Data", "wait 0.1");
            Assert.Contains("QuizManager/OX/Question: \"화재신고 전화 번호는 911이다.\"", Show());
            Assert.Contains("QuizManager/NarrAudio: playing na_51_10_05", Show());
            Do("click QuizManager/OX/O", "wait 0.5");
            // Clicking O marks it wrong with X_mark, and clicking X gets O_mark. Each mark shows
            // half a second after the click.
            Assert.Contains("QuizManager/OX/X_mark: image X_mark", Show());
            Do("wait 1.1", "click QuizManager/OX/X", "wait 0.5");
            Assert.Contains("QuizManager/OX/O_mark: image O_mark", Show());
            Do("wait 1.6");
            Assert.False(Obj("QuizManager/OX").activeSelf);
        }

        [Fact]
        public void DialogueSystemShowsLinesAndJsonManagerLoadsScript51()
        {
            Enter("Test");
            Do("wait 0.1");
            Jsondata[] script = Obj("DialogueSystem").GetComponent<JsonManager>().data.parents;
            // Entry 1 of the loaded parents carries special1 "51", showing that this script was
            // loaded by the 0.1-second mark.
            Assert.Equal("51", script[1].special1);

            // With a speaker and a line, CallNarr shows the line and that speaker's portrait and
            // plays no sound. A second speaker name gets the different, fixed portrait checked
            // below.
            Do("call DialogueSystem DialogueSystem.CallNarr 민지 안녕");
            Assert.Contains("DialogueSystem/Box/Text: \"안녕\"", Show());
            Assert.Contains("DialogueSystem/Box/Portrait: image portrait_민지", Show());
            Assert.DoesNotContain("DialogueSystem: playing", Show());
            Do("call DialogueSystem DialogueSystem.CallNarr 누구 안녕");
            Assert.Contains("DialogueSystem/Box/Portrait: image portrait_자두", Show());

            // A lone number indexes the loaded script: entry 2's text, portrait and narration
            // sound are used.
            Do("call DialogueSystem DialogueSystem.CallNarr 2");
            Assert.Contains($"DialogueSystem/Box/Text: \"{script[2].text}\"", Show());
            Assert.Contains("DialogueSystem/Box/Portrait: image portrait_" + script[2].charName, Show());
            Assert.Contains("DialogueSystem: playing " + script[2].narr, Show());
        }

        [Fact]
        public void TestLogShowsForTwoSecondsAndANewMessageRestartsTheTime()
        {
            Enter("Test");
            Do("call TestLog TestLog.Log first", "wait 1.5");
            Assert.Contains("TestLog/Text: \"first\"", Show());
            // The second message comes 1.5 seconds after the first and is still shown a second
            // later, past the first's two seconds, so the timer restarted.
            Do("call TestLog TestLog.Log second", "wait 1");
            Assert.Contains("TestLog/Text: \"second\"", Show());
            Do("wait 1.2");
            // It is gone 2.2 seconds after the second message.
            Assert.DoesNotContain("TestLog/Text", Show());
        }

        [Fact]
        public void AniTestStartsJStory1AtFrame10AndLogsFrameCounts()
        {
            Enter("Test");
            // 0.06666667 is 10 / 150, the start frame over JStory1's 150 frames; a second later
            // the normalized time has reached 0.27.
            Assert.Equal("0.06666667", Do("wait 0.1", "call AniTest AniTest.AniPlay").Trim());
            Do("wait 1");
            Assert.Contains("AniTest: animator JStory1 0.27", Show());
            Assert.Equal("150", Do("call AniTest AniTest.GetLengthByName JStory1").Trim());
            // An unknown clip name gives 0.
            Assert.Equal("0", Do("call AniTest AniTest.GetLengthByName Missing").Trim());
        }

        [Fact]
        public void TrailerCameraTurnsThroughFiveYawSteps()
        {
            Enter("Trailer");
            Transform cam = Obj("Main Camera").transform;
            // The frame that loaded the scene ran its first 1/60 s.
            foreach ((string wait, float x, float y) in new (string, float, float)[] { ("1.98", 0, 324), ("1", 0, 335), ("2.5", 0, 22.5f), ("5", 0, 130), ("4", 6.6f, 180) })
            {
                Do("wait " + wait);
                // The 0.5 is a tolerance in degrees on the local Euler angles.
                Assert.Equal(x, cam.localEulerAngles.x, 0.5);
                Assert.Equal(y, cam.localEulerAngles.y, 0.5);
            }
        }

        [Fact]
        public void SerializationRoundTripsADictionaryAndDropsUnpairedEntries()
        {
            var dict = new Dictionary<string, int> { ["fire"] = 119, ["police"] = 112, ["911"] = 0 };
            string json = JsonUtility.ToJson(new Serialization<string, int>(dict));
            // The round trip keeps all three pairs, including the 0 value.
            Assert.Equal(dict, JsonUtility.FromJson<Serialization<string, int>>(json).ToDictionary());

            var pairs = JsonUtility.FromJson<Serialization<int, string>>("{\"keys\":[1,2,3],\"values\":[\"a\",\"b\"]}").ToDictionary();
            // With three keys and two values, key 3 has no partner and is dropped instead of
            // failing.
            Assert.Equal(new Dictionary<int, string> { [1] = "a", [2] = "b" }, pairs);
        }

        [Fact]
        public void DontDestroyObjKeepsTestLogAcrossASceneLoad()
        {
            Enter("Test");
            // After the load, TestLog still accepts a call and shows its text, while TestUI from
            // the Test scene is gone.
            Do("wait 1", "call Managers ScenesManager.LoadScene Trailer -", "wait 3", "call TestLog TestLog.Log kept");
            Assert.StartsWith("scene Trailer", Show());
            Assert.Contains("TestLog/Text: \"kept\"", Show());
            Assert.Null(Obj("TestUI"));
        }
    }
}
