// The engine's part, done by hand: runs the frames and delivers the clicks, from commands typed one
// a line: click NAME, wait SECONDS, look, quit. An optional argument seeds the random numbers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public const float Frame = 1f / 60;

        private static double _clock;

        public static string State
        {
            get { return UnityEngine.Object.FindObjectOfType<Animator>()?.CurrentState ?? "Intro"; }
        }

        public static void Main(string[] args)
        {
            bool quit = false;
            Application.quitting += () => quit = true;
            Start(args.Length > 0 ? int.Parse(args[0]) : 1);

            string line;
            while (!quit && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 2);
                string argument = words.Length > 1 ? words[1].Trim() : "";

                if (words[0] == "quit")
                {
                    return;
                }
                else if (words[0] == "look")
                {
                    Console.Write(Look());
                }
                else if (words[0] == "click")
                {
                    Console.WriteLine(Click(argument) ? Status() : "No active object to click named '" + argument + "'");
                }
                else if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    Wait(seconds);
                    Console.WriteLine(Status());
                }
                else if (words[0] != "")
                {
                    Console.WriteLine("Unknown command '" + line.Trim() + "': click NAME, wait SECONDS, look or quit");
                }
            }
        }

        /// <summary>
        /// Registers the two scenes, builds the intro and runs one frame of no length.
        /// </summary>
        public static void Start(int seed)
        {
            UnityEngine.Random.InitState(seed);
            Time.timeScale = 1;
            _clock = 0;
            Scenes.Register();
            Engine.LoadScene(0);
            Engine.RunFrame(0);
        }

        /// <summary>
        /// Runs frames of 1/60 s for that much time.
        /// </summary>
        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Frame); ++i)
            {
                Engine.RunFrame(Frame);
                _clock += Frame;
            }
        }

        /// <summary>
        /// The active object of that name gets the click, then a frame runs.
        /// </summary>
        public static bool Click(string name)
        {
            IPointerClickHandler handler = Find(name)?.GetComponent<IPointerClickHandler>();

            if (handler == null)
            {
                return false;
            }

            handler.OnPointerClick(new PointerEventData());
            Wait(Frame);
            return true;
        }

        public static GameObject Find(string name)
        {
            return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(false)).Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
        }

        /// <summary>
        /// The state and the active objects, indented by hierarchy, with what each shows; repeated
        /// lines, such as the pool's copies, share one line with a count.
        /// </summary>
        public static string Look()
        {
            var lines = new List<string>();

            foreach (GameObject root in Engine.Roots)
            {
                Describe(root, 0, lines);
            }

            string text = "State: " + State + "\n";
            for (int i = 0; i < lines.Count;)
            {
                int count = 1;
                while (i + count < lines.Count && lines[i + count] == lines[i])
                {
                    ++count;
                }

                text += lines[i] + (count > 1 ? " (x" + count + ")" : "") + "\n";
                i += count;
            }

            return text;
        }

        private static void Describe(GameObject go, int depth, List<string> lines)
        {
            if (!go.activeSelf)
            {
                return;
            }

            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            string shows = go.GetComponent<Image>()?.sprite?.name ?? Quote(go.GetComponent<Text>()?.text) ?? Quote(go.GetComponent<TextMesh>()?.text);
            if (renderer != null)
            {
                shows = renderer.sprite?.name ?? "alpha " + renderer.material.color.a.ToString("0.00", CultureInfo.InvariantCulture);
            }

            lines.Add(new string(' ', 2 * depth) + go.name + (shows == null ? "" : ": " + shows));

            for (int i = 0; i < go.transform.childCount; ++i)
            {
                Describe(go.transform.GetChild(i).gameObject, depth + 1, lines);
            }
        }

        private static string Quote(string text)
        {
            return text == null ? null : "\"" + text + "\"";
        }

        private static string Status()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00} s: {1}", _clock, State);
        }
    }
}
