/*
 * Reads commands from standard input one line at a time and turns each into calls on Host that
 * feed input, run frames or print state, writing replies and host messages to one writer. The
 * Commands constructor sets the output, names the buttons and axes, registers the three scenes and
 * starts the first; Main then calls Execute for each line until Ended turns true or input runs
 * out. Blank lines and lines starting with '#' do nothing. Bad arguments are answered with a "? "
 * line instead of ending the run.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The host's part: hands the game's scenes to the engine stand-in, loads the first one and
    /// runs frames as typed commands ask, one command a line.
    /// </summary>
    public sealed class Commands
    {
        public static readonly string[] Buttons =
        {
            "Fire", "Break", "Void", "Help", "Up", "Down", "Save",
            "Select0", "Select1", "Select2", "Select3", "Select4", "Select5", "Select6", "Select7", "Select8", "Select9",
        };

        public static readonly string[] Axes = { "Thrust", "Turn" };

        private readonly TextWriter itsOut;

        public Commands(TextWriter output, string prefsPath)
        {
            itsOut = output;
            // Host messages go to the same writer as the command replies, so both appear in the
            // order they were written.
            Host.Output = message => itsOut.WriteLine(message);
            Host.DefineInput(Buttons, Axes);
            Host.AddScene("EntranceHall", EntranceHallScene.Build);
            Host.AddScene("HomeBase", HomeBaseScene.Build);
            Host.AddScene("BattleField", BattleFieldScene.Build);
            // Start comes after every AddScene, so the scene it loads is already registered; Main
            // passes null as the prefs path.
            Host.Start("EntranceHall", prefsPath);
        }

        public bool Ended
        {
            // Main checks this before each read, so once the host reports a quit no further line
            // is read.
            get { return Host.QuitRequested; }
        }

        public void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                return;
            string rest = words.Length > 1 ? words[1].Trim() : "";
            // Only argument, format and index errors are caught: "wait" with no number fails on
            // args[0] and "wait x" fails in float.Parse, and both become one "? " reply; any other
            // exception ends the program.
            try
            {
                Run(words[0], rest);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                // Only the first line of the message is printed, so each reply takes one output
                // line.
                itsOut.WriteLine("? " + e.Message.Split('\n')[0]);
            }
        }

        private void Run(string command, string rest)
        {
            // Numeric commands read the space-separated args, while button, click and type
            // commands take the whole rest, so those names may contain spaces.
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "wait":
                    Host.Run(Number(args[0]));
                    break;
                case "press":
                    Host.Press(rest);
                    // Each input command runs one Step, so its effect lands in a frame before the
                    // next command is read.
                    Host.Step();
                    break;
                case "hold":
                    Host.Hold(rest);
                    Host.Step();
                    break;
                case "release":
                    Host.Release(rest);
                    Host.Step();
                    break;
                case "axis":
                    // The axis value is set without stepping; it is first seen by the next command
                    // that runs a frame.
                    Host.SetAxis(args[0], Number(args[1]));
                    break;
                case "click":
                    Host.Click(rest);
                    Host.Step();
                    // ClickTaken is read after the Step, once the frame that received the click
                    // has run.
                    if (!Host.ClickTaken)
                        itsOut.WriteLine("? no button " + rest);
                    break;
                case "clickat":
                    Host.ClickAt(Number(args[0]), Number(args[1]));
                    Host.Step();
                    if (!Host.ClickTaken)
                        itsOut.WriteLine("? no button at " + rest);
                    break;
                case "type":
                    Host.Type(rest);
                    Host.Step();
                    if (!Host.TypeTaken)
                        itsOut.WriteLine("? no text field");
                    break;
                case "screen":
                    foreach (GuiElement e in Host.LastFrame)
                        itsOut.WriteLine(e.ToString());
                    break;
                case "objects":
                    // With no argument every object is listed; otherwise only objects whose tag
                    // equals the argument exactly.
                    foreach (GameObject go in Host.Objects().Where(o => rest.Length == 0 || o.tag == rest))
                        itsOut.WriteLine(go.name + " " + go.tag + " " + go.transform.position);
                    break;
                case "resize":
                    // The cast truncates toward zero, so "800.9" gives 800.
                    Host.Resize((int)Number(args[0]), (int)Number(args[1]));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    itsOut.WriteLine("? unknown command " + command);
                    break;
            }
        }

        private static float Number(string text)
        {
            // The invariant culture makes "0.5" parse the same under every locale; "0,5" throws
            // FormatException.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Commands commands = new Commands(Console.Out, null);
            string line;
            // Ended is tested before ReadLine, so no line is taken after a quit.
            while (!commands.Ended && (line = Console.ReadLine()) != null)
                commands.Execute(line);
            // The end of the input closes the window: the game quits as it does on quit.
            if (!commands.Ended)
                Application.Quit();
            return 0;
        }
    }
}
