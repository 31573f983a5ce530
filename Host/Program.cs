// The console host that does Unity's part: loads a scene (Prototype by default), then reads commands, one a
// line, runs frames for them and prints the screen after each.
//   frames N | tap | key NAME | click OBJECT | gui TEXT | load SCENE | show | quit
// (click NAME#N clicks the Nth active object of that name, for the rows instantiated from one prefab; gui TEXT#N
// presses the Nth button drawn with that text)
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var scene = args.Length > 0 ? args[0] : "Prototype";
            if (Array.IndexOf(Scenes.Names, scene) < 0)
            {
                Console.Error.WriteLine($"No scene named {scene}; the scenes are {string.Join(", ", Scenes.Names)}.");
                return 2;
            }
            Scenes.Install();
            Scenes.Load(scene);
            Engine.Frame();
            Console.WriteLine(Report.Describe());

            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
                try
                {
                    if (command == "quit") break;
                    if (!Run(command, arg)) continue;
                }
                catch (Exception e)
                {
                    Console.WriteLine($"! {command} {arg}: {e.GetType().Name}: {e.Message}");
                }
                Console.WriteLine(Report.Describe());
            }
            if (!Engine.QuitRequested) Engine.Quit();
            return 0;
        }

        // Runs one command; false when it is not one.
        public static bool Run(string command, string arg)
        {
            switch (command)
            {
                case "frames":
                    Engine.Frames(int.Parse(arg));
                    return true;
                case "tap":
                    Engine.PressMouse(0);
                    Engine.Frame();
                    return true;
                case "key":
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    Engine.Frame();
                    return true;
                case "click":
                    if (!Engine.Click(Report.Find(arg))) Console.WriteLine($"! {arg} is not clickable now");
                    Engine.Frame();
                    return true;
                case "gui":
                    Engine.PressGui(Report.Nth(arg, out int nth), nth);
                    Engine.Frame();
                    return true;
                case "load":
                    Application.LoadLevel(arg);
                    Engine.Frame();
                    return true;
                case "show":
                    return true;
                default:
                    Console.WriteLine("? commands: frames N | tap | key NAME | click OBJECT | gui TEXT | load SCENE | show | quit");
                    return false;
            }
        }
    }
}
