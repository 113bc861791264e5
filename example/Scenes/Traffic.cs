using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The traffic lesson (script 21): the common lesson part, 자두 and 윤석 (his path, his animator
        /// and his body that appears), Interation_02Trans with its signs, side glows, car, traffic
        /// lights, notice and the ray interactor, Interation_02Headset on the head's trigger with the
        /// clock gauge, and IRBControl with its buttons and the animator they play.
        /// </summary>
        static void Build_21()
        {
            const int GazeLayer = 8; // what the gaze fills the clock on: the stare sign, the side glows, the car
            // A glow on the gaze layer tagged EdgeGlow: its particles play and its box takes the gaze.
            GameObject Glow(string name, GameObject parent, Vector3 position, Vector3 size)
            {
                GameObject g = Obj(name, parent);
                g.tag = "EdgeGlow";
                g.layer = GazeLayer;
                g.transform.position = position;
                Box(g, size);
                g.Add<ParticleSystem>().Play();
                return g;
            }

            LessonScene lesson = Lesson();
            GameObject jadoo = Character(lesson, "JaDoo", "자두", ("A_Common_Correct_JA_01", 1.5f, 30)).gameObject;
            jadoo.transform.localPosition = new Vector3(-1, 0, 2);
            jadoo.transform.localRotation = Quaternion.Euler(0, -65, 0);
            GameObject yun = Character(lesson, "YunSeok", "윤석", ("A_0202_Story01_YUN_01", 3, 30)).gameObject;
            yun.transform.localPosition = new Vector3(12, 0, 12);
            DOTweenPath path = yun.Add<DOTweenPath>();
            path.wps = new[] { new Vector3(6, 0, 8), new Vector3(2, 0, 3) }.ToList();
            path.duration = 3;
            GameObject body = Obj("Body", yun).Inactive();

            GameObject eye = Player.FindPath("OVRCameraRig/TrackingSpace/CenterEyeAnchor");
            GameObject ray = Player.FindPath("RightController/Rays/ControllerRayInteractor");
            GameObject particle = Obj("Particle_eyeTracking", eye).Inactive();

            // Signs: the hover outline (signOutline) and the selectable mark (sign_outlines) of each.
            GameObject signs = Obj("Signs");
            signs.transform.position = new Vector3(0, 1.2f, 3);
            GameObject[] hover = new GameObject[3], select = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject sign = Obj("Sign" + (i + 1), signs);
                sign.transform.localPosition = new Vector3(i - 1, 0, 0);
                hover[i] = Obj("Outline", sign).Inactive();
                select[i] = Obj("Select", sign);
            }
            GameObject stare = Glow("2-1_1_signStare", null, new Vector3(3.5f, 1.2f, 3.5f), new Vector3(1, 1, 0.2f)).Inactive();
            GameObject leftRight = Obj("LeftRight").Inactive();
            GameObject left = Glow("EdgeGlow_left", leftRight, new Vector3(-5, 1.2f, 0), new Vector3(0.2f, 2, 2));
            GameObject right = Glow("EdgeGlow_right", leftRight, new Vector3(5, 1.2f, 0), new Vector3(0.2f, 2, 2));

            // The car drives along its road (local x) to 18.5, in front of the player.
            GameObject road = Obj("Road");
            road.transform.position = new Vector3(-18.5f, 0, 6);
            GameObject car = Obj("Car", road);
            car.layer = GazeLayer;
            car.transform.localPosition = new Vector3(-10, 0, 1.75f);
            Collider carCol = Box(car, new Vector3(4, 1.6f, 2), false, new Vector3(0, 0.8f, 0));
            carCol.enabled = false;
            Outline outline = car.Add<Outline>();
            outline.enabled = false;
            GameObject[] wheels = { Obj("WheelFR", car), Obj("WheelRR", car) };
            // Each wheel's own turn, which the incremental loop towards (0, 0, 0) keeps adding while it drives.
            foreach (GameObject w in wheels) w.transform.localRotation = Quaternion.Euler(0, 0, 90);

            GameObject lights = Obj("TrafficLight");
            GameObject red = Obj("Red", lights), green = Obj("Green", lights).Inactive();

            GameObject notice = UI("Canvas_notic").Inactive();
            Image noticePanel = Image("Panel", notice, "notice");
            Text noticeText = Text("Text", notice);

            GameObject clock = UI("Canvas_clock").Inactive();
            Image gauge = Image("Gauge", clock, "clock_gauge");
            gauge.fillAmount = 0;
            GameObject spots = Obj("ClockSpots");
            // Where the clock shows: above the stare sign, each side glow and the car where it stops.
            GameObject[] spot = new[] { ("Sign", stare.transform.position), ("Left", left.transform.position),
                ("Right", right.transform.position), ("Car", road.transform.TransformPoint(new Vector3(18.5f, 1, 1.75f))) }
                .Select(s =>
                {
                    GameObject o = Obj(s.Item1, spots);
                    o.transform.position = s.Item2 + Vector3.up;
                    return o;
                }).ToArray();

            GameObject trans = Obj("Interation_02Trans");
            AudioClip[] answerClips = { Clip("answer_correct"), Clip("answer_wrong") };
            AudioClip[] eftClips = { Clip("eft_correct"), Clip("eft_wrong"), Clip("car_drive", 3.6f) };
            Interation_02Trans t = trans.Add<Interation_02Trans>();

            // The head's trigger: a hand entering it is the raised hand; enabled by RaiseHandCall.
            GameObject head = Obj("Interation_02Headset", eye);
            Collider headCol = Box(head, new Vector3(0.5f, 0.4f, 0.5f), true, new Vector3(0, 0.4f, 0));
            headCol.enabled = false;
            Interation_02Headset h = head.Add<Interation_02Headset>().With("whatIsTarget", (LayerMask)(1 << GazeLayer))
                .With("LocationsObj", spot).With("Locations", new Vector3[4]).With("Rotations", new Quaternion[4])
                .With("Canvas_clock", clock.transform).With("gauze", gauge).With("car_ouline", outline).With("car_col", carCol)
                .With("sc_tarns", t);
            h.gauzeTime = 2;

            t.Particle_eyeTracking = particle;
            t.With("audio_answer", Audio(Obj("AnswerAudio", trans))).With("clip_answer", answerClips)
                .With("audio_eft", Audio(Obj("EffectAudio", trans))).With("clip_eft", eftClips)
                .With("cs_Headset", h).With("ControllerRayInteractor", ray)
                .With("r_rainier_mesh", Obj("r_rainier_mesh", ray.transform.parent.gameObject))
                .With("obj_red", red).With("obj_green", green)
                .With("EdgeGlow_signStare", stare).With("signOutline", hover).With("sign_outlines", select)
                .With("Canvas_col", Obj("Canvas_col", lesson.Canvas)).With("LeftRight", leftRight)
                .With("Car_obj", car).With("Car_obj_WheelFR", wheels[0]).With("Car_obj_WheelRR", wheels[1]).With("Car_col", carCol)
                .With("head_col", new[] { headCol })
                .With("CH_JaDoo", jadoo).With("CH_YunSeok", body).With("CH_YunSeok_ani", yun.GetComponent<Animator>())
                .With("CH_YunSeok_do1", path)
                .With("canvas_notic", notice).With("img_notic", noticePanel.transform).With("txt_notic", noticeText);

            // IRBControl: three answer buttons with TMP labels, each playing its clip on the animator.
            GameObject irb = UI("IRBControl");
            GameObject panel = UI("Panel", irb).Inactive();
            Animator anim = Animator(Obj("Model", irb), ("A_0202_LookLeft", 1.5f, 30), ("A_0202_LookRight", 1.5f, 30), ("A_0202_RaiseHand", 1.5f, 30));
            string[] labels = { "왼쪽 보기", "오른쪽 보기", "손 들기" };
            IRButton[] buttons = anim.runtimeAnimatorController.animationClips.Select((c, i) =>
            {
                Button b = Button("Button" + (i + 1), panel);
                b.transform.localPosition = new Vector3(-300 + 300 * i, 0, 0);
                UI("Label", b.gameObject).Add<TextMeshProUGUI>().text = labels[i];
                IRButton ib = b.gameObject.Add<IRButton>();
                ib.aniClip = c.name;
                b.onClick.AddListener(ib.OnClick);
                return ib;
            }).ToArray();
            IRBControl control = irb.Add<IRBControl>().With("arrButtons", buttons).With("parent", panel);
            control.nRepeat = 2;
            control.anim = anim;
        }
    }
}
