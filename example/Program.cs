using System;
using System.IO;
using UnityEngine;

// The start program: builds a level scene (or the editor's, with --edit W H), then takes typed commands, one a line,
// and prints the board after each. The README lists the commands.
LevelScene scene = args[0] == "--edit"
    ? new LevelScene(int.Parse(args[1]), int.Parse(args[2]))
    : new LevelScene(Path.GetFileNameWithoutExtension(args[0]), File.ReadAllText(args[0]));
Console.WriteLine(scene.Board());
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (word.Length == 0)
    {
        continue;
    }
    Func<int, float> number = index => float.Parse(word[index]);
    try
    {
        switch (word[0])
        {
            case "left": scene.Swipe(-300, 0); break;
            case "right": scene.Swipe(300, 0); break;
            case "up": scene.Swipe(0, 300); break;
            case "down": scene.Swipe(0, -300); break;
            case "w": case "a": case "s": case "d": scene.Press(Enum.Parse<KeyCode>(word[0].ToUpper())); break;
            // The scene's hint buttons.
            case "tip": BallMove.Instance.btn_Tip(); break;
            case "tip1": BallMove.Instance.btn_Tip1(); break;
            case "wait": Engine.Run(number(1)); break;
            // The editor's level tool.
            case "walls": scene.editor.CreateAllWall(); break;
            case "col": scene.editor.DrawACol(scene.At(number(1), number(2)), scene.At(number(1), number(3))); break;
            case "row": scene.editor.DrawARow(scene.At(number(2), number(1)), scene.At(number(3), number(1))); break;
            case "player": scene.editor.CreatePlayer(scene.At(number(1), number(2))); break;
            case "play": scene.Play(); break;
            default: Console.WriteLine("unknown command: " + word[0]); continue;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
        continue;
    }
    Engine.Run(1);
    Console.WriteLine(scene.Board());
}
