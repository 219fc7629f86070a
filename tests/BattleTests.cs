/*
 * Drives a sea battle end to end through console commands and whole engine frames, then checks the
 * quest, scene and UI state that results. StartBattle boots the program, loads the Map scene and
 * starts the SeaBattle quest, waiting 40 frames after each step so every stage can settle before
 * the next. One test builds a Target and Life by hand outside any scene to check damage and party
 * rules alone.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Looks up a loaded asset by name, so every call for the same name in a test refers to the
    /// same QuestInfo.
    /// </summary>
    static T Item<T>(string name) where T : Asset { return Assets.GetItem<T>(name); }

    static void StartBattle()
    {
        Program.Start();
        Engine.Frames(40);
        Program.Run("send Scenes LoadScene Map", TextWriter.Null);
        Engine.Frames(40);
        // The battle only exists once this quest is started; tests that call StartBattle find the
        // Battle objects and SailController.instance after these frames.
        Storeline.instance.StartPlayQuest(Item<QuestInfo>("SeaBattle"));
        Engine.Frames(40);
    }

    [Fact]
    public void WonBattleWaitsForThePlayerThenWinsItsQuest()
    {
        StartBattle();
        // Before any result the Complete button is hidden, so a win must be confirmed by the
        // player rather than ending the battle by itself.
        Assert.False(Engine.FindPath("UI/SailInput/Complete").activeSelf);

        SailController.instance.Win();
        // Defeat right after Win must not turn the won battle into a loss: the button still
        // appears and the quest ends complete.
        SailController.instance.Defeat();
        Assert.True(Engine.FindPath("UI/SailInput/Complete").activeSelf);
        Program.Run("click UI/SailInput/Complete", TextWriter.Null);
        Engine.Frames(40);

        Assert.True(Item<QuestInfo>("SeaBattle").isComplted);
        Assert.Equal("Map", Scenes.instance.current);
    }

    [Fact]
    public void LostBattleCompletesAtOnceAndLosesItsQuest()
    {
        StartBattle();
        var lost = new List<QuestInfo>();
        System.Action<QuestInfo> onLose = lost.Add;
        // Records every QuestLose event so the test can check it fires once and for this quest
        // only.
        Messenger.AddListener(QuestInfo.EventType.QuestLose, onLose);

        SailController.instance.Defeat();
        Engine.Frames(40);
        Messenger.RemoveListener(QuestInfo.EventType.QuestLose, onLose);

        Assert.Same(Item<QuestInfo>("SeaBattle"), Assert.Single(lost));
        Assert.False(Item<QuestInfo>("SeaBattle").isComplted);
        Assert.Equal("Map", Scenes.instance.current);
        // The message is read from whatever UI frame is current after the loss, found by that
        // frame's name under the UI root.
        Assert.Equal("Battle off Tortuga is lost.", Engine.FindPath("UI/" + UI.instance.currentFrameInfo.name + "/Text").GetComponent<UILabel>().text);
    }

    [Fact]
    public void PauseHoldsTheBattleAndSurrenderNeedsTheStartQuest()
    {
        StartBattle();
        // Opening the pause window must stop time, and Surrender stays hidden while FirstVoyage is
        // not completed.
        Program.Run("load Items/SailPause", TextWriter.Null);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Engine.FindPath("UI/SailPause/Surrender").activeSelf);
        // Closing back to the previous frame must restore the time scale to 1.
        UI.instance.ShowPrev(true);
        Assert.Equal(1f, Time.timeScale);

        // Marking the start quest completed is what lets the reopened pause window offer
        // Surrender.
        Item<QuestInfo>("FirstVoyage").state = QuestState.Completed;
        Program.Run("load Items/SailPause", TextWriter.Null);
        Program.Run("click UI/SailPause/Surrender", TextWriter.Null);
        Engine.Frames(40);

        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Map", Scenes.instance.current);
    }

    [Fact]
    public void HitsWearAShipDownUntilItLeavesTheBattle()
    {
        var ship = new GameObject("Galleon");
        var target = ship.AddComponent<Target>();
        target.party = "Spain";
        var life = ship.AddComponent<Life>();
        // The pirate keeps the default party and also sits at the origin, so the Spanish galleon
        // counts as its enemy within the 10-unit range.
        var pirate = new GameObject("Pirate").AddComponent<Target>();
        Assert.Contains(target, pirate.GetEnemies(10f));

        // Damage travels by SendMessage to OnDamage; with critRateK 2 the first hit must leave 0.2
        // of the lifebar, and the 30-power hit that follows must finish the ship.
        ship.SendMessage("OnDamage", new Damage { power = 40, critRateK = 2 });
        Assert.Equal(0.2f, life.lifebar, 3);
        ship.SendMessage("OnDamage", new Damage { power = 30 });

        Assert.False(life.isAlive);
        Assert.Equal(0f, life.lifebar);
        // A dead ship must also leave the shared Target.targets list, so nothing keeps choosing
        // it.
        Assert.DoesNotContain(target, Target.targets);
    }

    [Fact]
    public void TheSailingAreaHoldsEveryShip()
    {
        StartBattle();
        // The radius is shrunk after the fleet is placed, so 300 frames must be enough for every
        // mover to be pulled back inside.
        SailController.instance.radius = 40;
        Engine.Frames(300);

        // The fleet sails north onto the border and is held there, as the Corvette is where it shrank past.
        Assert.All(Object.FindObjectsOfType<SailMover>(), s => Assert.InRange(s.transform.position.magnitude, 0f, 40.001f));
        Assert.Equal(new Vector3(0, 0, 40), Engine.FindPath("Battle/Ships/Corvette").transform.position);
        Assert.Equal(40f, ProfileSailShips.instance.currentPlayerShip.transform.position.z, 2);
    }

    [Fact]
    public void SinkingTheLastEnemyWinsTheBattle()
    {
        StartBattle();
        var wins = 0;
        System.Action onWin = () => wins++;
        Messenger.AddListener(SailController.EventType.WinBattle, onWin);
        // With the corvette still afloat, sinking the frigate alone must not raise WinBattle.
        Engine.FindPath("Battle/Ships/Frigate").SendMessage("OnDamage", new Damage { power = 1000 });
        Assert.Equal(0, wins);
        // The corvette is the last enemy, so this hit must raise WinBattle exactly once.
        Engine.FindPath("Battle/Ships/Corvette").SendMessage("OnDamage", new Damage { power = 1000 });
        Messenger.RemoveListener(SailController.EventType.WinBattle, onWin);

        Assert.Equal(1, wins);
        Assert.True(SailController.instance.isWin);
    }
}
