// The host's part: loads "Menu", then reads commands from standard input, one a line, echoes each and
// runs it: click Type.Method [arg], down X Y, up, wait S, show NAME. It ends at the end of input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Start("Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line);
        }
    }

    public static void Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "click" when w.Length > 1:
                Click(w[1], w.Length > 2 ? w[2] : null);
                break;
            case "down" when w.Length > 2:
                Engine.Press(Number(w[1]), Number(w[2]));
                break;
            case "up":
                Engine.Release();
                break;
            case "wait" when w.Length > 1:
                Engine.Run(Number(w[1]));
                break;
            case "show" when w.Length > 1:
                foreach (var g in Engine.Scene.Where(g => g.name == w[1])) Console.WriteLine(Engine.Show(g));
                break;
            default:
                Console.WriteLine("commands: click Type.Method [arg], down X Y, up, wait S, show NAME");
                break;
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // What a UI button wired to that method does: calls it on the scene's component of that type.
    static void Click(string target, string arg)
    {
        var name = target.Split('.');
        var type = typeof(Game_UI).Assembly.GetType(name[0]);
        var method = type?.GetMethod(name.Last());
        var component = type == null ? null : Engine.Scene.Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        if (method == null || component == null)
        {
            Console.WriteLine("no " + target + " in this scene");
            return;
        }
        var parameters = method.GetParameters();
        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null,
            parameters.Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray(), null);
    }
}
