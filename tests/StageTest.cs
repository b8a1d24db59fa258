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
        object mau = Stage.Field(stage.Fighter, "mau");
        return mau != null ? (float)mau : Stage.IsSecond(stage.Fighter.GetType()) ? HealthEne.Mau : HealthPla.Mau;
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
}
