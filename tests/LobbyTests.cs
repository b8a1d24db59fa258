/*
 * Tests the online lobby through Stage.Lobby scenes that share the rooms file StageTest sets, so a
 * room hosted in one Stage is listed in the next. HostRoom types a name and calls CreateRoomm, and
 * JoinRoom refreshes the list and clicks a room's button. The int given to Lobby lines up with
 * entry k-1 of pla, ene, cont and cont1, as the asserts show: 2 gives index 1 and 1 gives index 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// L1 to L4: the online lobby, each run of the start a new Stage on the same rooms file.
public class LobbyTests : StageTest
{
    /// <summary>
    /// A name is typed first because CreateRoomm with an empty name creates no room.
    /// </summary>
    static Stage HostRoom(string name, int k)
    {
        Stage stage = Stage.Lobby(k);
        stage.Run("type " + name);
        stage.Run("CreateRoomm");
        return stage;
    }

    /// <summary>
    /// RefreshHost must come before the click, since a room gets a button only after a refresh.
    /// </summary>
    static Stage JoinRoom(string name, int k)
    {
        Stage stage = Stage.Lobby(k);
        stage.Run("RefreshHost");
        stage.Run("click " + name);
        return stage;
    }

    [Fact]
    public void L1_a_refresh_lists_a_button_for_each_joinable_room()
    {
        // Hosting and then joining fills "full", so the later refresh should list only "open"; a
        // new Lobby shows no labels before it refreshes.
        HostRoom("full", 1);
        JoinRoom("full", 1);
        HostRoom("open", 1);
        Stage stage = Stage.Lobby(1);
        Assert.Empty(Host.Labels);
        stage.Run("RefreshHost");
        Assert.Equal(new[] { "open" }, Host.Labels);
    }

    [Fact]
    public void L2_hosting_spawns_the_chosen_fighter_and_panel_at_h()
    {
        Stage stage = HostRoom("arena", 2);
        Assert.True(stage.Network.InGame);
        Assert.True(PhotonNetwork.isMasterClient);
        // The host is master, gets pla[1] tagged "pla" at h's x, and the Canv object is switched
        // off.
        Assert.Equal(stage.Network.pla[1], stage.Fighter.GetType().Name);
        Assert.Equal("pla", stage.Fighter.tag);
        Assert.Equal(stage.Network.h.position.x, stage.Fighter.transform.position.x, 1);
        Assert.Equal(stage.Network.cont[1], stage.Panel.GetType().Name);
        Assert.False(stage.Network.Canv.activeSelf);
    }

    [Fact]
    public void L2_hosting_with_no_saved_choice_spawns_the_first_fighter()
    {
        Stage stage = Stage.Lobby(2);
        // A fresh copy of the lobby starts with pla1 never saved (PlayerPrefs outlives a scene).
        ((Dictionary<string, int>)typeof(PlayerPrefs).GetField("ints", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Remove("pla1");
        // The copy is made after pla1 is removed, and the original is switched off so only the
        // copy hosts.
        PlayerNetwork lobby = Object.Instantiate(stage.Network, stage.Network.transform.position, Quaternion.identity);
        stage.Network.gameObject.SetActive(false);
        stage.Run("type arena");
        lobby.CreateRoomm();
        stage.Run("wait 0.1");
        Assert.True(lobby.InGame);
        Assert.Equal(lobby.pla[0], stage.Fighter.GetType().Name);
        Assert.Equal(lobby.cont[0], stage.Panel.GetType().Name);
    }

    [Fact]
    public void L2_an_empty_room_name_is_refused()
    {
        Stage stage = Stage.Lobby(2);
        stage.Run("CreateRoomm");
        // Without a name no room exists and nothing spawns, and a second lobby's refresh finds
        // nothing either.
        Assert.Null(PhotonNetwork.room);
        Assert.False(stage.Network.InGame);
        Assert.Null(stage.Fighter);
        Stage.Lobby(2).Run("RefreshHost");
        Assert.Empty(Host.Labels);
    }

    [Fact]
    public void L3_joining_a_listed_room_spawns_the_second_fighter_at_j()
    {
        HostRoom("arena", 2);
        Stage stage = JoinRoom("arena", 2);
        Assert.Equal("arena", PhotonNetwork.room.name);
        // The joiner is not master and gets ene[1], tagged "ene", at j's x, with panel cont1[1].
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.True(stage.Network.InGame);
        Assert.Equal(stage.Network.ene[1], stage.Fighter.GetType().Name);
        Assert.Equal("ene", stage.Fighter.tag);
        Assert.Equal(stage.Network.j.position.x, stage.Fighter.transform.position.x, 1);
        Assert.Equal(stage.Network.cont1[1], stage.Panel.GetType().Name);
        Assert.False(stage.Network.Canv.activeSelf);
    }

    [Fact]
    public void L3_join_random_takes_any_open_room()
    {
        HostRoom("somewhere", 1);
        Stage stage = Stage.Lobby(1);
        stage.Run("JoinRandomm");
        // JoinRandomm finds no room before a refresh; after RefreshHost it enters the only open
        // room.
        Assert.Null(PhotonNetwork.room);
        stage.Run("RefreshHost");
        stage.Run("JoinRandomm");
        Assert.Equal("somewhere", PhotonNetwork.room.name);
        Assert.Equal(stage.Network.ene[0], stage.Fighter.GetType().Name);
    }

    [Fact]
    public void L4_leaving_frees_the_place_and_an_empty_room_goes()
    {
        HostRoom("arena", 1);
        Stage joiner = JoinRoom("arena", 1);
        joiner.Run("OutRoom");
        Assert.Null(PhotonNetwork.room);
        Stage host = Stage.Lobby(1);
        host.Run("RefreshHost");
        // Once the joiner leaves, "arena" is joinable again, while a room left by its only player
        // is gone from the next refresh.
        Assert.Equal(new[] { "arena" }, Host.Labels);
        HostRoom("alone", 1).Run("OutRoom");
        Stage.Lobby(1).Run("RefreshHost");
        Assert.Equal(new[] { "arena" }, Host.Labels);
    }
}
