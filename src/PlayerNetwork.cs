/*
 * Runs the Photon lobby for a two-player match: Start connects and joins the lobby, Update copies
 * the room name from a UI Text, and OnGUI lists the rooms that RefreshHost fetched as join
 * buttons. CreateRoomm, a list button or JoinRandomm puts this client in a room, and OnJoinedRoom
 * then spawns the fighter and control prefabs chosen by k. InGame hides the list once this client
 * is in a game.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNetwork : MonoBehaviour
{
    public GameObject TenRoom;

    public string roomNamee;

    /// <summary>
    /// Null until RefreshHost runs, and not refreshed on its own; while it is null, OnGUI draws
    /// nothing and JoinRandomm only prints.
    /// </summary>
    private RoomInfo[] hostList;

    public Vector2 scrollPosition = new Vector2(0, 0);

    public bool InGame;

    private float width;
    private float height;

    public GameObject Canv;

    public Transform h;
    public Transform j;

    public string[] pla;
    public string[] ene;

    public string[] cont;
    public string[] cont1;

    public int k;

    // Start is called before the first frame update
    void Start()
    {
        print("Connecting to server ...");
        PhotonNetwork.ConnectUsingSettings("0.0.0");
        PhotonNetwork.JoinLobby();
        InGame = false;
        // k is a 1-based index into the prefab arrays, so it must be at least 1; with no choice
        // saved it is the first fighter.
        k = PlayerPrefs.GetInt("pla1", 1);
    }

    // Update is called once per frame
    void Update()
    {
        width = Screen.width;
        height = Screen.height;

        roomNamee = TenRoom.GetComponent<Text>().text;


    }

    void OnGUI()
    {
        if (hostList != null)
        {
            if (InGame == false)
            {
                // The content height grows by one button per room. Example: at 1080 pixels high, 4
                // rooms give 4 × 135 + 100 = 640.
                scrollPosition = GUI.BeginScrollView(new Rect(2 * width / 3 - width / 8, 10, width / 3, height * 7 / 8), scrollPosition, new Rect(0, 0, width / 3, hostList.Length * height / 8 + 100));
                for (int i = 0; i < hostList.Length; i++)
                {
                    if (hostList[i].visible)
                    {
                        // Full rooms keep their slot but get no button.
                        if (hostList[i].playerCount < 2)
                        {
                            if (GUI.Button(new Rect(0, (i) * height / 8, (width / 3.5f), height / 8), hostList[i].name))
                            {
                                PhotonNetwork.JoinRoom(hostList[i].name);
                            }
                        }
                    }
                }
                GUI.EndScrollView();
            }
        }

    }
    public void CreateRoomm()
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = 2;
        roomOptions.IsVisible = true;

        // The name checks short-circuit, so CreateRoom is only requested for a non-empty name.
        if (roomNamee != null && roomNamee != string.Empty && PhotonNetwork.CreateRoom(roomNamee, roomOptions, TypedLobby.Default))
        {
            print("Create room success ...");
            InGame = true;

        }
        else
        {
            print("Create room failed ...");
        }
    }

    void OnCreatedRoom()
    {
        print("room was created ...");

    }

    public void RefreshHost()
    {
        hostList = PhotonNetwork.GetRoomList();
        if (hostList == null || hostList.Length == 0)
        {
            print("no room");
        }
    }

    public void JoinRandomm()
    {
        //Join random room
        if (hostList != null)
        {
            PhotonNetwork.JoinRandomRoom();
        }
        else
        {
            print("there's no rooms ...");
        }
    }

    void OnConnectedToMaster()
    {
        print("connected to master ...");
        PhotonNetwork.JoinLobby(TypedLobby.Default);
    }

    void OnJoinedLobby()
    {
        print("join lobby");
    }

    void OnJoinedRoom()
    {
        print("go game ...");
        //Instantiate Player
        if (PhotonNetwork.isMasterClient)
        {
            // k - 1 turns the saved 1-based choice into an index, so every prefab array needs at
            // least k entries; the master client spawns at h and the other client at j.
            PhotonNetwork.Instantiate(pla[k - 1], h.transform.position, Quaternion.identity, 0);
            PhotonNetwork.Instantiate(cont[k-1], Canv.transform.position, Quaternion.identity, 0);
        }
        else
        {
            PhotonNetwork.Instantiate(ene[k - 1], j.transform.position, Quaternion.identity, 0);
            PhotonNetwork.Instantiate(cont1[k-1], Canv.transform.position, Quaternion.identity, 0);
            // A room creator has InGame set in CreateRoomm instead.
            InGame = true;
        }
		// Hides the lobby canvas for both roles once the prefabs are spawned.
		Canv.SetActive (false);

    }


    public void OutRoom()
    {
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.LeaveLobby();
    }
}
