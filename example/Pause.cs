using Oculus.Interaction;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The kept pause menu: PauseMenu with its pointable canvas and the menu canvas group (both shown
        /// only while open). The group holds the pause popup (resume, menu, settings, end), the end popup
        /// (yes quits, no goes back) and the settings popup with MenuSetting (toggle, save, close).
        /// </summary>
        static void Pause()
        {
            GameObject root = Obj("PauseMenu");
            PauseMenu pause = root.Add<PauseMenu>();
            GameObject pointable = Obj("PointableCanvas", root).Inactive();
            pointable.Add<RayInteractable>();
            CanvasGroup menu = Group("Pause_Menu", root);
            menu.gameObject.SetActive(false);

            GameObject pop = UI("Pop_pause", menu.gameObject);
            Text("Title", pop, "Pause");
            Button("Btn_resume", pop, () => pause.Close_Pause(), "Resume").transform.localPosition = new Vector3(-300, -100, 0);
            Button("Btn_menu", pop, pause.Btn_menu, "Menu").transform.localPosition = new Vector3(-100, -100, 0);
            Button("Btn_setting", pop, pause.Btn_setting, "Settings").transform.localPosition = new Vector3(100, -100, 0);
            Button("Btn_end", pop, pause.Open_closePop, "Quit").transform.localPosition = new Vector3(300, -100, 0);

            GameObject end = UI("Pop_end", menu.gameObject).Inactive();
            Text("Title", end, "Quit the app?");
            Button("Btn_yes", end, pause.EndGame, "Yes").transform.localPosition = new Vector3(-100, -100, 0);
            Button("Btn_no", end, pause.Close_closePop, "No").transform.localPosition = new Vector3(100, -100, 0);

            GameObject settings = UI("Pop_setting", menu.gameObject);
            MenuSetting setting = settings.Add<MenuSetting>();
            Text("Title", settings, "Pause with A/B");
            Button toggle = Button("Btn_stop", settings, setting.Click_Btn_stop);
            toggle.transform.localPosition = new Vector3(0, 100, 0);
            Button("Btn_save", settings, setting.Click_Btn_save, "Save").transform.localPosition = new Vector3(-100, -200, 0);
            Button("Btn_close", settings, setting.Click_Btn_close, "Close").transform.localPosition = new Vector3(100, -200, 0);
            setting.With("img_stop", new[] { Sprite("setting_on"), Sprite("setting_off") }).With("Btn_stop", toggle.GetComponent<Image>());
            settings.SetActive(false);

            pause.With("PointableCanvas_pause", pointable).With("Pause_Menu", menu).With("Pop_pause", pop)
                .With("Pop_end", end).With("Pop_setting", settings);
        }
    }
}
