using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary> The lesson menu. </summary>
        static void Build_Menu()
        {
            Kept();
            Rig();
            GameObject canvas = UI("Canvas");
            Text("Title", canvas, "Menu");
        }
    }
}
