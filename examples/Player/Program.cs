/*
 * Reads the start scene, "new" and a save directory from the arguments, then launches the game
 * through Host and prints the full screen. After that it reads one command a line until quit or
 * end of input, calls Host for it and prints what changed. Standard error is wrapped so that
 * logged errors also show as one line in the stdout transcript.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// dotnet run --project examples/Player [SCENE [new]] [--save DIR]
/// Commands on stdin, one a line: click NAME, longpress NAME, tap, flick up|down|left|right, pan DX,
/// type TEXT, wait SECONDS, show, quit. After each command, what changed on screen; `show` prints it all.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "title", save = null;
        bool newGame = false;
        for (int i = 0; i < args.Length; i++) {
            // --save takes the next argument as its value; any unrecognised argument prints the
            // usage and exits with code 2.
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else if (args[i] == "new") newGame = true;
            else if (Array.IndexOf(Scenes.Names, args[i]) >= 0) scene = args[i];
            else {
                Console.Error.WriteLine("usage: Player [" + string.Join("|", Scenes.Names) + " [new]] [--save DIR]");
                return 2;
            }
        }
        // The path is made absolute, so a relative save directory is resolved against the current
        // directory.
        if (save != null) Application.persistentDataPath = System.IO.Path.GetFullPath(save);
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        // Wrapped before Host.Start, so errors logged during the launch are echoed too.
        Console.SetError(new ErrorEcho(Console.Error));

        Host.Start(scene, newGame);
        Console.WriteLine(Host.Show());
        string line;
        while ((line = Console.ReadLine()) != null) {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            // The command is the text before the first space, and the rest, trimmed, is the
            // argument; text given to type keeps its inner spaces.
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (cmd) {
                case "click": Host.Click(arg); break;
                case "longpress": Host.LongPress(arg); break;
                case "tap": Host.Tap(); break;
                case "flick": Host.Flick(arg); break;
                case "pan": if (Number(arg, out var dx)) Host.Pan(dx); break;
                case "type": Host.Type(arg); break;
                case "wait": if (Number(arg, out var s)) Host.Wait(s); break;
                // Changes runs first so the next command's report does not repeat what this Show
                // prints; continue skips the report at the end of the loop.
                case "show": Host.Changes(); Console.WriteLine(Host.Show()); continue;
                case "quit": case "exit": return 0;
                default:
                    Console.WriteLine("commands: click NAME, longpress NAME, tap, flick up|down|left|right, pan DX, type TEXT, wait SECONDS, show, quit");
                    continue;
            }
            // Also runs after a command that failed, such as a bad number or an unknown name, so
            // frames that already ran are still reported.
            var changes = Host.Changes();
            if (changes != "") Console.WriteLine(changes);
        }
        return 0;
    }

    /// <summary>Standard error (where Debug.Log goes) with a one-line echo on stdout of logged errors and
    /// exceptions, so the transcript shows when the game fails.</summary>
    sealed class ErrorEcho : System.IO.TextWriter
    {
        readonly System.IO.TextWriter inner;
        public ErrorEcho(System.IO.TextWriter inner) { this.inner = inner; }
        public override System.Text.Encoding Encoding => inner.Encoding;
        public override void Write(char value) => inner.Write(value);
        public override void Write(string value) => inner.Write(value);
        /// <summary>
        /// Only values starting with "Exception:" or "Error:" are echoed, as their first line plus
        /// the first stack frame outside System, prefixed with "!". Writes that go through Write
        /// are passed on without an echo.
        /// </summary>
        public override void WriteLine(string value)
        {
            inner.WriteLine(value);
            if (value == null || !(value.StartsWith("Exception:") || value.StartsWith("Error:"))) return;
            var lines = value.Split('\n');
            var at = Array.Find(lines, l => l.TrimStart().StartsWith("at ") && !l.TrimStart().StartsWith("at System.")) ?? "";
            Console.WriteLine("! " + lines[0].Trim() + " " + at.Trim());
        }
    }

    static bool Number(string text, out float value)
    {
        // The invariant culture makes "0.5" parse the same under every locale; on failure the
        // command is skipped after printing a note.
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return true;
        Console.WriteLine("not a number: " + text);
        return false;
    }
}
