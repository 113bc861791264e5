using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The lesson menu: the ScriptManager and a button "Lesson_&lt;id&gt;" for each lesson script
        /// Resources/&lt;id&gt;/&lt;id&gt;.json, wired to ScriptManager.LoadScript(id), with MenuPointer flipping its
        /// front image to the back on hover and pulsing it when pressed.
        /// </summary>
        static void Build_Menu()
        {
            Kept();
            Rig();
            ScriptManager scripts = Obj("ScriptManager").Add<ScriptManager>();
            GameObject canvas = UI("Canvas");
            Text("Title", canvas, "Menu");
            string[] ids = !Directory.Exists(Resources.Root) ? new string[0] : Directory.GetDirectories(Resources.Root).Select(Path.GetFileName)
                .Where(id => File.Exists(Path.Combine(Resources.Root, id, id + ".json"))).OrderBy(id => id).ToArray();
            for (int i = 0; i < ids.Length; i++)
            {
                string id = ids[i];
                Button b = Button("Lesson_" + id, canvas, () => scripts.LoadScript(id), id);
                b.transform.localPosition = new Vector3(-400 + 200 * i, 0, 0);
                MenuPointer p = b.gameObject.Add<MenuPointer>().With("img", Image("Front", b.gameObject, "lesson_" + id).gameObject)
                    .With("img_back", Image("Back", b.gameObject, "lesson_" + id + "_back").gameObject.Inactive());
                b.onClick.AddListener(p.BtnEFT);
            }
        }
    }
}
