// The README's start command runs this: it loads the scene, prints the screen, then reads one
// command a line from standard input until quit or the end of input, printing after each command
// what changed on screen. The game's log goes to standard error.
using System;

public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        Console.Write(host.Show());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Console.Write(host.Execute(line));
        }
    }
}
