using System;

// The start: the game's UI with its scripts, driven by one command a line from standard input.
public static class Program {
    public static void Main() {
        Host host = new Host();
        string line;
        while ((line = Console.ReadLine()) != null) host.Exec(line);
    }
}
