using System;
using System.IO;
using UnityEngine;

// Each test plays its own scene with its own rooms file.
public abstract class StageTest : IDisposable
{
    protected readonly string rooms = Path.Combine(Path.GetTempPath(), "rooms-" + Guid.NewGuid() + ".txt");

    protected StageTest()
    {
        Environment.SetEnvironmentVariable("PHOTON_ROOMS", rooms);
    }

    public void Dispose()
    {
        File.Delete(rooms);
    }

    protected static float Health(Stage stage)
    {
        return Stage.Health(stage.Fighter);
    }

    // The bar the local fighter drains.
    protected static GameObject Bar(Stage stage)
    {
        if (Stage.Field(stage.Fighter, "mau") == null)
        {
            return UnityEngine.Object.FindObjectOfType<HealthPla>().gameObject;
        }
        return GameObject.FindGameObjectWithTag(Stage.IsSecond(stage.Fighter.GetType()) ? "Mau1" : "Mau");
    }

    // What the scripts print to the console (their exceptions) while the command runs.
    protected static string Errors(Stage stage, string command)
    {
        TextWriter console = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            stage.Run(command);
        }
        finally
        {
            Console.SetError(console);
        }
        return errors.ToString();
    }

    // Runs the command until done holds, at most 400 times.
    protected static void RunUntil(Stage stage, string command, Func<bool> done)
    {
        for (int i = 0; i < 400 && !done(); i++)
        {
            stage.Run(command);
        }
    }
}
