/*
 * Drives the Port scene through Program commands and pumped frames. The tests cover entering with
 * a port cell, switching cells, saving the cell and camera pose on exit, refusing exit without
 * supplies, moving the camera on a click, and entering with no cell. Enter starts the program,
 * waits, then loads Port with the given scene arguments. The frame counts give the scene loads and
 * transitions time to finish. The helpers find scene objects by path and read the profile's saved
 * Port scene data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PortTests : GameTest
{
    static PortCellInfo Cell(string name) { return Assets.GetItem<PortCellInfo>(name); }

    static bool Active(string path) { return Engine.FindPath(path).activeSelf; }

    static Transform Camera() { return Engine.FindPath("Port/Camera").transform; }

    /// <summary>
    /// The Port scene's saved data from the profile, as written when the scene is left.
    /// </summary>
    static Node SceneData() { return RegistryGame.LoadProfileData()["scenes"]["Port"]["data"]; }

    static void Enter(params object[] args)
    {
        Program.Start();
        // Forty frames let Program.Start settle before the scene load, and forty more let the load
        // finish.
        Engine.Frames(40);
        ScenesGame.instance.LoadSceneWithArgs("Port", args);
        Engine.Frames(40);
    }

    [Fact]
    public void EnteringBuildsTheCellsPortWithItsObjectsOpen()
    {
        var entered = new List<PortCellInfo>();
        Action<PortCellInfo> onEnter = entered.Add;
        // Collects every cell the Enter event reports, so the test can show that a later
        // SceneParams message enters again.
        Messenger.AddListener(Port.EventType.Enter, onEnter);
        Enter(Cell("Tortuga"));

        Assert.Equal("Tortuga@prefab", Port.instance.portPrefab.name);
        Assert.True(Active("Port/Objects/Market/FishMarket") && Active("Port/Objects/Tavern/RumShack"));
        Assert.False(Active("Port/Objects/Shipyard/Slipway"));
        // Only the enabled objects are listed as active, in this order.
        Assert.Equal(new[] { "Market", "Tavern" }, Array.ConvertAll(new List<PortActiveObject>(Port.instance.activeObjects).ToArray(), o => o.name));

        // New scene params while in Port rebuild it for the new cell: the old prefab and its
        // objects are gone, one PortPrefab remains, and Enter fires a second time.
        Messenger.Invoke(Scenes.EventType.SceneParams, new object[] { Cell("PortRoyal") });
        Engine.Frame();
        Messenger.RemoveListener(Port.EventType.Enter, onEnter);

        Assert.Equal("PortRoyal@prefab", Assert.Single(UnityEngine.Object.FindObjectsOfType<PortPrefab>()).name);
        Assert.Null(Engine.FindPath("Port/Objects/Market/FishMarket"));
        Assert.True(Active("Port/Objects/Shipyard/Drydock") && !Active("Port/Objects/Market/StoneMarket"));
        Assert.Equal(new[] { Cell("Tortuga"), Cell("PortRoyal") }, entered);
    }

    [Fact]
    public void TheSavedCellAndCameraPoseAreBackOnReturn()
    {
        Enter(Cell("Tortuga"));
        Camera().position = new Vector3(1, 2, 3);
        Camera().rotation = Quaternion.Euler(0, 90, 0);

        // Exiting stores the enabled objects in the assets data and the cell and camera pose in
        // the scene data, which the return below relies on.
        Program.Run("send Port Exit", TextWriter.Null);
        Engine.Frames(40);
        Assert.True(ScenesGame.instance.NowMain());
        Assert.Equal("Market", RegistryGame.GetAssetsData()["Tortuga"]["enabledObjects"].text);
        // After Restart, Enter with no arguments restores the saved cell and camera pose.
        Restart();
        Enter();

        Assert.Same(Cell("Tortuga"), Port.instance.portCellInfo);
        Assert.True(Camera().position == new Vector3(1, 2, 3));
        Assert.True(Camera().rotation == Quaternion.Euler(0, 90, 0));
    }

    [Fact]
    public void ExitIsRefusedWhileBattleOrTravelSuppliesAreOut()
    {
        Enter(Cell("Tortuga"));
        // Pumps one frame so the message frame appears, then reads its text.
        Func<string> message = () => { Engine.Frame(); return Engine.FindPath("UI/Message/Text").GetComponent<UILabel>().text; };

        // Battle supplies are checked first; the travel message only appears once battle supplies
        // are back, which the test gets from UpdateGameResources.
        Profile.instance.battleRes = 0;
        Program.Run("send Port Exit", TextWriter.Null);
        Assert.Equal(TextGame.NeedBattleRes(), message());
        Profile.instance.UpdateGameResources();
        Profile.instance.travelRes = 0;
        Program.Run("send Port Exit", TextWriter.Null);
        Assert.Equal(TextGame.NeedTravelRes(), message());
        Engine.Frames(40);
        // Refused exits keep the Port scene loaded even after the wait.
        Assert.Equal("Port", ScenesGame.instance.current);

        Profile.instance.travelRes = 1;
        Program.Run("send Port Exit", TextWriter.Null);
        Engine.Frames(40);
        Assert.True(ScenesGame.instance.NowMain());
    }

    [Fact]
    public void ClickingAPortObjectMovesTheCameraToItsPointInHalfASecond()
    {
        Enter(Cell("Tortuga"));
        var point = Engine.FindPath("Port/Objects/Tavern/View").transform;
        // Tilting the view point shows that rotation is copied as well as position.
        point.rotation = Quaternion.Euler(20, -30, 0);

        Program.Run("click Port/Objects/Tavern", TextWriter.Null);
        // At 8 frames the camera is still moving; by 16 frames it sits exactly at the point's
        // pose.
        Engine.Frames(8);
        Assert.False(Camera().position == point.position);
        Engine.Frames(8);

        Assert.True(Camera().position == point.position);
        Assert.True(Camera().rotation == point.rotation);
    }

    [Fact]
    public void WithoutASavedCellThePortIsNotSavedAndTheTestCellComesAfterASecond()
    {
        Program.Start();
        Engine.Frames(40);
        // Loading Port by name passes no cell arguments.
        Program.Run("send Scenes LoadScene Port", TextWriter.Null);
        Engine.FramesUntil(() => Port.instance != null, 100);
        Engine.Frames(20);
        // No cell is set 20 frames after the scene appears; the test cell is set within the next
        // 15.
        Assert.Null(Port.instance.portCellInfo);
        Engine.Frames(15);
        Assert.Same(Cell("PortRoyal"), Port.instance.portCellInfo);

        Program.Run("send Port Exit", TextWriter.Null);
        Engine.Frames(40);

        Assert.True(ScenesGame.instance.NowMain());
        // With no saved cell, exit stores neither a cell nor a camera position.
        Assert.Null(SceneData()["portCellInfo"].text);
        Assert.False(SceneData().HaveChildren("cameraPosition"));
    }
}
