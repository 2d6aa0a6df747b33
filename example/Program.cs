// The host's part: starts the game at the Login scene in the save folder given (./save by
// default) and reads typed commands from standard input until it ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host host = new Host(args.Length > 0 ? args[0] : "save");
        host.Start();
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            host.Command(line);
        }
        host.Command("quit");
    }
}
