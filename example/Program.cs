// The start: `lobby K` or `fight FIGHTER [OPPONENT]`, then one command a line on standard input,
// each answered by a state line.
using System;
using System.Reflection;

public static class Program
{
    public static int Main(string[] args)
    {
        Stage stage;
        if (args.Length == 2 && args[0] == "lobby" && int.TryParse(args[1], out int k))
        {
            stage = Stage.Lobby(k);
        }
        else if ((args.Length == 2 || args.Length == 3) && args[0] == "fight" && Array.Exists(Stage.Fighters, t => t.Name == args[1])
            && (args.Length == 2 || Stage.FighterType(args[2]) != null))
        {
            stage = Stage.Fight(args[1], args.Length == 3 ? args[2] : null);
        }
        else
        {
            Console.Error.WriteLine("usage: lobby K | fight FIGHTER [OPPONENT]");
            return 2;
        }
        Console.WriteLine(stage.State());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            try
            {
                Console.WriteLine(stage.Run(line));
            }
            catch (Exception e)
            {
                // As Unity's console: a script's exception is printed and the game goes on.
                Console.Error.WriteLine(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }
        return 0;
    }
}
