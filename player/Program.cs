/*
 * The start program: boots the game as Unity would load its first scene, then reads one command a line from
 * standard input (tap, click, drag, wait, show, pause, resume, quit), each followed by one frame.
 */
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        GameHost.StartTimeService(Environment.GetEnvironmentVariable("GAME_TIME_SERVICE") != "off");
        GameHost.Boot();
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            if (!GameHost.Command(line)) break;
        }
        GameHost.End();
        return 0;
    }
}
