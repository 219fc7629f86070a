/*
 * Drives the battle scene through console send and click commands and checks steering, firing,
 * aiming arcs, the radar, the ship switcher, defeat and ability purchases. Each test starts with
 * StartBattle, then steps frames with Engine before asserting. Ships are read through the
 * ProfileSailShips singleton, whose current ship changes when a switcher entry is clicked or the
 * current ship sinks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SailTests : GameTest
{
    static GameObject Find(string path) { return Engine.FindPath(path); }
    static void Run(string line) { Program.Run(line, TextWriter.Null); }
    /// <summary>
    /// Read again on each use, since the current ship changes during the tests.
    /// </summary>
    static SailShip Current { get { return ProfileSailShips.instance.currentPlayerShip; } }
    static Ship Ship(string name) { return ProfileSailShips.instance.ships.First(s => s.name == name); }

    // The battle, which shows its controls, then the Brig made current.
    static void StartBattle()
    {
        Program.Start();
        Engine.Frames(30);
        Run("send Scenes LoadScene Battle");
        Engine.Frames(40);
        ProfileSailShips.instance.ChangeShip(Ship("Brig"));
        Engine.Frames(2);
    }

    [Fact]
    public void HeldButtonsSteerAndFireHitsTheEnemyAbeam()
    {
        StartBattle();
        Assert.True(Find("UI/SailInput/Input/Fire").activeSelf);
        // Ten frames of Left must leave the yaw between 300 and 350 degrees, and releasing the
        // button must stop the turn, to three decimals.
        Run("send UI/SailInput/Input/Buttons/Left OnPress true");
        Engine.Frames(10);
        float left = Current.transform.eulerAngles.y;
        Assert.InRange(left, 300f, 350f);
        Run("send UI/SailInput/Input/Buttons/Left OnPress false");
        Engine.Frames(5);
        Assert.Equal(left, Current.transform.eulerAngles.y, 3);
        // Twelve frames of Right carry the yaw back past 360 and into 0–30.
        Run("send UI/SailInput/Input/Buttons/Right OnPress true");
        Engine.Frames(12);
        Run("send UI/SailInput/Input/Buttons/Right OnPress false");
        Assert.InRange(Current.transform.eulerAngles.y, 0f, 30f);

        // One click on Fire deals the frigate exactly the Brig's Damage skill value.
        var frigate = Find("Battle/Ships/Frigate").GetComponent<Life>();
        Run("click UI/SailInput/Input/Fire");
        Assert.Equal(ASkill.Damage.GetK(Ship("Brig")), frigate.damage, 3);
    }

    [Fact]
    public void AimingArcsGrowWithRecharge()
    {
        StartBattle();
        var sectors = Object.FindObjectsOfType<Sector>();
        Assert.Equal(2, sectors.Length);
        // Both arcs start at 0.7 of the Brig's cannon range, so a range of 100 gives an outer
        // radius of 70.
        float full = ASkill.CannonRange.GetK(Ship("Brig")) * 0.7f;
        Assert.All(sectors, s => Assert.Equal(full, s.outerRadius, 3));
        Assert.Single(Find("UI/SailInput/Aiming/aiming").transform.Cast<Transform>());

        // Firing shrinks the arcs: two frames later the smaller one is between 10 and one unit
        // short of full, and 30 frames more grow it by over a unit without passing full.
        Run("click UI/SailInput/Input/Fire");
        Engine.Frames(2);
        float early = sectors.Min(s => s.outerRadius);
        Assert.InRange(early, 10f, full - 1f);
        Engine.Frames(30);
        Assert.InRange(sectors.Min(s => s.outerRadius), early + 1f, full);

        // The pause closes the controls, and their arcs go with them; back from it, they aim again.
        Run("load Items/SailPause");
        Engine.Frame();
        Assert.Empty(Object.FindObjectsOfType<Sector>());
        UI.instance.ShowPrev(false);
        Engine.Frames(2);
        Assert.Equal(2, Object.FindObjectsOfType<Sector>().Length);
    }

    [Fact]
    public void RadarMarksEachTargetInItsPartyColour()
    {
        StartBattle();
        var markers = Find("UI/SailInput/Camera/radar").GetComponentsInChildren<UISprite>();
        Assert.Equal(Target.targets.Count(), markers.Length);
        // Two markers are red and two are yellow, and both the Arrow and the LifeBar sprites
        // appear.
        Assert.Equal(2, markers.Count(m => m.color == Color.red));
        Assert.Equal(2, markers.Count(m => m.color == new Color(1, 1, 0, 1)));
        Assert.Contains(markers, m => m.spriteName == "Arrow");
        Assert.Contains(markers, m => m.spriteName == "LifeBar");
    }

    [Fact]
    public void SwitcherListsLivingShipsSwitchesAndHidesWithOneLeft()
    {
        StartBattle();
        Assert.True(Find("UI/SailInput/ShipSwitcher/Ships/Brig/Selected").activeSelf);
        Run("click UI/SailInput/ShipSwitcher/Ships/Sloop/Select");
        Engine.Frames(2);
        Assert.Equal("Sloop", Current.name);
        Assert.True(Find("UI/SailInput/ShipSwitcher/Ships/Sloop/Selected").activeSelf);

        // A 1000-power hit sinks the Sloop. The Brig becomes current, and with one ship left the
        // list of ships is hidden.
        Current.SendMessage("OnDamage", new Damage { power = 1000 });
        Engine.Frames(2);
        Assert.Equal("Brig", Current.name);
        Assert.False(Find("UI/SailInput/ShipSwitcher/Ships").activeSelf);
    }

    [Fact]
    public void DefeatWhenThePlayersShipsAreGone()
    {
        StartBattle();
        // The loop runs over a copy of the ship list, so changes to that list as ships sink can't
        // break it. Defeat stays false until the last hit.
        foreach (var ship in ProfileSailShips.instance.ships.ToArray())
        {
            Assert.False(SailController.instance.isDefeat);
            ship.SendMessage("OnDamage", new Damage { power = 1000 });
        }
        Assert.True(SailController.instance.isDefeat);
        Assert.False(ProfileSailShips.instance.anyAliveShip);
    }

    [Fact]
    public void AbilityUsesGoodsThenIsBoughtWithTheSpecialResourceOrRefused()
    {
        Program.Start();
        Engine.Frames(30);
        // Unlocking OilBarrels and adding five Gunpowder before the battle makes the slot show one
        // use.
        Assets.GetItem<AAbility>("OilBarrels").Unlock();
        var gunpowder = Assets.GetItem<GoodInfo>("Gunpowder");
        var cargo = Profile.instance.GetComponent<ProfileCargo>();
        cargo.Add(gunpowder, 5);
        StartBattle();
        string item = "UI/SailInput/Abilities/OilBarrels/";
        Assert.Equal("1", Find(item + "Active/Count").GetComponent<UILabel>().text);

        // The first fire spends all five Gunpowder, launches a barrel sent by the current ship and
        // shows the slot as inactive.
        Run("click " + item + "Fire");
        Assert.Equal(0, cargo.GetCount(gunpowder));
        Assert.Same(Current.me, Object.FindObjectOfType<OilBarrel>().sender);
        Assert.True(Find(item + "Inactive").activeSelf);

        // With the goods gone, a click buys more uses with the special resource: it spends
        // getMoreAbilityPrice, and the count then reads getMoreAbilityCount.
        Profile.instance.specRes = 5;
        Run("click " + item + "Fire");
        Assert.Equal(5 - Profile.instance.getMoreAbilityPrice, Profile.instance.specRes);
        Assert.Equal(Profile.instance.getMoreAbilityCount.ToString(), Find(item + "Active/Count").GetComponent<UILabel>().text);

        // With no resource and no extra uses left, nothing is spent. Time stops and GetMoreSpecRes
        // opens until its Ok sets the scale back to 1.
        Profile.instance.specRes = 0;
        Find("Battle/Ships/Abilities/OilBarrels").GetComponent<Ability>().extraCount = 0;
        Run("click " + item + "Fire");
        Assert.Equal(0, Profile.instance.specRes);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("GetMoreSpecRes", UI.instance.currentFrameInfo.name);
        Run("click UI/GetMoreSpecRes/Ok");
        Assert.Equal(1f, Time.timeScale);
    }
}
