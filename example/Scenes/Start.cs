using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary> The launch check: ReadArguments with its message text, the rig and the kept managers. </summary>
        static void Build_Start()
        {
            Kept();
            Rig();
            GameObject canvas = UI("Canvas");
            GameObject reader = Obj("ReadArguments", canvas);
            reader.Add<ReadArguments>().txt_msg = Text("Message", canvas);
        }
    }
}
