// Stand-in for Photon PUN and its game server, plain: the rooms live in one small file whose path
// the PHOTON_ROOMS setting gives (default under the temp folder), so a second run of the start can
// list and join the first run's room. Objects and RPCs are not relayed between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
    static readonly Queue<string> callbacks = new Queue<string>();
    static bool connected, inLobby;
    public static RoomInfo room { get; private set; }

    public static bool isMasterClient { get; private set; }

    static string RoomsFile
    {
        get { return Environment.GetEnvironmentVariable("PHOTON_ROOMS") ?? Path.Combine(Path.GetTempPath(), "photon-rooms.txt"); }
    }

    internal static void Reset()
    {
        callbacks.Clear();
        connected = inLobby = isMasterClient = false;
        room = null;
    }

    // Callbacks reach the scene's scripts at the start of the next frame.
    internal static void Dispatch()
    {
        while (callbacks.Count > 0)
        {
            string callback = callbacks.Dequeue();
            connected |= callback == "OnConnectedToMaster";
            Engine.Broadcast(callback);
        }
    }

    // Connected once OnConnectedToMaster arrives.
    public static bool ConnectUsingSettings(string gameVersion)
    {
        // The gameVersion argument is ignored here, whereas Photon keeps clients with different
        // game versions apart.
        callbacks.Enqueue("OnConnectedToMaster");
        return true;
    }

    public static bool JoinLobby()
    {
        return JoinLobby(TypedLobby.Default);
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (!connected || room != null)
        {
            return false;
        }
        inLobby = true;
        callbacks.Enqueue("OnJoinedLobby");
        return true;
    }

    public static bool LeaveLobby()
    {
        bool was = inLobby;
        inLobby = false;
        return was;
    }

    public static RoomInfo[] GetRoomList()
    {
        return inLobby ? Rooms(list => list.ToArray()) : new RoomInfo[0];
    }

    // An empty name gets one from the server, as Photon's does.
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected || room != null)
        {
            return false;
        }
        string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
        RoomInfo created = Rooms(list =>
        {
            if (list.Any(r => r.name == name))
            {
                return null;
            }
            // A room made with MaxPlayers 0 can never be joined here, since Join needs playerCount
            // below maxPlayers, whereas Photon reads 0 as no limit.
            list.Add(new RoomInfo(name, 1, roomOptions.MaxPlayers, roomOptions.IsVisible));
            return list.Last();
        });
        if (created != null)
        {
            Enter(created, true);
            callbacks.Enqueue("OnCreatedRoom");
            callbacks.Enqueue("OnJoinedRoom");
        }
        // A taken name only returns false here, with no callback, where Photon reports the failure
        // through OnPhotonCreateRoomFailed.
        return created != null;
    }

    public static bool JoinRoom(string roomName)
    {
        return Join(r => r.name == roomName);
    }

    public static bool JoinRandomRoom()
    {
        return Join(r => r.visible);
    }

    static bool Join(Func<RoomInfo, bool> match)
    {
        if (!connected || room != null)
        {
            return false;
        }
        RoomInfo joined = Rooms(list =>
        {
            RoomInfo open = list.FirstOrDefault(r => match(r) && r.playerCount < r.maxPlayers);
            if (open != null)
            {
                open.playerCount++;
            }
            return open;
        });
        if (joined == null)
        {
            // A failed join returns false with no callback here, whereas Photon's JoinRoom and
            // JoinRandomRoom return true once the request is sent and report the failure later
            // through a callback.
            return false;
        }
        Enter(joined, false);
        callbacks.Enqueue("OnJoinedRoom");
        return true;
    }

    static void Enter(RoomInfo joined, bool master)
    {
        room = joined;
        isMasterClient = master;
        inLobby = false;
    }

    // The count goes down, and an empty room goes.
    public static bool LeaveRoom()
    {
        if (room == null)
        {
            return false;
        }
        string left = room.name;
        Rooms(list =>
        {
            RoomInfo r = list.FirstOrDefault(x => x.name == left);
            if (r != null && --r.playerCount <= 0)
            {
                list.Remove(r);
            }
            return true;
        });
        // No OnLeftRoom callback is queued here, unlike Photon.
        room = null;
        isMasterClient = false;
        return true;
    }

    // Copies the prefab the host registered under this name; its PhotonViews are this client's.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (!Engine.prefabs.TryGetValue(prefabName, out GameObject prefab))
        {
            Console.Error.WriteLine("No prefab named \"" + prefabName + "\"");
            return null;
        }
        // Nothing here checks that this client is in a room, which Photon requires before it
        // instantiates, and the prefab comes from Engine.prefabs rather than a Resources folder.
        GameObject copy = UnityEngine.Object.Instantiate(prefab, position, rotation);
        foreach (PhotonView view in Engine.Tree(copy).Select(g => g.GetComponent<PhotonView>()).Where(v => v != null))
        {
            view.isMine = true;
        }
        return copy;
    }

    // Reads the rooms file, lets change change the list, and writes it back, holding the file
    // meanwhile so that another run waits.
    static T Rooms<T>(Func<List<RoomInfo>, T> change)
    {
        using (FileStream file = Open())
        {
            StreamReader reader = new StreamReader(file);
            List<RoomInfo> list = new List<RoomInfo>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] f = line.Split('\t');
                list.Add(new RoomInfo(f[0], int.Parse(f[1]), int.Parse(f[2]), bool.Parse(f[3])));
            }
            T result = change(list);
            file.SetLength(0);
            StreamWriter writer = new StreamWriter(file);
            foreach (RoomInfo r in list)
            {
                writer.WriteLine(string.Join("\t", r.name, r.playerCount, r.maxPlayers, r.visible));
            }
            writer.Flush();
            return result;
        }
    }

    static FileStream Open()
    {
        for (int tries = 0; ; tries++)
        {
            try
            {
                return new FileStream(RoomsFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException) when (tries < 50)
            {
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}

public class PhotonView : Component
{
    public bool isMine;

    // Calls the [PunRPC] method on this object's scripts; a null args array means none.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target != PhotonTargets.Others)
        {
            Engine.SendRpc(gameObject, methodName, typeof(PunRPC), parameters);
        }
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets
{
    /// <summary>
    /// Only two targets exist here, whereas Photon's enum also has MasterClient, buffered and
    /// via-server targets.
    /// </summary>
    Others,
    All
}

public class RoomInfo
{
    public string name { get; private set; }
    public int playerCount { get; internal set; }
    public bool visible { get; private set; }
    internal int maxPlayers;

    internal RoomInfo(string name, int playerCount, int maxPlayers, bool visible)
    {
        this.name = name;
        this.playerCount = playerCount;
        this.maxPlayers = maxPlayers;
        this.visible = visible;
    }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsVisible = true;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}
