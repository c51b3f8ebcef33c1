/*
 * Reads driver commands from standard input one line at a time, runs each against the scene built
 * in the mode named by the first argument, and prints the screen line after each.
 */
using System;

public static class Program {
  // dotnet run --project example -- [simple|target] < commands
  public static void Main(string[] args) {
    Game.Paced = true;
    Game.Build(args.Length > 0 ? args[0] : "");
    for (string line; (line = Console.ReadLine()) != null;) {
      try {
        Game.Command(line);
      }
      catch (Exception e) {
        Console.WriteLine(e.Message);
      }
      Console.WriteLine(Game.Screen());
    }
  }
}
