/*
 * Runs the game without a player. The constructor resets the engine and points its output, scene
 * builder, save folder and NCMB store at the given places. Start loads a scene and steps it once.
 * Run turns each text command into stick or key input, a button call, a tap, typed text or a store
 * action, then steps one frame. Frames steps the engine and gives a newly loaded scene its first
 * frame within the same count. Tap, Type and Show see only objects active in the hierarchy. Press
 * prefers scripts on active objects and checks the button and store-only tables that the scene
 * builder fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
    /// <summary>
    /// The Unity player's part: one frame loop at 30 frames a second of game time, the scene table,
    /// and the commands a player gives.
    /// </summary>
    public class GameHost
    {
        public GameHost(string saveDir, string storeFile, TextWriter output)
        {
            Engine.Reset();
            Engine.output = output;
            Engine.sceneBuilder = SceneTable.Build;
            Application.dataPath = saveDir;
            NCMB.Store.path = storeFile;
            // The host starts online; Program may switch it off after construction.
            Online = true;
        }

        public bool Online
        {
            get => Application.reachability != NetworkReachability.NotReachable;
            // True maps to local-network reachability, so reading Online back after setting it
            // true gives true.
            set => Application.reachability = value ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        }

        public string Scene => Engine.scene;

        /// <summary>Builds the scene and runs its first frame, so it is up when the next command comes.</summary>
        public void Start(string scene)
        {
            Engine.LoadNow(scene);
            Engine.Step();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                string scene = Engine.scene;
                Engine.Step();
                // A step that changes the scene is followed by one more, so the new scene gets its
                // first frame as Start gives it. Frames(2) with a load in the first step runs
                // three steps.
                if (Engine.scene != scene) Engine.Step();
            }
        }

        /// <summary>Runs one command, then a frame; false after quit.</summary>
        public bool Run(string line)
        {
            // At most three words: the third keeps the rest of the line, spaces included, so "type
            // NameInputFieldText two words" sets the text to "two words".
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string arg = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "press": Press(arg, words.Length > 2 ? words[2] : null); break;
                case "tap": Tap(arg, words.Length > 2 ? float.Parse(words[2]) : 0f); break;
                case "type": Type(arg, words.Length > 2 ? words[2] : string.Empty); break;
                case "stick":
                    CrossPlatformInputManager.axes["Horizontal"] = float.Parse(arg);
                    CrossPlatformInputManager.axes["Vertical"] = float.Parse(words[2]);
                    break;
                // Any other key name clears escapeUp rather than leaving it set.
                case "key": Input.escapeUp = arg == "Escape"; break;
                case "click": Input.mouseDown = Input.mouseHeld = true; break;
                // Seconds become frames at 30 a second, rounded: "wait 1.5" runs 45 frames and no
                // extra one, since it returns before the Frames(1) below.
                case "wait": Frames((int)Math.Round(float.Parse(arg) * 30)); return true;
                case "show": Show(); break;
                case "buy":
                    if (arg == "restore") AppStore.Store.Restore("noad");
                    else AppStore.Store.Buy(arg);
                    break;
                case "quit": return false;
                // Unknown commands return without advancing a frame.
                default: Engine.Print("[host] unknown command: " + words[0]); return true;
            }
            // Every other handled command is followed by exactly one frame, so the game reacts to
            // it before the next line is read.
            Frames(1);
            return true;
        }

        /// <summary>
        /// The live list is copied before filtering, and only objects active in the hierarchy pass.
        /// </summary>
        static IEnumerable<GameObject> Active() => Engine.live.ToArray().Where(g => g.activeInHierarchy);

        /// <summary>
        /// Returns null when no active object has the name; with duplicates, the first in live
        /// order wins.
        /// </summary>
        public static GameObject Find(string name) => Active().FirstOrDefault(g => g.name == name);

        /// <summary>Calls the public method on the scene's component that has it, as a wired button;
        /// "Class.Method" picks the component when two have the method. A method whose buttons are all
        /// hidden or not interactable, or that only the app store calls, is refused.</summary>
        void Press(string method, string arg)
        {
            // "ShopManager.PushNoAdKakin" gives the type ShopManager and the method PushNoAdKakin;
            // a bare name leaves the type null.
            string type = method.Contains('.') ? method.Split('.')[0] : null;
            method = method.Split('.').Last();
            // Scripts on active objects come first, then every live script again. A script on an
            // active object therefore wins, but one on an inactive object can still be reached.
            // The truth test drops destroyed scripts.
            IEnumerable<MonoBehaviour> scripts = Engine.behaviours.ToArray().Where(b => b && b.gameObject.activeInHierarchy)
                .Concat(Engine.behaviours.ToArray().Where(b => b));
            foreach (MonoBehaviour script in scripts)
            {
                MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
                // Only methods declared in the script's own assembly count, so public methods
                // inherited from engine classes are skipped. When a type is given, only that class
                // matches.
                if (m == null || m.DeclaringType.Assembly != script.GetType().Assembly || (type != null && script.GetType().Name != type)) continue;
                string key = script.GetType().Name + "." + method;
                if (SceneBuilder.storeOnly.Contains(key))
                {
                    Engine.Print("[host] only the app store calls " + key + ", after a paid purchase or a restore");
                    return;
                }
                // A method with no registered buttons can always be pressed; one with buttons
                // needs at least one that is active and interactable.
                if (SceneBuilder.buttons.TryGetValue(key, out List<GameObject> buttons)
                    && !buttons.Any(b => b && b.activeInHierarchy && b.GetComponent<Button>().interactable))
                {
                    Engine.Print("[host] " + buttons[0].name + " can't be pressed now");
                    return;
                }
                // Each parameter is filled from the single argument: an int is parsed, a string is
                // passed as is, and any other type gets the Text of the active object of that
                // name.
                object[] args = m.GetParameters().Select(p =>
                    p.ParameterType == typeof(int) ? int.Parse(arg) :
                    p.ParameterType == typeof(string) ? (object)arg :
                    Find(arg).GetComponent<Text>()).ToArray();
                // Only the first matching script is called; an exception thrown inside the method
                // goes to Engine.Error instead of ending the run.
                try { m.Invoke(script, args); }
                catch (TargetInvocationException e) { Engine.Error(e); }
                return;
            }
            Engine.Print("[host] nothing to press: " + method);
        }

        /// <summary>Pointer down and up on the object's handlers; moved by drag pixels in between.</summary>
        void Tap(string name, float drag)
        {
            GameObject target = Find(name);
            if (target == null)
            {
                Engine.Print("[host] nothing to tap: " + name);
                return;
            }
            // Down at (100, 100) and up at (100 + drag, 100), so "tap Card 50" ends 50 pixels to
            // the right.
            Vector2 at = new Vector2(100f, 100f);
            foreach (IPointerDownHandler h in target.components.OfType<IPointerDownHandler>().ToArray())
                h.OnPointerDown(new PointerEventData { at = at });
            foreach (IPointerUpHandler h in target.components.OfType<IPointerUpHandler>().ToArray())
                h.OnPointerUp(new PointerEventData { at = new Vector2(at.x + drag, at.y) });
        }

        void Type(string name, string text)
        {
            GameObject target = Find(name);
            // The object must be active and hold a Text.
            if (target?.GetComponent<Text>() == null) Engine.Print("[host] nothing to type in: " + name);
            else target.GetComponent<Text>().text = text;
        }

        void Show()
        {
            Engine.Print("[show] " + Scene);
            foreach (GameObject go in Active())
            {
                Text t = go.GetComponent<Text>();
                // Empty texts are skipped, and line breaks become " / " so each object prints on
                // one line.
                if (t != null && t.text != string.Empty) Engine.Print("  " + go.name + ": " + t.text.Replace("\n", " / "));
            }
        }
    }
}
