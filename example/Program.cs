// The host's part of Unity: builds the scene, runs frames and feeds the game typed input.
// Commands, one a line: frames N · click TEXT · key escape · tilt X · tap X Y · show NAME ·
// hide NAME · background · foreground · screen. End of input quits.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public static void Main()
    {
        UnityEngine.Random.InitState(1);
        StandIn.LoadScene(Scene.Build);
        StandIn.Step();
        string line;
        while (!StandIn.quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 2);
            var arg = words.Length > 1 ? words[1] : "";
            if (words[0] == "" || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "frames": StandIn.Step(int.Parse(arg)); break;
                case "click": if (!StandIn.Click(arg)) Console.WriteLine("(no button \"" + arg + "\" on screen)"); break;
                case "key": Input.PressKey(KeyCode.Escape); StandIn.Step(); break;
                case "tilt": Input.acceleration = new Vector3(Number(arg), 0, 0); break;
                case "tap":
                    var xy = arg.Split(' ');
                    Input.Tap(Number(xy[0]), Number(xy[1]));
                    StandIn.Step();
                    break;
                case "show":
                case "hide": StandIn.FindAny(arg)?.SetActive(words[0] == "show"); break;
                case "background": StandIn.Broadcast("OnApplicationPause", true); break;
                case "foreground": StandIn.Broadcast("OnApplicationPause", false); break;
                case "screen":
                    foreach (var item in StandIn.drawn) Console.WriteLine("  " + item);
                    foreach (var item in StandIn.Visible()) Console.WriteLine("  " + item);
                    break;
                default: Console.WriteLine("(unknown command)"); break;
            }
        }
        if (!StandIn.quit)
        {
            Application.Quit();
            StandIn.Step();
        }
    }
}
