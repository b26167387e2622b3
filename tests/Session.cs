using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as the README starts it, with its own prefs file, driven by typed commands.
/// </summary>
public sealed class Session
{
    public readonly string PrefsPath;
    private readonly StringWriter itsOutput = new StringWriter();
    private Player.Commands itsCommands;

    // A desktop folder, as the machines the game runs on have; screenshots go there.
    static Session()
    {
        Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Desktop"));
    }

    public Session(string prefsPath = null)
    {
        PrefsPath = prefsPath ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        itsCommands = new Player.Commands(itsOutput, PrefsPath);
    }

    /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
    public string Do(string commands)
    {
        int start = itsOutput.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n'))
            if (!itsCommands.Ended)
                itsCommands.Execute(line);
        return itsOutput.ToString().Substring(start);
    }

    public bool Ended
    {
        get { return itsCommands.Ended; }
    }

    public List<GuiElement> Screen
    {
        get { return Host.LastFrame.ToList(); }
    }

    public GuiElement Find(string text)
    {
        return Screen.FirstOrDefault(e => e.Text == text || e.Texture == text);
    }

    public bool Shows(string text)
    {
        return Screen.Any(e => e.Text.Contains(text) || e.Texture == text);
    }

    public string Log
    {
        get { return string.Join("\n", Host.Log); }
    }

    /// <summary>The saved file as the next start reads it.</summary>
    public string Saved(string key)
    {
        if (!File.Exists(PrefsPath))
            return null;
        foreach (string line in File.ReadAllLines(PrefsPath))
        {
            string[] parts = line.Split('\t');
            if (parts[0] == key)
                return parts[2];
        }
        return null;
    }
}
