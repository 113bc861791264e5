using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part: opens a scene and turns commands into what the headset user or Unity would
    /// do. The program and the tests send the same commands.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// A fresh run: the licence screen, whose start button leads to the named scene (License
        /// itself leads to Menu).
        /// </summary>
        public static void Start(string scene)
        {
            if (Player.Scenes.Count == 0) Scenes.Register();
            Player.Reset();
            Scenes.Next = scene == "License" ? "Menu" : scene;
            Player.Open("License");
        }

        /// <summary> Runs one command and returns what it prints (log lines included). </summary>
        public static string Do(string line)
        {
            var output = new StringWriter();
            TextWriter saved = Debug.Output;
            Debug.Output = output;
            try { Execute(line.Trim(), output); }
            catch (Exception e) { output.WriteLine("error: " + (e.InnerException ?? e).Message); }
            finally { Debug.Output = saved; }
            return output.ToString();
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static GameObject Find(string path) => Player.FindPath(path) ?? throw new ArgumentException("no object " + path);

        static void Execute(string line, TextWriter output)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            switch (w[0])
            {
                case "wait": Player.Run(F(w[1])); break;
                case "click":
                    Button b = Find(w[1]).GetComponent<Button>();
                    output.WriteLine(b != null && b.Press() ? "clicked " + w[1] : "not clickable: " + w[1]);
                    break;
                case "call": Call(Find(w[1]), w[2], w.Skip(3).ToArray()); break;
                case "key": Input.Press(Enum.Parse<KeyCode>(w[1])); break;
                case "ovr": OVRInput.Press(Enum.Parse<OVRInput.Button>(w[1]), Enum.Parse<OVRInput.Controller>(w[2])); break;
                case "axis": OVRInput.SetAxis(Enum.Parse<OVRInput.Axis1D>(w[1]), Enum.Parse<OVRInput.Controller>(w[2]), F(w[3])); break;
                case "move": Find(w[1]).transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4])); break;
                case "turn": Find(w[1]).transform.rotation = Quaternion.Euler(F(w[2]), F(w[3]), F(w[4])); break;
                case "show": output.Write(Show()); break;
                case "quit": Application.Quit(); break;
                default: output.WriteLine("unknown command: " + w[0]); break;
            }
        }

        /// <summary> Calls Component.Method on the object, the arguments parsed to its parameter types. </summary>
        static void Call(GameObject go, string target, string[] args)
        {
            string[] parts = target.Split('.');
            Component c = go.GetComponents<Component>().FirstOrDefault(x => TypeNames(x.GetType()).Contains(parts[0]))
                ?? throw new ArgumentException($"no {parts[0]} on {go.name}");
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(x => x.Name == parts[1] && x.GetParameters().Length >= args.Length)
                .OrderBy(x => x.GetParameters().Length).FirstOrDefault()
                ?? throw new ArgumentException($"no {target}({args.Length})");
            // A parameter left out gets its default, or null (an event's data the scripts don't read).
            object[] values = m.GetParameters().Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType)
                : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            m.Invoke(c, values);
        }

        static string[] TypeNames(Type t) => t == null ? new string[0] : TypeNames(t.BaseType).Append(t.Name).ToArray();

        static object Parse(string s, Type type)
        {
            if (type == typeof(string)) return s;
            if (type == typeof(int)) return int.Parse(s);
            if (type == typeof(float)) return F(s);
            if (type == typeof(bool)) return bool.Parse(s);
            if (type.IsEnum) return Enum.Parse(type, s);
            if (type == typeof(GameObject)) return Find(s);
            if (typeof(Component).IsAssignableFrom(type)) return Find(s).GetComponent(type);
            return null;
        }

        /// <summary> The screen as text: every active object that shows or plays something. </summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"scene {Player.ActiveScene}, time scale {Time.timeScale:0.##}");
            foreach (GameObject g in Player.All().Where(g => g.activeInHierarchy))
            {
                string path = g.transform.Path;
                foreach (Component c in g.GetComponents<Component>())
                {
                    string what = c switch
                    {
                        Text t when t.text.Length > 0 => $"\"{t.text}\"",
                        TMP_Text t when t.text.Length > 0 => $"\"{t.text}\"",
                        Image i when i.sprite != null || i.fillAmount < 1 => $"image {i.sprite?.name} fill {i.fillAmount:0.##}",
                        Button b when !b.interactable || !b.enabled => "button (not interactable)",
                        CanvasGroup cg => $"alpha {cg.alpha:0.##}",
                        OVRScreenFade f => $"fade {f.currentAlpha:0.##}",
                        Camera cam => $"camera facing {cam.transform.eulerAngles}",
                        AudioSource a when a.isPlaying => "playing " + string.Join(", ", a.Sounding),
                        Animator a when a.state != null => $"animator {a.state} {a.normalizedTime:0.##}" + (a.speed == 0 ? " paused" : ""),
                        ParticleSystem p when p.isPlaying => "particles playing",
                        Outline o when o.enabled => "outline",
                        Renderer r => $"color {r.material.color}",
                        Rigidbody r => $"at {r.transform.position}" + (r.isKinematic ? " kinematic" : ""),
                        _ => null
                    };
                    if (what != null) sb.AppendLine($"{path}: {what}");
                }
            }
            return sb.ToString();
        }
    }
}
