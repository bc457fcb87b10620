using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Buildings;
using UnityEngine;

// drives the game as the program does: example/'s scenes on the Unity stand-in, with touch commands
public static class Play
{
    public static string[] Load(string scene) => Capture(() =>
    {
        Game.Start();
        Host.LoadScene(scene);
    });

    // the main menu, Start, and the level's first frame
    public static void StartGame()
    {
        Load("main_menu");
        Run("tap 400 400", "wait 0.02");
    }

    // what the commands print, a line each
    public static string[] Run(params string[] commands) => Capture(() => Array.ForEach(commands, Host.Command));

    /// <summary>
    /// Only objects with a collider within 100 units of the origin are found.
    /// </summary>
    public static T[] All<T>() => Physics2D.OverlapCircleAll(Vector2.zero, 100).Select(hit => hit.GetComponent<T>()).Where(found => found != null).ToArray();

    /// <summary>
    /// Null when nothing at that cell has a T.
    /// </summary>
    public static T On<T>(int column, int row) => Physics2D.OverlapCircleAll(Game.At(column, row), 0.01f).Select(hit => hit.GetComponent<T>()).FirstOrDefault(found => found != null);

    public static string[] Names(int column, int row) => Physics2D.OverlapCircleAll(Game.At(column, row), 0.01f).Select(hit => hit.name).ToArray();

    /// <summary>
    /// Reads the private field by name, so renaming it makes GetField return null and this call
    /// throw.
    /// </summary>
    public static int Ammo(Tower tower) => (int)typeof(Tower).GetField("_ammo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tower);

    /// <summary>
    /// Console.Out is process-wide, so it is put back in finally; otherwise a throwing action would
    /// leave later code writing into this dropped writer.
    /// </summary>
    private static string[] Capture(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }

        // Empty lines are dropped, so a command that prints nothing adds no entry.
        return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }
}
