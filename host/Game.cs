/*
 * The player's phone: starts the game as the app does (the persistent SuperManager object, then
 * the first scene), builds each scene Application.LoadLevel asks for, runs frames at a fixed step
 * and plays the typed commands through the engine's input: wait, tap, hold, click, type, swipe,
 * pause, resume, quit, away and show. Standard output is the screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    public class Game
    {
        /// <summary>The longest `click`, `type` and `swipe` wait for their target to show up, in seconds.</summary>
        const float WaitLimit = 60f;

        public bool Quitted { get; private set; }

        /// <summary>Starts the app with its saves under saveFolder, on the given first scene.</summary>
        public Game(string saveFolder, string firstScene = "FieldScene", bool debugDeleteButton = false)
        {
            EngineLoop.Reset();
            EngineLoop.PersistentDataPath = saveFolder;
            EngineLoop.SceneBuilder = Build;
            FieldScene.DebugDeleteButton = debugDeleteButton;

            EngineLoop.BeginLoad();
            GameObject hub = Kit.Obj("SuperManager");
            SuperManager superMng = hub.AddComponent<SuperManager>();
            superMng.saveMng = hub.AddComponent<SaveManager>();
            hub.AddComponent<SoundManager>();
            superMng.googlAnalysObj = hub.AddComponent<AnalyticsHolder>();
            superMng.isiPhone = true;
            superMng.androidURL = "https://store.example.com/android/creature-game";
            superMng.iOSURL = "https://store.example.com/ios/creature-game";
            superMng.itemInterval = 300f;
            superMng.shortTime = 600f;
            superMng.longTime = 3600f;
            superMng.longlongTime = 21600f;
            superMng.interstitialUnitId = "interstitial-unit";
            superMng.unityAdsGameId = "video-game-id";
            EngineLoop.EndLoad();

            EngineLoop.LoadScene(firstScene);
            EngineLoop.Frame();
        }

        static void Build(string scene)
        {
            EngineLoop.BeginLoad();
            switch (scene)
            {
                case "FieldScene": FieldScene.Build(); break;
                case "CollecScene": CollecScene.Build(); break;
                case "LastScene": LastScene.Build(); break;
                case "Samples": Samples.Build(); break;
                default: Debug.LogError("No scene named " + scene); break;
            }
            EngineLoop.EndLoad(scene);
        }

        /// <summary>Runs one command line; what it prints goes to standard output.</summary>
        public void Run(string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string command = parts[0], arg = parts.Length > 1 ? parts[1].Trim() : "";
            float minutes;
            switch (command)
            {
                case "": break;
                case "wait": EngineLoop.Run(float.Parse(arg)); break;
                case "tap": Press(arg, 0f); break;
                case "hold":
                    int cut = arg.LastIndexOf(' ');
                    Press(arg.Substring(0, cut), float.Parse(arg.Substring(cut + 1)));
                    break;
                case "click": Click(arg); break;
                case "type": Type(arg); break;
                case "swipe":
                    if (arg != "left" && arg != "right") goto default;
                    Swipe(arg == "left" ? 1 : -1);
                    break;
                case "pause": EngineLoop.Broadcast("OnApplicationPause", true); EngineLoop.Frame(); break;
                case "resume": EngineLoop.Broadcast("OnApplicationPause", false); EngineLoop.Frame(); break;
                case "quit": EngineLoop.Broadcast("OnApplicationQuit"); Quitted = true; break;
                case "away":
                    if (!float.TryParse(arg, out minutes)) goto default;
                    long left = ES2.Exists(SuperManager.Key_BackGroundTime) ? ES2.Load<long>(SuperManager.Key_BackGroundTime) : DateTime.UtcNow.Ticks;
                    ES2.Save(left - TimeSpan.FromMinutes(minutes).Ticks, SuperManager.Key_BackGroundTime);
                    break;
                case "show": Console.Write(Show()); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }

        /// <summary>Runs a command and returns what it printed, for tests.</summary>
        public string Do(string line) { return Capture(() => Run(line)); }

        /// <summary>What the action printed to standard output, kept off the screen.</summary>
        public static string Capture(Action run)
        {
            TextWriter screen = Console.Out;
            var captured = new StringWriter();
            Console.SetOut(captured);
            try { run(); }
            finally { Console.SetOut(screen); }
            return captured.ToString();
        }

        /// <summary>A finger down on the object's (or the world point "x,y"'s) screen point for the seconds given, then up.</summary>
        void Press(string target, float seconds)
        {
            Vector3 world;
            string[] xy = target.Split(',');
            float x, y;
            if (xy.Length == 2 && float.TryParse(xy[0], out x) && float.TryParse(xy[1], out y)) world = new Vector3(x, y, 0);
            else
            {
                GameObject go = target == "animal" || target == "item" || target == "present" ? FieldScene.Target(target)
                    : Find(target, o => o.activeInHierarchy && o.GetComponent<Collider2D>() != null);
                if (go == null) { Console.WriteLine("nothing to touch: " + target); return; }
                world = go.transform.position;
            }
            Vector3 screen = Camera.main.WorldToScreenPoint(world);
            EngineLoop.Pointer(true, screen);
            EngineLoop.Run(Math.Max(seconds, EngineLoop.Step));
            EngineLoop.Pointer(false, screen);
            EngineLoop.Frame();
        }

        /// <summary>Runs frames until act finds its target and acts, then one more frame; false if WaitLimit passes first.</summary>
        static bool Await(Func<bool> act)
        {
            for (float waited = 0; waited <= WaitLimit; waited += EngineLoop.Step)
            {
                bool acted = act();
                EngineLoop.Frame();
                if (acted) return true;
            }
            return false;
        }

        /// <summary>Presses the NGUI button (or GUI button) whose name or caption is the one given, once it shows and the text on screen is all typed.</summary>
        void Click(string name)
        {
            bool clicked = Await(() =>
            {
                bool typing = EngineLoop.Objects().Any(o => o.activeInHierarchy && o.GetComponent<TypewriterEffect>() != null && o.GetComponent<TypewriterEffect>().isActive);
                GameObject button = typing ? null : Find(name, Clickable);
                if (button != null) button.SendMessage("OnClick");
                else if (EngineLoop.GuiButtons.Contains(name)) EngineLoop.ClickGui(name);
                else return false;
                return true;
            });
            if (!clicked) Console.WriteLine("no button to click: " + name);
        }

        /// <summary>Types into the input field on screen, once it shows, and submits.</summary>
        void Type(string text)
        {
            bool typed = Await(() =>
            {
                UIInput input = EngineLoop.Objects().Where(Visible).Select(o => o.GetComponent<UIInput>()).FirstOrDefault(i => i != null);
                if (input == null) return false;
                input.value = text;
                input.Submit();
                return true;
            });
            if (!typed) Console.WriteLine("no input field to type in");
        }

        /// <summary>A drag across the scroll view, once it takes drags: its UICenterOnChild centres the next page (left) or the previous one (right).</summary>
        void Swipe(int step)
        {
            bool swiped = Await(() =>
            {
                UIScrollView view = UnityEngine.Object.FindObjectOfType<UIScrollView>();
                UICenterOnChild center = view == null ? null : view.GetComponentInChildren<UICenterOnChild>();
                if (center == null || !view.enabled) return false;
                Transform pages = center.transform;
                int index = Enumerable.Range(0, pages.childCount).FirstOrDefault(i => pages.GetChild(i).gameObject == center.centeredObject);
                center.CenterOn(pages.GetChild(Math.Max(0, Math.Min(pages.childCount - 1, index + step))));
                return true;
            });
            if (!swiped) Console.WriteLine("nothing to swipe");
        }

        internal static bool Visible(GameObject go)
        {
            if (!go.activeInHierarchy) return false;
            Vector3 s = go.transform.lossyScale;
            if (Math.Abs(s.x) < 1e-3f || Math.Abs(s.y) < 1e-3f) return false;
            UIRect rect = go.GetComponent<UIRect>();
            return rect == null || rect.alpha > 0.01f;
        }

        static bool Clickable(GameObject go)
        {
            if (!Visible(go)) return false;
            Collider col = go.GetComponent<Collider>();
            if (col != null && !col.enabled) return false;
            UIButton btn = go.GetComponent<UIButton>();
            if (btn != null) return btn.isEnabled;
            return go.GetComponents<MonoBehaviour>().Any(b => b is UIToggle || b is UIItemSlot || b is EquipRandomItem);
        }

        static string Caption(GameObject go)
        {
            UILabel label = go.GetComponentInChildren<UILabel>();
            return label == null ? null : label.text;
        }

        /// <summary>The first object named so (or captioned so) that passes the test.</summary>
        static GameObject Find(string name, Func<GameObject, bool> test)
        {
            var candidates = EngineLoop.Objects().Where(test).ToList();
            return candidates.FirstOrDefault(o => o.name == name)
                ?? candidates.FirstOrDefault(o => string.Equals(Caption(o), name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>What the player sees: the scene, the scene's own state, the visible labels and the buttons.</summary>
        public static string Show()
        {
            var s = new StringBuilder();
            s.AppendLine("scene: " + EngineLoop.SceneName);
            FieldScene.Describe(s);
            CollecScene.Describe(s);
            LastScene.Describe(s);
            Samples.Describe(s);
            foreach (GameObject go in EngineLoop.Objects().Where(Visible))
            {
                UILabel label = go.GetComponent<UILabel>();
                if (label == null || label.text == "" || go.transform.parent != null && go.transform.parent.GetComponent<UIButton>() != null) continue;
                TypewriterEffect typing = go.GetComponent<TypewriterEffect>();
                string text = typing != null && typing.isActive ? label.text.Substring(0, Math.Min(typing.shownCount, label.text.Length)) + "..." : label.text;
                s.AppendLine(string.Format("label {0}: {1}", go.name, text));
            }
            var buttons = EngineLoop.Objects().Where(Clickable).Select(o => string.IsNullOrEmpty(Caption(o)) || Caption(o) == o.name ? "[" + o.name + "]" : "[" + o.name + ": " + Caption(o) + "]").ToList();
            buttons.AddRange(EngineLoop.GuiButtons.Select(b => "[GUI: " + b + "]"));
            s.AppendLine("buttons: " + (buttons.Count == 0 ? "none" : string.Join(" ", buttons)));
            return s.ToString();
        }
    }
}
