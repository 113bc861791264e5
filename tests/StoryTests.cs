/*
 * Plays story lessons 31, 41, 71 and 72 and the intro scene, checking animator states, turns,
 * positions and active objects at set times. Lesson opens a lesson from the menu. Until polls in
 * 0.1-second steps until the script log shows the wanted step index, so asserts are pinned to a
 * step instead of a total delay. Yaw and Off read the live transform, while animator and sound
 * lines come from Show's dump.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StoryTests : SceneTest
    {
        /// <summary> Opens the lesson from the menu and waits for its step. </summary>
        static void Lesson(string id, int step)
        {
            Enter("Menu");
            Do("click Canvas/Lesson_" + id);
            // The step's start time need not be known in advance: Until waits for its log line.
            Until("nCurIdx : " + step);
        }

        static string Until(string log)
        {
            string o = "";
            // Joins every wait's output, so a line printed during any single step is still found.
            // After 100 steps, about 10 seconds, the assert fails and shows the gathered text.
            for (int i = 0; i < 100 && !o.Contains(log); i++) o += Do("wait 0.1");
            Assert.Contains(log, o);
            // Returns all gathered output so callers can check other lines logged on the way.
            return o;
        }

        static bool On(string path) => Obj(path).activeInHierarchy;
        /// <summary>
        /// Local yaw in degrees within 0 to 360, so a turn to the left reads as 315 rather than
        /// -45.
        /// </summary>
        static float Yaw(string path) => Obj(path).transform.localRotation.eulerAngles.y;
        /// <summary>
        /// World distance from the given point; 0 means the object stands exactly there.
        /// </summary>
        static float Off(string path, float x, float y, float z) => (Obj(path).transform.position - new Vector3(x, y, z)).magnitude;

        [Fact]
        public void Story03TeacherAppearsAndJadooTurnsForQuizAndCorrect()
        {
            Lesson("31", 2);
            Assert.True(On("Characters/Teacher"));
            // Step 3 must not begin within 1.8 seconds of step 2; Until then waits for it.
            Assert.DoesNotContain("nCurIdx : 3", Do("wait 1.8"));
            Until("nCurIdx : 3");
            Assert.Contains("Characters/JaDoo: animator A_0301_Story02_JA_06", Show());
            Do("wait 0.9");
            // The 1.0 is a tolerance in degrees: 0.9 seconds after step 3 JaDoo has turned to 315.
            Assert.Equal(315, Yaw("Characters/JaDoo"), 1.0);
            Until("nCurIdx : 4");
            Assert.Contains("Characters/JaDoo: animator A_Common_Correct_JA_01", Show());
            Do("wait 1.1");
            Assert.Equal(55, Yaw("Characters/JaDoo"), 0.5);
            Do("wait 4");
            Assert.StartsWith("scene Menu", Show());
        }

        [Fact]
        public void Story04ChildrenSitIdleWhenTheSceneStarts()
        {
            Enter("Menu");
            Do("click Canvas/Lesson_41", "wait 3");
            string screen = Show();
            foreach (string c in new[] { "JaDoo: animator A_Common_Sit_JA_Idle", "MinJi: animator A_Common_Sit_MIN_Idle", "DolDol: animator A_Common_Sit_DOL_Idle", "YunSeok: animator A_Common_Sit_YUN_Idle" })
                Assert.Contains("Characters/" + c, screen);
            // Three seconds in, each child shows its sitting idle state and nothing is reported
            // paused.
            Assert.DoesNotContain("paused", screen);
        }

        [Fact]
        public void ASecondLessonPickedFromTheMenuPlaysItsStepsToTheEnd()
        {
            Enter("Menu");
            // Sixteen seconds lets lesson 41 end and return to the menu, so a second lesson can be
            // picked from it.
            Do("click Canvas/Lesson_41", "wait 16");
            Assert.Equal("Menu", Player.ActiveScene);
            Do("click Canvas/Lesson_31");
            string output = Until("nCurIdx : 4");
            Assert.Contains("nCurIdx : 2", output);
            // The second lesson must reach step 4 with no inactive line in its log, then return to
            // the menu again.
            Assert.DoesNotContain("inactive", output);
            Do("wait 5.5");
            Assert.Equal("Menu", Player.ActiveScene);
        }

        [Fact]
        public void Story07_1DoldolBumpsYunseokWhoIsMovedThenTheQuizAnimationFollows()
        {
            Lesson("71", 2);
            Do("wait 0.5");
            // Half a second into step 2, DolDol is still on his way to (0.5, 0, 4), between 0.2
            // and 2.5 units from it.
            Assert.InRange(Off("Characters/DolDol", 0.5f, 0, 4), 0.2f, 2.5f);
            Until("nCurIdx : 3");
            // The 3 is a precision in decimal places: by step 3 he stands exactly on the point.
            Assert.Equal(0, Off("Characters/DolDol", 0.5f, 0, 4), 3);
            string screen = Show();
            Assert.Contains("DolDol: animator A_0701_Story02_Dol_01", screen);
            Assert.Contains("MinJi: animator A_0701_Story01_Min_02", screen);
            Assert.Contains("YunSeok: animator A_0701_Story04_Yun_03", screen);
            Until("nCurIdx : 4");
            // YunSeok has been moved to (-3.5, 0, 5) and turned to face 90 degrees.
            Assert.Equal(0, Off("Characters/YunSeok", -3.5f, 0, 5), 3);
            Assert.Equal(90, Yaw("Characters/YunSeok"), 0.5);
            Until("nCurIdx : 5");
            // The trailing space keeps state names that only start with JaDoo_Idle from matching.
            Assert.Contains("JaDoo: animator JaDoo_Idle ", Show());
            Do("wait 1.1");
            Assert.Contains("JaDoo: animator A_0701_Story02_JA_04", Show());
            Assert.True(On("LoadingBG"));
        }

        [Fact]
        public void Story07_2WaterOnTheWoundThenTheBandageThenSelectAndBlood()
        {
            Lesson("72", 3);
            Assert.True(On("Knee/Injury") && On("Knee/Wound") && On("Knee/BandageBox"));
            Assert.False(On("Select1"));
            // Tipping the bottle upside down starts the pour. After 1.5 seconds the gauge is about
            // half full, so a full pour takes about 3 seconds.
            Do("turn WaterBottle 180 0 0", "wait 1.5");
            Assert.Contains("WaterBottle: playing water", Show());
            Assert.Contains("WaterBottle/Stream: particles playing", Show());
            Assert.InRange(Obj("Gauge").GetComponent<Image>().fillAmount, 0.4f, 0.6f);
            string o = Do("wait 2.4");
            // Exactly one NextScript line shows that finishing the pour advances the script only
            // once.
            Assert.Single(o.Split("\n"), l => l == "Call NextScript");
            Assert.False(On("Knee/Wound") || On("Knee/Injury") || On("WaterBottle/Water") || On("TimerCanvas"));
            Assert.Contains("Audio_praise: playing praise", Show());
            // Step 4 arrives and, over the next 2 seconds, step 5 does not, because it waits for
            // the bandage.
            Assert.DoesNotContain("nCurIdx : 5", Until("nCurIdx : 4") + Do("wait 2"));
            Assert.True(On("Knee/Bandage") && On("Knee/BandageGuide"));
            // Moving the bandage onto the knee swaps it for the bandaged knee and shows the blood.
            Do("move Knee/Bandage 0 0.3 1", "wait 0.1");
            Assert.True(On("Knee/BandagedKnee") && On("Knee/Blood"));
            Assert.False(On("Knee/Bandage") || On("Knee/BandageBox"));
            Assert.Contains("Audio_bandage: playing bandage", Show());
            Until("nCurIdx : 5");
            Assert.True(On("Select1") && On("Select2"));
            Until("nCurIdx : 6");
            Assert.False(On("Select1") || On("Select2"));
            Do("wait 2.8");
            Assert.True(On("Knee/Blood"));
            Do("wait 0.3");
            // The blood hides between 2.8 and 3.1 seconds after step 6 begins.
            Assert.False(On("Knee/Blood"));
        }

        [Theory]
        [InlineData("120 0 0")]
        [InlineData("0 0 0")]
        public void TurningTheBottleAwayStopsTheWaterAndStartsTheCountAgain(string away)
        {
            Lesson("72", 3);
            Do("turn WaterBottle 180 0 0", "wait 2", "turn WaterBottle " + away, "wait 0.1");
            Assert.DoesNotContain("WaterBottle", Show());
            // Either away angle stops the stream and empties the gauge. The next pour then needs
            // its full time: 2 seconds is not enough, 3.1 is.
            Assert.Equal(0, Obj("Gauge").GetComponent<Image>().fillAmount);
            Assert.DoesNotContain("성공", Do("turn WaterBottle 180 0 0", "wait 2"));
            Assert.Contains("성공", Do("wait 1.1"));
        }

        [Fact]
        public void IntroJadooWaitsThenPlaysWalksAndSetsHisFlag()
        {
            Enter("Intro");
            Do("wait 2.9");
            Assert.DoesNotContain("JaDoo", Show());
            Do("wait 0.2");
            // JaDoo's animation starts between 2.9 and 3.1 seconds after the scene is entered.
            Assert.Contains("Characters/JaDoo: animator A_0001_Story01_JA_01", Show());
            Assert.Contains("stop", Do("wait 2"));
            // Once the animation reports stop, bAnimate is set, and 0.8 seconds later he stands at
            // the end of his walk.
            Assert.True((bool)Obj("Characters/JaDoo").GetComponent<Animator>().parameters["bAnimate"]);
            Do("wait 0.8");
            Assert.Equal(0, Off("Characters/JaDoo", 11.5f, 0.153f, -5.8f), 3);
        }
    }
}
