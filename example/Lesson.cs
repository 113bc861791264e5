using System.Collections.Generic;
using System.Linq;
using Oculus.Interaction;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary> What a lesson scene builder gets back to add its own objects to. </summary>
    public class LessonScene
    {
        public GameObject Canvas, Characters;
        public readonly Dictionary<string, CharacterInfo> Character = new Dictionary<string, CharacterInfo>();
    }

    public static partial class Scenes
    {
        /// <summary> The speakers in the order of InterationManager's portraits. </summary>
        public static readonly string[] Speakers = { "민지", "자두", "선생님", "돌돌이", "윤석", "아빠친구", "나쁜친구1", "나쁜친구2" };

        /// <summary> Clips every lesson plays on its characters (InterationManager's OX reactions). </summary>
        public static readonly (string, float, float)[] CommonClips =
        {
            ("A_Common_Talk_Tea_01", 2, 30), ("A_Common_Talk_Tea_02", 2, 30), ("A_Common_Talk_Tea_03", 2, 30),
            ("A_Common_Correct_Tea_01", 2, 30), ("A_Common_Wrong_Tea_01", 2, 30)
        };

        /// <summary>
        /// The common part of a lesson scene: kept managers, a ScriptManager when none was kept, the
        /// camera rig with its controllers, and the canvas tagged Canvas with InteractionControl and
        /// what it forwards to (dialogue, quiz and OX panels in InterationManager, MultiQuizSystem,
        /// PopupImg with popups of the given child counts), SystemMsg, CharacterManager,
        /// ControllerManager, AnswerAudio and ParticleMgr. Characters are added with Character().
        /// </summary>
        public static LessonScene Lesson(params int[] popupChildren)
        {
            Kept();
            if (Object.FindObjectOfType<ScriptManager>() == null) Obj("ScriptManager").Add<ScriptManager>();
            GameObject rig = Rig();
            var lesson = new LessonScene();

            Obj("ControllerManager").Add<ControllerManager>()
                .With("lstGrabOrPoke", rig.GetComponentsInChildren<Transform>(true).Where(t => t.name == "Interactors").Select(t => t.gameObject).ToList())
                .With("lstRaycast", rig.GetComponentsInChildren<Transform>(true).Where(t => t.name == "ControllerRayInteractor").Select(t => t.gameObject).ToList());

            GameObject canvas = lesson.Canvas = UI("Canvas");
            canvas.tag = "Canvas";
            canvas.Add<RayInteractable>().Collider = Box(canvas, new Vector3(2, 1, 0.1f));
            InterationManager im = canvas.Add<InterationManager>();
            canvas.Add<InteractionControl>().With("_interationManager", im)
                .With("_MultiQuizSystem", MultiQuiz(canvas)).With("_PopupImg", Popups(canvas, popupChildren));

            // Dialogue box with the speaker's portrait.
            CanvasGroup box = Group("Dialogue", canvas);
            box.gameObject.SetActive(false);
            im.With("Box_dialogue", box).With("rect_dialogue", box.transform).With("txt_dialogue", Text("Text", box.gameObject))
                .With("img_prt", Image("Portrait", box.gameObject)).With("img_characters", Speakers.Select(s => Sprite("portrait_" + s)).ToArray());

            // Three-answer quiz: Btn_Quiz(1..3), O and X marks.
            CanvasGroup quiz = Group("Quiz", canvas);
            quiz.gameObject.SetActive(false);
            Button[] answers = Enumerable.Range(1, 3).Select(i => Button("Answer" + i, quiz.gameObject, () => im.Btn_Quiz(i))).ToArray();
            for (int i = 0; i < 3; i++) answers[i].transform.localPosition = new Vector3(-300 + 300 * i, -100, 0);
            im.With("Quiz_multiple_choice", quiz).With("rect_Quiz", quiz.transform).With("txt_question", Text("Question", quiz.gameObject))
                .With("txt_answers", answers.Select(b => Text("Text", b.gameObject)).ToArray())
                .With("btnRect", answers.Select(b => b.transform).ToArray())
                .With("img_O", Mark("O", quiz.gameObject).transform).With("img_X", Mark("X", quiz.gameObject).transform);

            // OX quiz: O is Btn_OX(1), X is Btn_OX(2).
            CanvasGroup ox = Group("OX", canvas);
            ox.gameObject.SetActive(false);
            Button("O", ox.gameObject, () => im.Btn_OX(1)).transform.localPosition = new Vector3(-200, 0, 0);
            Button("X", ox.gameObject, () => im.Btn_OX(2)).transform.localPosition = new Vector3(200, 0, 0);
            im.With("Quiz_ox", ox).With("rect_OX", ox.transform).With("txt_question_ox", Text("Question", ox.gameObject))
                .With("img_O2", Mark("O_mark", ox.gameObject).gameObject).With("img_X2", Mark("X_mark", ox.gameObject).gameObject);

            im.With("img_Blocking", Blocker(canvas).gameObject)
                .With("audioEFT", Audio(Obj("EffectAudio", canvas))).With("audioResult", Audio(Obj("ResultAudio", canvas)))
                .With("effectClip", new[] { Clip("quiz_open"), Clip("quiz_correct"), Clip("quiz_wrong") })
                .With("resultClip", new[] { Clip("voice_correct"), Clip("voice_wrong") });

            // System notice banner.
            GameObject notice = UI("SystemMsg", canvas);
            GameObject noticeCanvas = UI("Notice", notice).Inactive();
            notice.Add<SystemMsg>().With("canvas_notic", noticeCanvas).With("img_notic", Image("Panel", noticeCanvas).transform)
                .With("txt_notic", Text("Text", noticeCanvas));

            Obj("CharacterManager").Add<CharacterManager>();
            lesson.Characters = Obj("Characters");

            GameObject answer = Obj("AnswerAudio");
            answer.Add<AnswerAudio>().With("successAudio", Trigger("Success", answer, Clip("success")))
                .With("failedAudio", Trigger("Failed", answer, Clip("failed")));
            GameObject particles = Obj("ParticleMgr");
            particles.Add<ParticleMgr>().success = Obj("SuccessParticle", particles).Inactive();
            return lesson;
        }

        /// <summary>
        /// A character: named by its English marker name, CharacterInfo with its charName, an Animator
        /// with the clips (and the common ones), an inactive effect object.
        /// </summary>
        public static CharacterInfo Character(LessonScene lesson, string engName, string charName, params (string, float, float)[] clips)
        {
            GameObject go = Obj(engName, lesson.Characters);
            Animator(go, clips.Concat(CommonClips).ToArray());
            CharacterInfo info = go.Add<CharacterInfo>();
            info.charName = charName;
            info.objEffect = Obj("Effect", go).Inactive();
            return lesson.Character[charName] = info;
        }

        /// <summary> A BatchObject marker at a position and yaw. </summary>
        public static GameObject Marker(string name, Vector3 position, float yaw = 0)
        {
            GameObject m = Obj(name);
            m.tag = "BatchObject";
            m.transform.localPosition = position;
            m.transform.localRotation = Quaternion.Euler(0, yaw, 0);
            return m;
        }

        static Image Mark(string name, GameObject parent)
        {
            Image i = Image(name, parent, name);
            i.raycastTarget = false;
            i.gameObject.SetActive(false);
            return i;
        }

        /// <summary> A full-screen image drawn last, which takes the clicks while it is active. </summary>
        static Image Blocker(GameObject canvas)
        {
            Image i = Image("Blocking", canvas);
            ((RectTransform)i.transform).sizeDelta = new Vector2(4000, 4000);
            i.gameObject.SetActive(false);
            return i;
        }

        static MultiQuizSystem MultiQuiz(GameObject canvas)
        {
            GameObject root = UI("MultiQuiz", canvas);
            MultiQuizSystem mq = root.Add<MultiQuizSystem>();
            GameObject panel = UI("Panel", root).Inactive();
            GameObject grid = UI("Grid", panel);
            Button[] buttons = Enumerable.Range(1, 6).Select(i => Button("Choice" + i, grid, () => mq.Btn_An(i))).ToArray();
            for (int i = 0; i < 6; i++) buttons[i].transform.localPosition = new Vector3(-300 + 300 * (i % 3), 100 - 200 * (i / 3), 0);
            mq.With("Canvas_multiQuiz", panel).With("txt_question", Text("Question", panel))
                .With("txt_answers", buttons.Select(b => Text("Text", b.gameObject)).ToArray())
                .With("btnRect", buttons.Select(b => b.transform).ToArray()).With("ButtonComponent", buttons)
                .With("btn_grid", grid.Add<GridLayoutGroup>())
                .With("img_O", new[] { Mark("O1", panel), Mark("O2", panel), Mark("O3", panel) }).With("img_X", Mark("X", panel))
                .With("img_Blocking", Blocker(panel))
                .With("audio_answer", new[] { "correct", "correct_voice", "wrong", "wrong_voice" }.Select(n => Audio(Obj("Audio_" + n, root), Clip(n))).ToArray());
            return mq;
        }

        static PopupImg Popups(GameObject canvas, int[] children)
        {
            GameObject root = UI("PopupImg", canvas);
            PopupImg p = root.Add<PopupImg>();
            p.With("PopUpImgs", children.Select((n, i) =>
            {
                GameObject pop = UI("Popup" + i, root).Inactive();
                pop.Add<Image>().sprite = Sprite("popup_" + i);
                for (int c = 0; c < n; c++) Image("Page" + c, pop, $"popup_{i}_{c}").gameObject.SetActive(false);
                return pop;
            }).ToArray());
            root.SetActive(false);
            return p;
        }
    }
}
