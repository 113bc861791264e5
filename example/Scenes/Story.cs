using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// A story scene: the lesson's common part, the characters (English name, charName, own clips of
        /// 2 s at 30 fps) at their places, and the step handler on an object named after its class.
        /// </summary>
        static (LessonScene, T) Story<T>(params (string eng, string name, Vector3 at, string clips)[] chars) where T : Component
        {
            LessonScene l = Lesson();
            foreach (var c in chars)
                Character(l, c.eng, c.name, c.clips.Split(' ').Select(n => (n, 2f, 30f)).ToArray()).transform.position = c.at;
            return (l, Obj(typeof(T).Name).Add<T>());
        }

        /// <summary> Story 03: the teacher (hidden until she appears) and 자두, who turns for the quiz. </summary>
        static void Build_31()
        {
            var (l, h) = Story<Interation03>(("JaDoo", "자두", new Vector3(1, 0, 3), "A_0301_Story02_JA_06 A_Common_Correct_JA_01"),
                ("Teacher", "선생님", new Vector3(-1, 0, 3), "A_Common_Talk_Tea_01"));
            GameObject teacher = l.Character["선생님"].gameObject;
            teacher.GetComponent<Animator>().Play("A_Common_Talk_Tea_01");
            h.With("CH_Teacher", teacher.Inactive()).With("CH_JaDoo", l.Character["자두"].gameObject);
        }

        /// <summary> Story 04: four children sitting in class. </summary>
        static void Build_41() => Story<Interation04>(("JaDoo", "자두", new Vector3(-1.5f, 0, 3), "A_Common_Sit_JA_Idle"),
            ("MinJi", "민지", new Vector3(-0.5f, 0, 3), "A_Common_Sit_MIN_Idle"), ("DolDol", "돌돌이", new Vector3(0.5f, 0, 3), "A_Common_Sit_DOL_Idle"),
            ("YunSeok", "윤석", new Vector3(1.5f, 0, 3), "A_Common_Sit_YUN_Idle"));

        /// <summary> Story 07-1: 돌돌이 runs along his path into 윤석 in the corridor. </summary>
        static void Build_71()
        {
            var (l, h) = Story<Interation07_1>(("YunSeok", "윤석", new Vector3(0, 0, 4), "A_0701_Story01_Yun_01 A_0701_Story04_Yun_03"),
                ("DolDol", "돌돌이", new Vector3(3, 0, 4), "A_0701_Story01_Dol_01 A_0701_Story02_Dol_01"),
                ("MinJi", "민지", new Vector3(-1, 0, 3), "A_0701_Story01_Min_02"), ("JaDoo", "자두", new Vector3(1, 0, 2), "JaDoo_Idle A_0701_Story02_JA_04"));
            DOTweenPath path = l.Character["돌돌이"].gameObject.Add<DOTweenPath>()
                .With("wps", new List<Vector3> { new Vector3(2, 0, 4.5f), new Vector3(0.5f, 0, 4) }).With("duration", 1f);
            h.With("model_CH_YunSeok", l.Character["윤석"].transform).With("model_CH_Minji", l.Character["민지"].transform)
                .With("situation01_doldolPath", path);
        }

        /// <summary>
        /// Story 07-2: 윤석's injured knee above the floor. The wound (tagged Interactable) lies under the
        /// water bottle, whose LiquidCollider pours along its up axis; the bend spot (BendCollider, its
        /// collider off until situation02) takes the bandage (tagged Interactable, with a Rigidbody).
        /// </summary>
        static void Build_72()
        {
            var (l, h) = Story<Interation07_2>(("JaDoo", "자두", new Vector3(1, 0, 2), "JaDoo_Idle JaDoo_Idle_Eye A_0702_Story03_JA_12 A_Common_Correct_JA_01"),
                ("DolDol", "돌돌이", new Vector3(-1, 0, 2), "DolDol_Idle_Eye"), ("MinJi", "민지", new Vector3(-1, 0, 1.5f), "MinJi_Idle_Eye"),
                ("YunSeok", "윤석", new Vector3(0, 0, 1.2f), "A_Stand_By_YUN_01"));
            GameObject Part(string name, GameObject parent, Vector3 at, bool active = false)
            {
                GameObject go = Obj(name, parent);
                go.transform.position = at;
                go.SetActive(active);
                return go;
            }
            Box(Obj("Floor"), new Vector3(20, 0.1f, 20));
            GameObject knee = Obj("Knee"), wound = Part("Wound", knee, new Vector3(0, 0.3f, 1));
            wound.tag = "Interactable";
            Box(wound, new Vector3(0.2f, 0.1f, 0.2f));
            GameObject[] bend = { Part("BandageBox", knee, new Vector3(0.6f, 0.6f, 1)), Part("Bandage", knee, new Vector3(0.6f, 0.8f, 1)),
                Part("BandageGuide", knee, new Vector3(0, 0.3f, 1)), Part("BandagedKnee", knee, new Vector3(0, 0.3f, 1)) };
            bend[1].tag = "Interactable";
            bend[1].Add<Rigidbody>().useGravity = false;
            Box(bend[1], new Vector3(0.1f, 0.02f, 0.05f));
            GameObject spot = Part("Bend", knee, new Vector3(0, 0.3f, 1), true);
            Collider col = Box(spot, new Vector3(0.2f, 0.1f, 0.2f));
            col.enabled = false;
            spot.Add<BendCollider>().With("bend", bend[3]).With("obj_bend", bend[1]).With("sc_Interation07_2", h);
            GameObject blood = Part("Blood", knee, new Vector3(0, 0.3f, 1)), select = Obj("SelectObjects");
            h.With("hurt", new[] { Part("Injury", knee, new Vector3(0, 0.3f, 1)), wound }).With("bend", bend).With("Blood", blood).With("col_hurt", col)
                .With("audios", new[] { "success", "praise", "bandage" }.Select(n => Audio(Obj("Audio_" + n, h.gameObject), Clip(n))))
                .With("selectMode", new[] { Obj("Select1", select), Obj("Select2", select) });

            GameObject bottle = Part("WaterBottle", null, new Vector3(0, 1, 1), true), timer = UI("TimerCanvas", bottle).Inactive();
            UnityEngine.UI.Image gauge = Image("Gauge", timer, "gauge");
            gauge.fillAmount = 0;
            bottle.Add<LiquidCollider>().With("particle_liquid", Obj("Stream", bottle).Add<ParticleSystem>()).With("Canvas_timer", timer)
                .With("timer_gauze", gauge).With("OBJ_Water", Obj("Water", bottle)).With("sc_Interation07_2", h)
                .With("audio_water", Audio(bottle, Clip("water", 2)));
        }

        /// <summary> The opening: 자두 waits three seconds, then plays his intro clip and walks to his place. </summary>
        static void Build_Intro()
        {
            Kept();
            Rig();
            Obj("CharacterManager").Add<CharacterManager>();
            var l = new LessonScene { Characters = Obj("Characters") };
            GameObject jadoo = Character(l, "JaDoo", "자두", ("A_0001_Story01_JA_01", 2, 30)).gameObject;
            jadoo.transform.position = new Vector3(8, 0.153f, -5.8f);
            Obj("Intro").Add<intro_interact>().With("JadooObj", jadoo).With("ani", jadoo.GetComponent<Animator>());
        }
    }
}
