// Stand-in for the Unity engine: the host's side, which the start (player/) and the tests drive.
// Nothing in the game's scripts calls it.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly List<string> itsLog = new List<string>();

        /// <summary>Where messages go as they happen: print, reported problems, exceptions.</summary>
        public static Action<string> Output;

        public static IReadOnlyList<string> Log
        {
            get { return itsLog; }
        }

        public static IReadOnlyList<GuiElement> LastFrame
        {
            get { return GUI.itsLastFrame; }
        }

        public static bool QuitRequested
        {
            get { return Application.itsQuitRequested; }
        }

        public static string ActiveScene
        {
            get { return SceneManager.itsActiveScene; }
        }

        internal static void Report(string message)
        {
            itsLog.Add(message);
            Output?.Invoke(message);
        }

        internal static void ReportException(Exception e)
        {
            Report(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Declares the input buttons and axes, as the engine's input settings do.</summary>
        public static void DefineInput(IEnumerable<string> buttons, IEnumerable<string> axes)
        {
            Input.Define(buttons, axes);
        }

        public static void AddScene(string name, Action build)
        {
            SceneManager.itsBuilders[name] = build;
        }

        /// <summary>Starts afresh: every object goes, time, input and the log are reset, the
        /// prefs are read from the file given, and the first scene is built.</summary>
        public static void Start(string firstScene, string prefsPath)
        {
            Engine.ClearScene();
            Engine.itsFrameCount = 0;
            Engine.itsTime = 0;
            Engine.itsPendingScene = null;
            Application.itsQuitRequested = false;
            Screen.itsWidth = 800;
            Screen.itsHeight = 600;
            Input.Clear();
            itsLog.Clear();
            GUI.itsLastFrame = new List<GuiElement>();
            PlayerPrefs.Load(prefsPath ?? PlayerPrefs.DefaultPath());
            SceneManager.Build(firstScene);
        }

        public static void Step()
        {
            Engine.Step();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.itsDeltaTime));
            for (int n = 0; n < frames && !QuitRequested; n++)
                Engine.Step();
        }

        public static void Press(string button)
        {
            Input.Press(button, true);
        }

        public static void Hold(string button)
        {
            Input.Press(button, false);
        }

        public static void Release(string button)
        {
            Input.Release(button);
        }

        public static void SetAxis(string axis, float value)
        {
            Input.SetAxis(axis, value);
        }

        /// <summary>Queues a click for the next frame: the first button whose text, texture
        /// name or tooltip is the text given takes it.</summary>
        public static void Click(string text)
        {
            GUI.itsClickText = text;
        }

        /// <summary>Queues a click at a point in the coordinates the scripts draw in.</summary>
        public static void ClickAt(float x, float y)
        {
            GUI.itsClickPoint = new Vector2(x, y);
        }

        public static bool ClickTaken
        {
            get { return GUI.itsClickTaken; }
        }

        /// <summary>The next text field drawn returns this text.</summary>
        public static void Type(string text)
        {
            GUI.itsTypedText = text;
        }

        public static bool TypeTaken
        {
            get { return GUI.itsTypedTaken; }
        }

        public static void Resize(int width, int height)
        {
            Screen.itsWidth = width;
            Screen.itsHeight = height;
        }

        /// <summary>The live objects of the scene that are active in the hierarchy.</summary>
        public static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    yield return go;
        }
    }
}
