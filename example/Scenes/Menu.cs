using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The lesson menu: the ScriptManager and a button "Lesson_&lt;id&gt;" for each lesson script
        /// Resources/&lt;id&gt;/&lt;id&gt;.json, wired to ScriptManager.LoadScript(id).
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
                Button("Lesson_" + id, canvas, () => scripts.LoadScript(id), id).transform.localPosition = new Vector3(-400 + 200 * i, 0, 0);
            }
        }
    }
}
