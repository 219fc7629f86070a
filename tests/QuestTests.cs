/*
 * Plays the map, quest, fleet, hold and market screens through Program click and load commands,
 * then checks profile, quest and UI state after each step. StartOnMap starts the program, loads
 * the Map scene and opens the main map frame. Sail clicks a sea cell and waits sixty frames for
 * the ship to move. Item fetches assets by name, and Current names the frame on top of the UI,
 * which most asserts compare. Frame counts are waits for scene loads and movement, not exact
 * timings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class QuestTests : GameTest
{
    /// <summary>
    /// Shorthand for the asset of type T with the given name.
    /// </summary>
    static T Item<T>(string name) where T : Asset { return Assets.GetItem<T>(name); }

    static void StartOnMap()
    {
        Program.Start();
        Engine.Frames(40);
        Program.Run("send Scenes LoadScene Map", TextWriter.Null);
        Engine.Frames(40);
        // load opens the frame at the given Items path, here the main map frame.
        Program.Run("load Items/MapMain", TextWriter.Null);
    }

    /// <summary>
    /// Name of the frame the UI currently shows.
    /// </summary>
    static string Current() { return UI.instance.currentFrameInfo.name; }

    static void Sail(int col, int row)
    {
        // The two numbers after the Sea path are column then row, the order in which mapCol and
        // mapRow are checked later.
        Program.Run(string.Format("click UI/MapMain/Sea {0} {1}", col, row), TextWriter.Null);
        Engine.Frames(60);
    }

    [Fact]
    public void ArrivingAtAnIslandOffersItsOnlyQuestAndPlayingItPays()
    {
        StartOnMap();
        int money = Profile.instance.money;
        // Sailing to column 2, row 1 opens StartQuest directly, since that island offers a single
        // quest.
        Sail(2, 1);
        Assert.Equal("StartQuest", Current());

        // Playing completes the quest at once and applies all its effects before the rewards frame
        // is closed.
        Program.Run("click UI/StartQuest/Play", TextWriter.Null);

        Assert.True(Item<QuestInfo>("FirstVoyage").isComplted);
        Assert.Equal(QuestState.Active, Item<QuestInfo>("SeaBattle").state);
        // Money rises by exactly 200, the next quest turns Active and an ability unlocks.
        Assert.Equal(money + 200, Profile.instance.money);
        Assert.True(Item<AAbility>("OilBarrels").isUnlock);
        // The expected active cell is written as 3 * 8 + 5, that is 29.
        Assert.Equal(3 * 8 + 5, Item<MapInfo>("WorldMap").activeCell);
        // Closing the rewards frame returns to the main map.
        Program.Run("click UI/Rewards/Ok", TextWriter.Null);
        Assert.Equal("MapMain", Current());
    }

    [Fact]
    public void EachQuestKindStartsOnlyWhenItsPriceIsThere()
    {
        StartOnMap();
        var storeline = Storeline.instance;
        // 250 money is too little for Tribute, so the get-more-money frame shows instead.
        Profile.instance.money = 250;
        storeline.StartPlayQuest(Item<QuestInfo>("Tribute"));
        Assert.Equal("GetMoreMoney", Current());
        Profile.instance.money = 400;
        Profile.instance.specRes = 0;
        // Money is checked before the special resource: at 400 money and 0 special resource the
        // missing resource is the special one.
        storeline.StartPlayQuest(Item<QuestInfo>("Tribute"));
        Assert.Equal("GetMoreSpecRes", Current());
        Profile.instance.specRes = 2;
        // With 400 money and 2 special resource it is paid; 400 − 300 = 100 and 2 − 1 = 1, so
        // Tribute takes 300 money and 1 special resource.
        storeline.StartPlayQuest(Item<QuestInfo>("Tribute"));
        Assert.Equal(new[] { 100, 1 }, new[] { Profile.instance.money, Profile.instance.specRes });
        Assert.True(Item<QuestInfo>("Tribute").isComplted);

        // Starting this quest marks it viewed but leaves it not completed.
        storeline.StartPlayQuest(Item<QuestInfo>("MessageInABottle"));
        Assert.False(Item<QuestInfo>("MessageInABottle").isComplted);
        Assert.True(Item<QuestInfo>("MessageInABottle").isViewed);

        // With no battle resources a message frame shows instead of the battle.
        Profile.instance.battleRes = 0;
        storeline.StartPlayQuest(Item<QuestInfo>("SeaBattle"));
        Assert.Equal("Message", Current());
        // With 3 the Battle scene is loaded.
        Profile.instance.battleRes = 3;
        storeline.StartPlayQuest(Item<QuestInfo>("SeaBattle"));
        Engine.Frames(40);
        Assert.Equal("Battle", Scenes.instance.current);

        // Listens to SceneParams to capture the arguments passed along with the scene load.
        var args = new List<object>();
        Action<object[]> onParams = a => args.AddRange(a);
        Messenger.AddListener(Scenes.EventType.SceneParams, onParams);
        // The dice quest loads the Tavern scene with the quest itself as the only scene argument.
        storeline.StartPlayQuest(Item<QuestInfo>("DiceNight"));
        Engine.Frames(40);
        Messenger.RemoveListener(Scenes.EventType.SceneParams, onParams);
        Assert.Equal("Tavern", Scenes.instance.current);
        Assert.Same(Item<QuestInfo>("DiceNight"), Assert.Single(args));
    }

    [Fact]
    public void MapObjectListsItsQuestsOrGoesBack()
    {
        StartOnMap();
        UI.instance.Show(Item<UIFrameInfo>("MapObject"), true, Item<MapObjectInfo>("PortRoyalTown"), true);
        var list = Engine.FindPath("UI/MapObject/List").transform;
        // PortRoyalTown lists three quests, and each list child is named after its quest.
        Assert.Equal(3, list.childCount);
        Assert.Equal("The governor's tribute", list.Find("Tribute/Title").GetComponent<UILabel>().text);
        // The author's actor icon is the asset named with the @actor suffix.
        Assert.Equal("Governor@actor", Item<QuestInfo>("FirstVoyage").author.GetActorIcon().name);

        // Clicking a list entry opens StartQuest for that quest.
        Program.Run("click UI/MapObject/List/DiceNight", TextWriter.Null);
        Assert.Equal("StartQuest", Current());
        Assert.Equal("A night of dice", Engine.FindPath("UI/StartQuest/Title").GetComponent<UILabel>().text);

        // With FirstVoyage completed, showing Tortuga lands on StartQuest rather than on the list.
        Item<QuestInfo>("FirstVoyage").state = QuestState.Completed;
        UI.instance.Show(Item<UIFrameInfo>("MapObject"), true, Item<MapObjectInfo>("TortugaIsland"), true);
        Assert.Equal("StartQuest", Current());
    }

    [Fact]
    public void MapObjectFrameComesBackWithItsSceneAsAList()
    {
        StartOnMap();
        // The frame is shown on the map before the scene changes.
        UI.instance.Show(Item<UIFrameInfo>("MapObject"), true, Item<MapObjectInfo>("TortugaIsland"), false);
        Assert.Equal("MapObject", Current());
        // Going to Main and back to Map brings the MapObject frame back, rebuilt with a list of
        // one quest.
        Program.Run("send Scenes LoadScene Main", TextWriter.Null);
        Engine.Frames(40);
        Program.Run("send Scenes LoadScene Map", TextWriter.Null);
        Engine.Frames(40);

        Assert.Equal("MapObject", Current());
        Assert.Equal(1, Engine.FindPath("UI/MapObject/List").transform.childCount);
    }

    [Fact]
    public void JournalMarksTheTrackedQuestAndItsRewards()
    {
        StartOnMap();
        // The list is built in code; its private _itemPrefab is set through reflection so
        // UpdateList has the journal item prefab to instantiate.
        var list = new GameObject("Journal").AddComponent<UIListGrid>();
        typeof(UIListBase).GetField("_itemPrefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(list, Resources.Load<UIListItem>("Frames/Items/Journal"));
        // Items are named after their quests, which the Find paths rely on.
        list.UpdateList(new[] { Item<QuestInfo>("FirstVoyage"), Item<QuestInfo>("SeaBattle") });
        Func<string, bool> active = p => list.transform.Find(p).gameObject.activeSelf;
        // Before tracking, SeaBattle shows the inactive map marker, plus special and battle
        // resource icons but no money icon.
        Assert.True(active("SeaBattle/MapInactive") && !active("SeaBattle/MapActive"));
        Assert.True(active("SeaBattle/SpecRes") && active("SeaBattle/BattleRes") && !active("SeaBattle/Money"));

        // SendMessage OnClick stands for a click on Track, which makes SeaBattle the active quest
        // and switches on its active marker while FirstVoyage stays inactive.
        list.transform.Find("SeaBattle/Track").SendMessage("OnClick");

        Assert.Same(Item<QuestInfo>("SeaBattle"), Storeline.instance.activeQuest);
        Assert.True(active("SeaBattle/MapActive") && active("FirstVoyage/MapInactive"));
    }

    [Fact]
    public void MapMenuOpensABattleOnlyAfterItsQuests()
    {
        StartOnMap();
        Program.Run("load Items/MapMenu", TextWriter.Null);
        // Online battles stay locked until FirstVoyage is completed, and the message names that
        // quest.
        Program.Run("click UI/MapMenu/Online", TextWriter.Null);
        Assert.Equal("Complete The first voyage to open online battles.", Engine.FindPath("UI/Message/Text").GetComponent<UILabel>().text);
        Program.Run("click UI/Message/Ok", TextWriter.Null);

        // Once FirstVoyage is completed, Online opens StartQuest and marks OnlineBattle as viewed.
        Item<QuestInfo>("FirstVoyage").state = QuestState.Completed;
        Program.Run("click UI/MapMenu/Online", TextWriter.Null);
        Assert.Equal("StartQuest", Current());
        Assert.True(Item<QuestInfo>("OnlineBattle").isViewed);
        // ShowPrev returns to the menu; the infinite battle is still locked and shows a message.
        UI.instance.ShowPrev(true);
        Program.Run("click UI/MapMenu/InfiniteBattle", TextWriter.Null);
        Assert.Equal("Message", Current());
    }

    [Fact]
    public void ShipEntersThePortItStopsAt()
    {
        StartOnMap();
        var ship = Map.instance.playerShip;
        // The last provision lands the ship on the port's cell.
        Profile.instance.travelRes = Math.Abs(6 - ship.mapCol) + Math.Abs(4 - ship.mapRow);
        // For example, a ship at column 2, row 1 gets 4 + 3 = 7 provisions; all are spent on
        // arrival, and the 20 checked below shows the port refilled them.
        Sail(6, 4);
        Engine.Frames(40);

        Assert.Equal("Port", Scenes.instance.current);
        Assert.Same(Item<PortCellInfo>("PortRoyal"), Port.instance.portCellInfo);
        Assert.Equal(20, Profile.instance.travelRes);
    }

    [Fact]
    public void OutOfProvisionsTheShipStopsUntilPaidOrBackInPort()
    {
        StartOnMap();
        // Two provisions are not enough to reach column 5.
        Profile.instance.travelRes = 2;
        Program.Run("click UI/MapMain/Sea 5 0", TextWriter.Null);
        Engine.Frames(60);
        Assert.Equal("ResourceEnded", Current());
        // The ship stops at column 2 and the ResourceEnded frame shows.
        Assert.Equal(2, Map.instance.playerShip.mapCol);
        Assert.Equal("The provisions are gone. Back to Tortuga?", Engine.FindPath("UI/ResourceEnded/Message").GetComponent<UILabel>().text);

        // Four special resource is not enough for the restock, which opens GetMoreSpecRes.
        Profile.instance.specRes = 4;
        Program.Run("click UI/ResourceEnded/Accept", TextWriter.Null);
        Assert.Equal("GetMoreSpecRes", Current());
        UI.instance.ShowPrev(true);
        // With five it is paid in full: special resource drops to 0, travel supplies reset to 20
        // and battle supplies to 5, and the main map returns.
        Profile.instance.specRes = 5;
        Program.Run("click UI/ResourceEnded/Accept", TextWriter.Null);
        Assert.Equal(new[] { 0, 20, 5 }, new[] { Profile.instance.specRes, Profile.instance.travelRes, Profile.instance.battleRes });
        Assert.Equal("MapMain", Current());

        Profile.instance.travelRes = 1;
        Program.Run("click UI/MapMain/Sea 5 0", TextWriter.Null);
        Engine.Frames(20);
        // Discard sends the ship back to port instead, loading the Port scene.
        Program.Run("click UI/ResourceEnded/Discard", TextWriter.Null);
        Engine.Frames(40);
        Assert.Equal("Port", Scenes.instance.current);
    }

    [Fact]
    public void FleetShowsItsShipsAndSwitchesTheMainOne()
    {
        Program.Start();
        Engine.Frames(40);
        // A createTime one second ahead keeps the Brig waiting, so its Wait marker shows.
        var brig = new List<Ship>(Profile.instance.ships).Find(s => s.name == "Brig");
        brig.createTime = new WaitTime(DateTime.UtcNow.AddSeconds(1));
        Program.Run("load Items/Fleet", TextWriter.Null);
        Program.Run("click UI/Fleet/ShipsTab", TextWriter.Null);
        var list = Engine.FindPath("UI/Fleet/Ships/List").transform;
        Assert.Equal("140", list.Find("Brig/Vitality").GetComponent<UILabel>().text);
        Assert.Equal("60", list.Find("Brig/Capacity").GetComponent<UILabel>().text);
        Assert.True(list.Find("Sloop/Main").gameObject.activeSelf && !list.Find("Brig/Main").gameObject.activeSelf);
        Assert.True(list.Find("Brig/Wait").gameObject.activeSelf);

        // While it waits, selecting the Brig leaves the Sloop as the active ship.
        Program.Run("click UI/Fleet/Ships/List/Brig/Select", TextWriter.Null);
        Assert.Equal("Sloop", Profile.instance.GetActiveShip().name);
        // A real 1.1 s sleep passes the create time, and frames let the list refresh and hide
        // Wait.
        System.Threading.Thread.Sleep(1100);
        Engine.Frames(35);
        Assert.False(list.Find("Brig/Wait").gameObject.activeSelf);
        Program.Run("click UI/Fleet/Ships/List/Brig/Select", TextWriter.Null);
        Assert.Same(brig, Profile.instance.GetActiveShip());
        Assert.True(list.Find("Brig/Main").gameObject.activeSelf);
    }

    [Fact]
    public void HoldListsGoodsAndRemovesAPickedCount()
    {
        Program.Start();
        Engine.Frames(40);
        var cargo = Profile.instance.GetComponent<ProfileCargo>();
        // Profile data is edited before the Fleet frame loads, giving the hold 12 gunpowder as its
        // only good.
        RegistryGame.LoadProfileData()["cargo"]["Gunpowder"].text = "12";
        Program.Run("load Items/Fleet", TextWriter.Null);
        Program.Run("click UI/Fleet/HoldTab", TextWriter.Null);
        Func<string, bool> active = p => Engine.FindPath("UI/Fleet/" + p).activeSelf;
        Assert.Equal(1, Engine.FindPath("UI/Fleet/Hold/List").transform.childCount);

        // Clicking the item toggles its description in place of the capacity view.
        Program.Run("click UI/Fleet/Hold/List/0", TextWriter.Null);
        Assert.True(active("Description") && !active("Capacity"));
        Assert.Equal("Fills oil barrels", Engine.FindPath("UI/Fleet/Description/Text").GetComponent<UILabel>().text);
        Program.Run("click UI/Fleet/Hold/List/0", TextWriter.Null);
        Assert.True(!active("Description") && active("Capacity"));

        // Remove opens the count picker at 1 of 12.
        Program.Run("click UI/Fleet/Hold/List/0/Remove", TextWriter.Null);
        Program.Run("click UI/Fleet/Hold/List/0", TextWriter.Null);
        Program.Run("click UI/Fleet/Hold/List/0/Remove", TextWriter.Null);
        Assert.Equal("1/12", Engine.FindPath("UI/Fleet/Count/Value").GetComponent<UILabel>().text);
        Program.Run("click UI/Fleet/Count/More", TextWriter.Null);
        Program.Run("click UI/Fleet/Count/More", TextWriter.Null);
        // Two More clicks raise it to 3, so accepting leaves 12 − 3 = 9.
        Program.Run("click UI/Fleet/Count/Accept", TextWriter.Null);
        Assert.Equal(9, cargo.GetCount(Item<GoodInfo>("Gunpowder")));
        Assert.Equal("9", Engine.FindPath("UI/Fleet/Hold/List/0/Count").GetComponent<UILabel>().text);

        // Starting at 1, eight More clicks reach 9, which removes the rest; with the hold empty
        // the capacity view shows again.
        Program.Run("click UI/Fleet/Hold/List/0/Remove", TextWriter.Null);
        for (int i = 1; i < 9; i++) Program.Run("click UI/Fleet/Count/More", TextWriter.Null);
        Program.Run("click UI/Fleet/Count/Accept", TextWriter.Null);
        Assert.Equal(0, cargo.GetCount(Item<GoodInfo>("Gunpowder")));
        Assert.True(!active("Description") && active("Capacity"));
    }

    [Fact]
    public void MarketSellsWhileTheMoneyLastsAndBuysBack()
    {
        Program.Start();
        Engine.Frames(40);
        // At a price of 30, 50 money buys one gunpowder and leaves 20; the second buy can't be
        // paid and opens GetMoreMoney.
        Profile.instance.money = 50;
        Program.Run("load Items/PortMarket", TextWriter.Null);
        var market = Engine.FindPath("UI/PortMarket/Market").transform;
        Assert.Equal("30", market.Find("0/Price").GetComponent<UILabel>().text);

        Program.Run("click UI/PortMarket/Market/0", TextWriter.Null);
        Program.Run("click UI/PortMarket/Market/0", TextWriter.Null);
        Assert.Equal("GetMoreMoney", Current());
        Assert.Equal(20, Profile.instance.money);
        Assert.Equal(1, Profile.instance.GetComponent<ProfileCargo>().GetCount(Item<GoodInfo>("Gunpowder")));

        UI.instance.ShowPrev(true);
        // The hold sells gunpowder back at 25, so 20 becomes 45.
        Assert.Equal("25", Engine.FindPath("UI/PortMarket/Hold/0/Price").GetComponent<UILabel>().text);
        Program.Run("click UI/PortMarket/Hold/0", TextWriter.Null);
        Assert.Equal(45, Profile.instance.money);
        // Emptied hold rows may stay as inactive children, so inactive ones are subtracted to
        // count visible rows.
        Assert.Equal(0, Engine.FindPath("UI/PortMarket/Hold").transform.childCount - CountInactive(Engine.FindPath("UI/PortMarket/Hold").transform));
    }

    /// <summary>
    /// Counts direct children whose own active flag is off.
    /// </summary>
    static int CountInactive(Transform t)
    {
        int n = 0;
        foreach (Transform c in t) if (!c.gameObject.activeSelf) n++;
        return n;
    }
}
