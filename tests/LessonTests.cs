/*
 * Plays lesson 51 by script and checks its steps, quizzes, speech, characters, popups, notices and
 * sounds. Play holds the answers and actions from step 5 on. Tab enters scene 51, presses Tab and
 * plays the first n commands, so other test classes can begin mid-lesson. See runs commands,
 * matches screen text or object state, and returns the step indices logged as "nCurIdx".
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LessonTests : SceneTest
    {
        /// <summary>
        /// Both begin with ';' so they append to a command string, and the choice or answer number
        /// follows them.
        /// </summary>
        const string G = ";click Grid/Choice", A = ";click Quiz/Answer";
        // From Tab (step 5): the answers, then the actions; Tab(n) stops at step 26 (9), 27 (10), 28 (12), 30 (18), 31 (21).
        internal static readonly string[] Play = ("wait 9.3" + A + "2;wait 5.2" + A + "2;wait 3.2;click OX/X;wait 5.3" + G + 1 + G + 4
            + ";wait 31.5;call FireAlarm FirePlugButton.Select;wait 1.1;call FireExtinguisher FireExtinguisher.Select;wait 1.1"
            + ";call Nozzle ParticleSystem.Play;wait 0.3;move FireExtinguisher 1.5 0.5 0.5;wait 1.3"
            + ";call GasValve1 Gasstove_Valve.Select;call GasValve2 Gasstove_Valve.Select;wait 1.1"
            + ";move Plug1 2.7 0.3 0.5;move Plug2 2.9 0.3 0.5;wait 0.1;call Switch SwitchObject.OnSwitch").Split(';');

        /// <summary>
        /// Each Play element is one command, and "key Tab" runs first. Tab(9), for example, runs
        /// through "click Grid/Choice4" and leaves "wait 31.5" for the caller.
        /// </summary>
        internal static void Tab(int n) { Enter("51"); Do(Play.Take(n).Prepend("key Tab").ToArray()); }

        // Runs commands, returns steps started; each part matches the screen or "@path" is active and enabled; "!" negates.
        internal static string See(string commands, params string[] parts)
        {
            // The commands run before the screen is read, so every part is checked against the
            // state they leave.
            string log = Do(commands.Split(';')), screen = Show();
            foreach (string p in parts)
            {
                string q = p.TrimStart('!');
                GameObject g = q[0] == '@' ? Obj(q.Substring(1)) : null;
                // An "@" part passes when its object is active in the hierarchy and its first
                // Behaviour is enabled; an object with no Behaviour also passes. Any other part is
                // a regex on the screen. A leading '!' means the check must fail instead.
                Assert.Equal(q == p, g ? g.activeInHierarchy && g.GetComponents<Behaviour>().Take(1).All(b => b.enabled) : Regex.IsMatch(screen, q));
            }
            // Joins with spaces the numbers from "Error: nCurIdx : N" lines only, so a run that
            // starts no step returns "".
            return string.Join(" ", Regex.Matches(log, @"Error: nCurIdx : (\d+)").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void PlaybackFromMenuAndFromTab()
        {
            Enter("Menu");
            // Together the two runs must log steps 1 to 31 in order. The first opens the lesson,
            // and the second plays every Play command but the first wait, ending back in the Menu
            // scene.
            string steps = See("wait 2;click Lesson_51;wait 1", "fade 0.5") + " " + See("wait 19.5;" + string.Join(";", Play.Skip(1)) + ";wait 5.5", "^scene Menu");
            Assert.Equal(string.Join(" ", Enumerable.Range(1, 31)), steps);
            Tab(0);
            // Tab(0) runs only "key Tab": step 5 starts within 2.9 s with its notice, and step 6
            // starts 0.2 s later.
            Assert.Equal("5", See("wait 2.9", "Notice/Text: \"안전마개로"));
            Assert.Equal("6", See("wait 0.2"));
        }

        [Fact]
        public void Speech()
        {
            Enter("Menu");
            See("click Lesson_51;wait 5.3", "\"오늘.{5,15}\"\n.*portrait_선생님");
            Assert.Equal("3", See("wait 3.3", "넘어졌어! 어떡해!\"\n.*portrait_민지", "!playing na"));
            Assert.Equal("4", See("wait 1.8", "A_51_Surprise 1.02 paused"));
        }

        [Fact]
        public void Quiz()
        {
            Tab(0);
            // An answer clicked 7.5 s in is refused as not clickable.
            Assert.Contains("not clickable", Do("wait 7.5", A.Substring(1) + 1));
            // A wrong answer marks X, plays the wrong sounds and hides Interactors. The right one
            // marks O, and 1.1 s later step 9 starts with Interactors back but the controller ray
            // still off.
            See("wait 1.8" + A + 1, "Answer1/X:", "quiz_wrong\n.*voice_wrong", "!@Interactors");
            Assert.Equal("", See("wait 1.5" + A + 2, "Answer2/O:"));
            Assert.Equal("9", See("wait 1.1", "@Interactors", "!@ControllerRayInteractor"));
            See("wait 2.5", "Answer2/Text", "!Answer3");
        }

        [Fact]
        public void OXQuiz()
        {
            Tab(4);
            See("wait 3.2;click OX/O", "X_mark:");
            Assert.Equal("", See("wait 1.6;click OX/X", "O_mark:"));
            Assert.Equal("12 13", See("wait 3.3", "!@Canvas/OX"));
        }

        [Fact]
        public void MultiQuiz()
        {
            Tab(7);
            See(G + 2 + G + 1 + G + 1 + ";wait 0.9", "Choice2/X:", "Choice1/O2:", "!Choice5");
            See("wait 0.2", "!/X:");
            Assert.Equal("14", See(G.Substring(1) + "4;wait 1.1", "!Choice"));
        }

        [Fact]
        public void Characters()
        {
            Tab(9);
            // {2} requires two animator lines showing Surprise paused at 1.02.
            See("wait 5.3", "(Surprise 1.02 paused\n.*){2}");
            Assert.Equal("16 17", See("wait 3.2", "A_51_Point 0.52 paused\n.*Tea_02 [.0-9]+\n"));
            const string C = ";call CharacterManager CharacterManager.";
            See("wait 1", "@MinJi/Effect");
            See("wait 3" + C + "LookatPlayer_All CenterEyeAnchor" + C + "LookatPlayer 민지 OVRCameraRig" + C + "PlayAnimation 3 -", "!@MinJi/Effect");
            // After the look-at calls, MinJi's yaw is 158.2 and the Teacher's 201.8, the Canvas is
            // at z 2, and nAniNo holds the 3 passed to PlayAnimation.
            Assert.Equal(2, Obj("Canvas").transform.position.z);
            Assert.Equal(158.2, Obj("MinJi").transform.eulerAngles.y, 1);
            Assert.Equal(201.8, Obj("Teacher").transform.eulerAngles.y, 1);
            Assert.Equal(3, Obj("Teacher").GetComponent<Animator>().parameters["nAniNo"]);
            Do(C.Substring(1) + "PlayAniAtFrame_5 A_51_Point 15");
            // Frame 15 shows as 0.25 on MinJi's A_51_Point line.
            Assert.Contains("MinJi: animator A_51_Point 0.25", Show());
        }

        [Fact]
        public void PopupsNoticeAndTimer()
        {
            Tab(9);
            See("wait 13.8", "Page0");
            See("wait 3", "Page1", "!Page0");
            See("wait 4", "Popup1:", "!Page");
            See("wait 6.5", "Notice/Text: \"불이 나면", "!Popup");
            Assert.Equal("25", See("wait 2.5"));
            Assert.Equal("26", See("wait 0.7"));
        }

        [Fact]
        public void ASecondNoticeIsNotCutShortByTheFirst()
        {
            Enter("51");
            // The second notice is still shown 1.5 s after it opens and is gone 3.4 s after that,
            // so the first notice's timer does not close it.
            Do("call SystemMsg SystemMsg.Notic_pop 첫째", "wait 4", "call SystemMsg SystemMsg.Notic_pop 둘째", "wait 1.5");
            Assert.Contains("Notice/Text: \"둘째\"", Show());
            Do("wait 3.4");
            Assert.DoesNotContain("Notice", Show());
        }

        [Fact]
        public void SoundManager()
        {
            Enter("51");
            const string S = ";call SoundManager SoundManager.";
            See(S + "LoadEffect 51" + S + "PlayEffect fire_alarm", "SoundManager: playing fire_alarm");
            See(S + "AllStop", "!fire_alarm");

            // A script's narration load drops its effects too, so they load again.
            Assert.DoesNotContain("error", Do((S + "LoadNarr 51" + S + "LoadEffect 51").Split(';')));

            // A new narration replaces the earlier wait: only its own callback runs.
            string ended = "";
            // Called on the singleton directly so each narration gets a lambda that appends its id
            // to ended.
            global::SoundManager.GetInstance().PlayNarr("na_51_08", true, () => ended += "08");
            Do("wait 0.5");
            global::SoundManager.GetInstance().PlayNarr("na_51_02", true, () => ended += "02");
            Do("wait 2");
            Assert.Equal("02", ended);
        }
    }
}
