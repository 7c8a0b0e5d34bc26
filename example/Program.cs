using System;
using System.Linq;
using UnityEngine;

// dotnet run --project example -- [--handheld] [scene]
// Reads input lines from standard input and prints one status line after each.
public static class Program
{
    public static void Main(string[] args)
    {
        var scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "GamePlay";
        Console.WriteLine(Host.Start(scene, args.Contains("--handheld")));
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Console.WriteLine(Host.Run(line));
    }
}
