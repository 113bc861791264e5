/*
 * Builds the safety-gear lesson scene in one pass: four gear items, four characters each wearing
 * all gear but one plus a scarf, and a popup shared by the mission manager and the characters. The
 * arrays gear, gearKo, safetyItems and kids are index-aligned, so character i always lacks
 * gear[i], whose item is safetyItems[i]. Each character's SafetyEquip gets its pieces, messages,
 * narration keys and clips. The popup's confirm button both closes the popup and calls
 * CorrectEquip.
 */
using System.Linq;
using Oculus.Interaction;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Lesson 61, safety gear: SafetyMissionMgr with the gear items (SafetyItems/Helmet, Goggles,
        /// Gloves, Shoes: SafetyEquipItems under a RayInteractable, whose select the scene wires to
        /// CheckAnswer_Raycast(item)), four characters with SafetyEquip (gear, hair, a scarf swapped for
        /// a vest and mask, a NameTag button wired to ClickNameTag, text, narr and animation per level),
        /// Canvas/SafetyPopup (its button wired to ClosePopup and CorrectEquip) and SafetyEquipManager.
        /// </summary>
        static void Build_61()
        {
            LessonScene lesson = Lesson();
            SafetyMissionMgr mgr = Obj("SafetyMissionMgr").Add<SafetyMissionMgr>();
            Obj("SafetyEquipManager").Add<SafetyEquipManager>();
            // gearKo[i] is the Korean phrase for gear[i], used in the narration of the character
            // missing that piece.
            string[] gear = { "Helmet", "Goggles", "Gloves", "Shoes" }, gearKo = { "안전모를", "보안경을", "안전장갑을", "안전화를" };
            GameObject items = Obj("SafetyItems");
            mgr.safetyItems = gear.Select((g, i) =>
            {
                GameObject go = Image(g, items, "item_" + g).gameObject;
                // Items sit 0.4 apart: i = 0..3 gives x = -0.6, -0.2, 0.2, 0.6.
                go.transform.localPosition = new Vector3(-0.6f + 0.4f * i, 1, 1);
                // One box collider both blocks the item and is the collider the RayInteractable
                // tests.
                go.Add<RayInteractable>().Collider = Box(go, new Vector3(0.3f, 0.3f, 0.3f));
                go.Add<InteractableGroupView>();
                return go.Add<SafetyEquipItems>().With("objEffect", Image("Effect", go, "glow").gameObject);
            }).ToArray();

            (string eng, string name, string key)[] kids = { ("MinJi", "민지", "minji"), ("JaDoo", "자두", "jadoo"), ("DolDol", "돌돌이", "doldol"), ("YunSeok", "윤석", "yunseok") };
            mgr.character = kids.Select((k, i) =>
            {
                string[] ani = { $"A_Safety_{k.eng}_1", $"A_Safety_{k.eng}_2" };
                GameObject c = Character(lesson, k.eng, k.name, (ani[0], 2, 30), (ani[1], 2, 30)).gameObject;
                c.transform.localPosition = new Vector3(-1.5f + i, 0, 2);
                // Every gear piece starts inactive and uses the sprite "<key>_<piece>", for
                // example "minji_Helmet".
                GameObject G(string n) => Image(n, c, $"{k.key}_{n}").gameObject.Inactive();
                GameObject[][] parts = { new[] { G("Helmet") }, new[] { G("Goggles") }, new[] { G("GloveL"), G("GloveR") }, new[] { G("ShoeL"), G("ShoeR") } };
                GameObject scarf = G("Scarf");
                SafetyEquip e = c.Add<SafetyEquip>();
                // For example, DolDol has i = 2, so his initEquip is Helmet, Goggles, ShoeL, ShoeR
                // and Scarf, while missingEquip is GloveL and GloveR and missingEquipName is
                // "Gloves".
                e.initEquip = parts.Where((p, j) => j != i).SelectMany(p => p).Append(scarf).ToArray();
                e.helmet = parts[0][0];
                e.googgles = parts[1][0];
                e.gloves = parts[2];
                e.shoes = parts[3];
                e.missingEquip = parts[i];
                e.missingEquipName = gear[i];
                e.wrongEquip = new[] { scarf };
                e.correctEquip = new[] { G("Vest"), G("Mask") };
                e.objHair = Image("Hair", c, k.key + "_hair").gameObject;
                e.nameTag = Button("NameTag", c, e.ClickNameTag, k.name).gameObject.Inactive();
                e.popupMsg = new[] { $"{k.name}에게 빠진 장비는 무엇일까요?", $"{k.name}의 목도리는 위험해요. 안전 조끼와 마스크로 바꿔 볼까요?" };
                e.narrMsg = new[] { $"{k.name}, {gearKo[i]} 착용했어요!", $"{k.name}, 이제 안전 조끼와 마스크를 착용했어요!" };
                e.narr = new[] { k.key + "_1", k.key + "_2" };
                e.ani = ani;
                return e;
            }).ToArray();
            // An AnswerAudio must already exist here because its fields are read at once. In
            // answerAudio, index 0 is the failed clip and index 1 the success clip.
            AnswerAudio answer = Object.FindObjectOfType<AnswerAudio>();
            mgr.answerAudio = new[] { answer.failedAudio, answer.successAudio };
            mgr.correctAni = new[] { "A_Common_Correct_Tea_01" };
            mgr.wrongAni = "A_Common_Wrong_Tea_01";

            GameObject root = UI("SafetyPopup", lesson.Canvas);
            SafetyPopup popup = root.Add<SafetyPopup>();
            popup.objScreen = Image("Screen", root, "safety_popup").gameObject.Inactive();
            popup.text = UI("Text", popup.objScreen).Add<TextMeshProUGUI>();
            Button ok = Button("Button", popup.objScreen, popup.ClosePopup, "확인");
            // This second listener means confirming the popup also makes the manager apply the
            // correct equipment.
            ok.onClick.AddListener(mgr.CorrectEquip);
            popup.objBtn = ok.gameObject.Inactive();
        }
    }
}
