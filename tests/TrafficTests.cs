/*
 * Plays the traffic lesson from the menu up to a chosen job and checks that job's interaction. The
 * jobs are staring at a sign, picking a sign with the ray, looking both ways, raising a hand,
 * watching a car, YunSeok's run and the button rounds. Starts and Finish are indexed by job. Reach
 * polls each job's start condition frame by frame, and for each earlier job it replays the input
 * that finishes it. Each test therefore begins on the frame its own job starts.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary> The traffic lesson (script 21) from the menu's button, job after job. </summary>
    public class TrafficTests : SceneTest
    {
        /// <summary>
        /// Turn and Hand are command prefixes: tests append the Euler angles, or the hand's
        /// remaining y and z.
        /// </summary>
        const string Eye = "OVRCameraRig/TrackingSpace/CenterEyeAnchor", Turn = "turn " + Eye + " ", Clock = "Canvas_clock";
        const string Hand = "move OVRCameraRig/TrackingSpace/RightHandAnchor 0.2 ", Ray = "RightController/Rays/ControllerRayInteractor";
        const string Trans = "call Interation_02Trans Interation_02Trans.", Yun = "Characters/YunSeok", Jadoo = "Characters/JaDoo";

        /// <summary> When each job's step has started, and what the user does to finish it. </summary>
        static readonly Func<bool>[] Starts =
        {
            () => On("2-1_1_signStare"), () => On("Signs/Sign1/Select"), () => On("LeftRight"),
            () => Obj(Eye + "/Interation_02Headset")?.GetComponent<Collider>().enabled == true, () => On(Eye + "/Particle_eyeTracking"),
            () => On(Yun + "/Body"), () => On("IRBControl/Panel")
        };

        /// <summary>
        /// Finish[i] is the input that completes job i. The YunSeok job needs none, so its entry is
        /// empty, and Reach never reads an entry for job 6.
        /// </summary>
        static readonly string[][] Finish =
        {
            new[] { Turn + "0 45 0", "wait 2.2" }, new[] { "wait 0.6", Trans + "Sign_Select 2" },
            new[] { Turn + "0 -90 0", "wait 2.2", Turn + "0 90 0", "wait 2.2" },
            new[] { Hand + "1.7 0.1", "wait 3.2", Hand + "1 0.3" }, new[] { Turn + "0 0 0", "wait 6" }, new string[0]
        };

        /// <summary> Menu button to the frame the job's step starts, the jobs before done. </summary>
        static void Reach(int job)
        {
            Enter("Menu");
            Do("click Canvas/Lesson_21");
            for (int i = 0; i < job; i++)
            {
                // Polls one 1/60-second frame at a time. After 3000 frames, about 50 seconds, the
                // assert fails.
                for (int f = 0; !Starts[i](); f++)
                {
                    Assert.True(f < 3000);
                    Do("wait 0.0167");
                }
                // The job being reached is left unfinished for the test to drive.
                if (i < job - 1) Do(Finish[i]);
            }
        }

        static float Fill => Obj(Clock + "/Gauge").GetComponent<UnityEngine.UI.Image>().fillAmount;
        /// <summary>
        /// A missing object counts as off, and activeSelf ignores parents, unlike the On in the
        /// story tests.
        /// </summary>
        static bool On(string path) => Obj(path)?.activeSelf == true;
        /// <summary>
        /// Job 3's start condition, the headset collider being enabled, also serves to show when
        /// the hand step begins or ends.
        /// </summary>
        static bool HeadOn => Starts[3]();
        static float Yaw(string path) => Obj(path).transform.eulerAngles.y;

        [Fact]
        public void StaringAtTheSignFillsTheGaugeLookingAwayEmptiesIt()
        {
            Reach(1);
            Do(Turn + "0 45 0", "wait 1");
            // One second of staring fills half the gauge, so a full stare takes about 2 seconds.
            // Looking away hides the clock and resets the fill to 0.
            Assert.True(On(Clock) && Fill > 0.45f && Fill < 0.55f);
            Do(Turn + "0 0 0", "wait 0.1");
            Assert.False(On(Clock) || Fill > 0);
            Do(Turn + "0 45 0", "wait 1.9");
            Assert.Contains("signStare: particles playing", Show());
            // The result line arrives between 1.9 and 2.1 seconds into the stare, and the
            // particles stop with it.
            Assert.Contains("성공", Do("wait 0.2"));
            string screen = Show();
            Assert.DoesNotContain("particles playing", screen);
            Assert.Contains("playing answer_correct", screen);
            Do("wait 1");
            Assert.False(On("2-1_1_signStare"));
            Do("wait 1.7");
            Assert.Contains("어느 것일까요?", Show());
        }

        [Fact]
        public void SignQuizRayWrongAndRightSign()
        {
            Reach(2);
            Do("wait 0.3");
            Assert.False(On(Ray));
            Do("wait 0.3");
            // The ray appears between 0.3 and 0.6 seconds. A wrong select keeps the ray and
            // Sign1's select marker on for another try.
            Assert.Contains("오답", Do(Trans + "Sign_Select 1"));
            Assert.Contains("playing answer_wrong", Show());
            Assert.True(On(Ray) && On("Signs/Sign1/Select"));
            Assert.Contains("정답", Do(Trans + "Sign_Hover Signs/Sign2/Outline", Trans + "Sign_Select 2"));
            Assert.Contains("JaDoo: animator A_Common_Correct_JA_01", Show());
            // The right pick hides the ray and the select marker but keeps the hovered outline for
            // about another second.
            Assert.True(!On(Ray) && !On("Signs/Sign2/Select") && On("Signs/Sign2/Outline"));
            Do("wait 1.1");
            Assert.False(On("Signs/Sign2/Outline"));
            Do("wait 1");
            Assert.True(On("LeftRight"));
        }

        [Fact]
        public void BothSideGlowsMustBeStaredAtNoticeClosesItself()
        {
            Reach(3);
            Do("wait 2");
            Assert.Contains("Canvas_notic/Text: \"횡단보도의 왼쪽", Show());
            Do("wait 5");
            Assert.False(On("Canvas_notic"));
            Do(Turn + "0 -90 0", "wait 4.2");
            // A stare of about 4 seconds clears each glow; the hand step's collider turns on only
            // after both, here with the right side last.
            Assert.False(On("LeftRight/EdgeGlow_left") || HeadOn);
            Do(Turn + "0 90 0", "wait 4.3");
            Assert.True(!On("LeftRight/EdgeGlow_right") && HeadOn);
        }

        [Fact]
        public void RaisedHandFillsTheGaugeInThreeSecondsLeavingEmptiesIt()
        {
            Reach(4);
            // With the hand raised to (0.2, 1.7, 0.1) the gauge is half full after 1.5 seconds.
            // Lowering it to (0.2, 1, 0.3) hides the clock and empties the gauge.
            Do(Hand + "1.7 0.1", "wait 1.5");
            Assert.True(Fill > 0.45f && Fill < 0.55f);
            Do(Hand + "1 0.3", "wait 0.1");
            Assert.False(On(Clock) || Fill > 0);
            Do(Hand + "1.7 0.1", "wait 2.9");
            Assert.True(On(Clock));
            Do("wait 0.2");
            // Completion between 2.9 and 3.1 seconds turns the headset collider off again.
            Assert.False(On(Clock) || HeadOn);
            Assert.Contains("playing answer_correct", Show());
            Do("wait 1.1");
            Assert.Contains("playing car_drive", Show());
            Do("wait 2");
            Assert.Contains("Canvas_notic/Text: \"자동차가", Show());
        }

        [Fact]
        public void CarDrivesStopsThenStaringCompletes()
        {
            Reach(5);
            Transform car = Obj("Road/Car").transform, wheel = Obj("Road/Car/WheelFR").transform;
            // The wheel's rotation is recorded to show that it turns while the car drives and
            // stays put once it stops.
            Quaternion turning = wheel.localRotation;
            Do(Turn + "0 0 0", "wait 2");
            Assert.InRange(car.localPosition.x, -5f, 15f);
            Assert.NotEqual(turning, wheel.localRotation);
            Do("wait 1.3");
            Assert.False(On(Clock));
            Do("wait 0.4");
            Assert.True(car.localPosition == new Vector3(18.5f, 0, 1.75f));
            // The car stops exactly at (18.5, 0, 1.75) between 3.3 and 3.7 seconds, and only then
            // are the clock and the car's outline shown for the stare.
            Assert.True(On(Clock) && car.GetComponent<Outline>().enabled);
            turning = wheel.localRotation;
            Do("wait 1.7");
            Assert.Equal(turning, wheel.localRotation);
            Assert.Contains("성공", Do("wait 0.3"));
            // The stare completes about 2 seconds after the stop and turns off the car's collider,
            // the clock and the eye particles.
            Assert.False(car.GetComponent<Collider>().enabled || On(Clock) || On(Eye + "/Particle_eyeTracking"));
            Do("wait 1");
            Assert.True(On(Yun + "/Body"));
        }

        [Fact]
        public void YunSeokRunsLightsChangeJadooTurnsBack()
        {
            Reach(6);
            Animator yun = Obj(Yun).GetComponent<Animator>();
            Assert.Equal("A_0202_Story01_YUN_01", yun.state);
            Assert.Equal(true, yun.parameters["isRun"]);
            Do("wait 3.1");
            // isRun is cleared by 3.1 seconds, when YunSeok stands at (2, 0, 3).
            Assert.Equal(false, yun.parameters["isRun"]);
            Assert.True(yun.transform.position == new Vector3(2, 0, 3));
            Do("wait 1");
            // Precision 0 rounds both values to whole degrees before comparing.
            Assert.Equal(133, Yaw(Yun + "/Body"), 0);
            Do("wait 1");
            Assert.True(On("TrafficLight/Green") && !On("TrafficLight/Red"));
            Do("wait 1.5");
            Assert.Equal(180, Yaw(Jadoo), 0);
            Do("wait 0.5");
            // The light turns green about 5 seconds into the job and back to red about 2 seconds
            // later.
            Assert.True(On("TrafficLight/Red") && !On("TrafficLight/Green"));
            Do("wait 4.5");
            Assert.Equal(295, Yaw(Jadoo), 0);
        }

        [Fact]
        public void IRBControlRoundsThenClose()
        {
            Reach(7);
            const string B = "IRBControl/Panel/Button";
            Do("wait 0.1");
            Assert.DoesNotContain("not interactable", Show());
            Assert.Contains("clicked", Do($"click {B}1"));
            string screen = Show();
            Assert.Contains("Model: animator A_0202_LookLeft", screen);
            // A click makes the clicked button uninteractable at once, and all three buttons hide
            // within 0.6 seconds.
            Assert.Contains("1: button (not interactable)", screen);
            Do("wait 0.6");
            Assert.False(On(B + "1") || On(B + "2") || On(B + "3"));
            Do("wait 1");
            // A pressed button stays unclickable while the others are pressed, about 1.6 seconds
            // apart.
            Assert.Contains("not clickable", Do($"click {B}1"));
            Do($"click {B}2", "wait 1.6", $"click {B}3", "wait 1.6");
            Assert.DoesNotContain("not interactable", Show());
            // Once all three have been pressed they accept clicks again, and a pass in the order
            // 3, 1, 2 closes the panel.
            foreach (int b in new[] { 3, 1, 2 }) Assert.Contains("clicked", Do($"click {B}{b}", "wait 1.6"));
            Assert.Contains("Model: animator A_0202_LookRight", Show());
            Assert.False(On("IRBControl/Panel"));
            Do("wait 1.7");
            Assert.Contains("\"잘했어요!", Show());
        }

        [Fact]
        public void IRBControlTextFormKeepsEachButtonsClip()
        {
            Reach(7);
            // Setting takes '|'-separated labels; Button2 keeps its look-right clip under its new
            // label.
            Do("call IRBControl IRBControl.Setting 왼쪽|오른쪽|손 -", "click IRBControl/Panel/Button2");
            Assert.Contains("Model: animator A_0202_LookRight", Show());
            Assert.Contains("Button2/Label: \"오른쪽\"", Show());
        }
    }
}
