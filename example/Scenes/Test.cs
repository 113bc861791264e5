using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The test scene: the common lesson part with 선생님 (whose clips the OX quiz plays), Test's
        /// buttons, QuizManager with its own quiz and OX panels, DialogueSystem with JsonManager and the
        /// script 51 entries in its inspector data, TestLog on a kept root (DontDestroyObj), and AniTest.
        /// </summary>
        static void Build_Test()
        {
            LessonScene lesson = Lesson();
            Character(lesson, "Teacher", "선생님");

            GameObject ui = UI("TestUI");
            Test test = ui.Add<Test>();
            var buttons = new (string, UnityEngine.Events.UnityAction)[] { ("Btn1", test.Btn1), ("Btn2", test.Btn2), ("Btn3", test.Btn3), ("Btn3_on", test.Btn3_on), ("Btn3_off", test.Btn3_off) };
            for (int i = 0; i < buttons.Length; i++)
                Button(buttons[i].Item1, ui, buttons[i].Item2, buttons[i].Item1).transform.localPosition = new Vector3(-600 + 200 * i, -400, 0);

            // QuizManager: its root is the faded group; the quiz (answers 1..3 to BtnAnswer), the OX
            // panel (O is Btn_OX(1), X is Btn_OX(2)) and the common blocking image drawn last.
            CanvasGroup root = UI("QuizManager").Add<CanvasGroup>();
            QuizManager qm = root.gameObject.Add<QuizManager>();
            CanvasGroup quiz = Group("Quiz", root.gameObject);
            quiz.gameObject.SetActive(false);
            Button[] answers = Enumerable.Range(1, 3).Select(i => Button("Answer" + i, quiz.gameObject, () => qm.BtnAnswer(i))).ToArray();
            for (int i = 0; i < 3; i++) answers[i].transform.localPosition = new Vector3(-300 + 300 * i, -100, 0);
            CanvasGroup ox = Group("OX", root.gameObject);
            ox.gameObject.SetActive(false);
            Button("O", ox.gameObject, () => qm.Btn_OX(1)).transform.localPosition = new Vector3(-200, 0, 0);
            Button("X", ox.gameObject, () => qm.Btn_OX(2)).transform.localPosition = new Vector3(200, 0, 0);
            qm.With("canvasgroup", root).With("canvasgroup_quiz", quiz).With("multiple_choice", quiz.gameObject)
                .With("txt_question", Text("Question", quiz.gameObject)).With("txt_answers", answers.Select(b => Text("Text", b.gameObject)))
                .With("btnRect", answers.Select(b => b.transform)).With("img_O", Mark("O", quiz.gameObject).transform).With("img_X", Mark("X", quiz.gameObject).transform)
                .With("canvasgroup_oxQuiz", ox).With("Quiz_ox", ox.gameObject).With("txt_question_ox", Text("Question", ox.gameObject))
                .With("img_O2", Mark("O_mark", ox.gameObject).gameObject).With("img_X2", Mark("X_mark", ox.gameObject).gameObject)
                .With("img_Blocking_ox", Blocker(ox.gameObject).gameObject).With("img_Blocking", Blocker(root.gameObject).gameObject)
                .With("audioEFT", Audio(Obj("EffectAudio", root.gameObject))).With("audioNarr", Audio(Obj("NarrAudio", root.gameObject)))
                .With("effectClip", new[] { Clip("quiz_open"), Clip("quiz_correct"), Clip("quiz_wrong") })
                .With("resultClip", new[] { Clip("voice_correct"), Clip("voice_wrong") });
            Button("EX_Data", ui, qm.EX_Data, "EX_Data").transform.localPosition = new Vector3(400, -400, 0);
            Button("ExampleQuiz", ui, () => qm.Btn_ExampleQuiz(0), "ExampleQuiz").transform.localPosition = new Vector3(600, -400, 0);

            // DialogueSystem: portraits in its own order, the entries of script 51 as its inspector data.
            GameObject talk = UI("DialogueSystem");
            GameObject box = UI("Box", talk).Inactive();
            TextAsset script = Resources.Load<TextAsset>("51/51");
            talk.Add<DialogueSystem>().With("JM", talk.Add<JsonManager>()).With("Box_dialogue", box).With("txt_dialogue", Text("Text", box))
                .With("img_prt", Image("Portrait", box)).With("audioNarr", Audio(talk))
                .With("img_characters", new[] { "민지", "자두", "선생님", "돌돌이", "윤석", "나쁜친구1", "나쁜친구2", "아빠친구" }.Select(s => Sprite("portrait_" + s)))
                .With("data", script == null ? new Jsondata[0] : JsonUtility.FromJson<ParentsDataArray>(script.text).parents);

            GameObject log = Obj("TestLog", null, typeof(DontDestroyObj));
            log.Add<TestLog>().With("text", Obj("Text", log).Inactive().Add<TextMeshPro>());

            GameObject ani = Obj("AniTest");
            Animator(ani, ("JStory1", 5, 30), ("JStory2", 4, 30));
            ani.Add<AniTest>();
        }

        /// <summary> The trailer: the main camera turned by CameraMoving_trailer. </summary>
        static void Build_Trailer()
        {
            GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(CameraMoving_trailer));
            cam.tag = "MainCamera";
            cam.transform.localPosition = new Vector3(0, 1.2f, 0);
        }
    }
}
