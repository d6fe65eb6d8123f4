// Stands in for the Unity player, not part of the game: starts the scene, then reads typed
// commands (Type[:n] Method [int], key K, scroll N, wait N, quit) and prints the screens after each.
using System;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        GameScene.Load();
        Console.Write(GameScene.Show());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            GameScene.Run(line);
            Console.Write(GameScene.Show());
        }
    }
}
