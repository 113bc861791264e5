using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary> Each test starts from fresh PlayerPrefs and drives a scene with the host's commands. </summary>
    public abstract class SceneTest : IDisposable
    {
        protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

        protected SceneTest() => PlayerPrefs.FilePath = prefs;

        public void Dispose() => File.Delete(prefs);

        protected static string Do(params string[] commands) => string.Concat(commands.Select(Host.Do));

        protected static string Show() => Host.Show();

        protected static GameObject Obj(string path) => Player.FindPath(path);

        /// <summary> Starts the program in the scene: the licence screen first, passed with its own BtnStart. </summary>
        protected static void Enter(string scene)
        {
            Host.Start(scene);
            Do("wait 1", "click BtnStart");
            for (int i = 0; i < 600 && Player.ActiveScene != scene; i++) Player.Step();
            Assert.Equal(scene, Player.ActiveScene);
        }

        /// <summary> Runs the program itself, with launch arguments and commands on its standard input. </summary>
        protected string RunProgram(string args, string input)
        {
            var info = new ProcessStartInfo("dotnet", "Example.dll " + args)
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            info.Environment["PLAYERPREFS_FILE"] = prefs;
            using Process p = Process.Start(info);
            p.StandardInput.Write(input);
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }
}
