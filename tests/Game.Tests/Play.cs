/*
 * Wraps one GameHost for a test. The constructor gives the host a save folder and a store file,
 * and clears the app store's paid flag, its owned list and the random seed, so each Play starts
 * from the same state. Start and Do forward scene names and typed commands to the host and return
 * the Play so calls chain. The other members read back the scene, printed output, coins, saved
 * keys and scene objects.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One player at the console host: a fresh save folder (or a given one) and a store file, the
    /// commands a player types, and what the game printed and saved.
    /// </summary>
    sealed class Play
    {
        public readonly GameHost Host;
        public readonly StringWriter Out = new StringWriter();
        public readonly string Dir;
        public readonly string Store;

        public Play(string dir = null, string store = null)
        {
            // Passing an earlier Play's store path lets two players share one store file while
            // each keeps its own save folder.
            Dir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
            Store = store ?? Path.Combine(Dir, "store.json");
            Host = new GameHost(Path.Combine(Dir, "save"), Store, Out);
            AppStore.Store.paid = false;
            AppStore.Store.owned.Clear();
            UnityEngine.Random.seed = 1;
        }

        public Play Start(string scene)
        {
            Host.Start(scene);
            return this;
        }

        public Play Do(params string[] commands)
        {
            foreach (string command in commands) Host.Run(command);
            return this;
        }

        /// <summary>A new game as a new player plays it: title tap, name, comment, done.</summary>
        public Play NewGame(string name = "Alice", string comment = "Hello")
            => Start("TitleScene").Do("press PushStartButton", "type nameInputFieldText " + name,
                "type commentInputFieldText " + comment, "press PushUserNameDoneButton", "wait 1.5");

        public string Scene => Host.Scene;
        public string Printed => Out.ToString();
        public static System.Collections.Generic.List<string> Errors => UnityEngine.Engine.errors;
        /// <summary>
        /// 100 is only the value returned when no coin entry exists.
        /// </summary>
        public int Coin => PlayerPrefs.GetInt("coin", 100);
        public bool Saved(string key) => ES2.Exists(key);
        public T Load<T>(string key) => ES2.Load<T>(key);
        public System.Collections.Generic.List<T> LoadList<T>(string key) => ES2.LoadList<T>(key);
        public void Save<T>(T value, string key) => ES2.Save(value, key);
        public static GameObject Find(string name) => GameHost.Find(name);
        /// <summary>
        /// Find returns null for a missing object, so its text reads as null.
        /// </summary>
        public static string Text(string name) => Find(name)?.GetComponent<Text>().text;
        public static bool Shown(string name) => Find(name) != null;
        public static T Script<T>() where T : Component => (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }
}
