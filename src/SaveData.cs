using System;
using UnityEngine;

namespace Lorvetix
{
    /// <summary> Options kept in PlayerPrefs under their names. </summary>
    public enum Setting
    {
        License
    }

    /// <summary>
    /// Keeps the options in PlayerPrefs. Made on first use and kept across scenes. Its initialisation
    /// records the first-run date (LCDate) when it is absent and never moves it.
    /// </summary>
    public class SaveData : MonoBehaviour
    {
        static SaveData _instance;

        public bool bInit;

        public static SaveData Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject obj = new GameObject("SaveData");
                    DontDestroyOnLoad(obj);
                    _instance = obj.AddComponent<SaveData>();
                }

                return _instance;
            }
        }

        void Awake()
        {
            if (!PlayerPrefs.HasKey("LCDate"))
            {
                PlayerPrefs.SetString("LCDate", DateTime.Now.ToString("o"));
            }

            bInit = true;
        }

        public static bool GetOption(Setting setting)
        {
            return PlayerPrefs.GetInt(setting.ToString()) == 1;
        }

        public static void SaveOption(Setting setting, bool value)
        {
            PlayerPrefs.SetInt(setting.ToString(), value ? 1 : 0);
        }
    }
}
