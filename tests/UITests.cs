/*
 * Checks the game's UI frames and list items: frame history, questions, options, language, profile
 * screens, the map and its pause, and how list items show the data given to them. Frames are
 * opened with load commands or UI.instance.Show after Start, which starts the game and steps 40
 * frames. Lists are built on their own by List and Show, which set prefabs from
 * Resources/Frames/Items into a new UIListGrid's private fields through reflection. Several tests
 * change saved registry data and read it back after a restart or Registry.ClearCache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Vellatix;
using Xunit;

public class UITests : GameTest
{
    /// <summary>
    /// Shared by every test, so QuestionRunsTheAnswerChosen clears it before use. AnswerYes is
    /// static so that a StaticCodingCommand can call it.
    /// </summary>
    static readonly List<string> answers = new List<string>();
    internal static void AnswerYes() { answers.Add("yes"); }

    static T Item<T>(string name) where T : Asset { return Assets.GetItem<T>(name); }

    /// <summary>
    /// Walks from the runtime type up through its base types with DeclaredOnly, since GetField on a
    /// subclass does not return a base class's private fields. Throws ArgumentException with the
    /// field name when no type declares it.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (info != null) { info.SetValue(target, value); return; }
        }
        throw new ArgumentException(field);
    }

    static UIListBase List(params string[] itemPrefabs)
    {
        var list = new GameObject("List").AddComponent<UIListGrid>();
        // Each name is loaded from Resources under Frames/Items, and with no names the list gets
        // an empty prefab array.
        var prefabs = Array.ConvertAll(itemPrefabs, p => Resources.Load<UIListItem>("Frames/Items/" + p));
        Set(list, "_itemPrefabs", prefabs);
        return list;
    }

    static string Text(Component root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

    /// <summary>
    /// With no frame it only starts the game and returns null. Otherwise it loads the frame and
    /// returns what UI reports as current.
    /// </summary>
    UIFrameInfo Start(string frame = null)
    {
        Program.Start();
        Engine.Frames(40);
        if (frame == null) return null;
        Program.Run("load Items/" + frame, TextWriter.Null);
        return UI.instance.currentFrameInfo;
    }

    [Fact]
    public void TypedNameIsSavedAndBackAfterRestart()
    {
        Start("MenuMain");
        Program.Run("load Items/ChangeUsername", TextWriter.Null);
        // The default name Captain is shown first. The typed name survives a restart, and saving
        // an empty input stores an empty string.
        Assert.Equal("Captain", Engine.FindPath("UI/ChangeUsername/Input").GetComponent<UIInput>().text);
        Program.Run("input UI/ChangeUsername/Input Anne Bonny", TextWriter.Null);
        Program.Run("click UI/ChangeUsername/Save", TextWriter.Null);
        Assert.Equal("MenuMain", UI.instance.currentFrameInfo.name);

        Restart();
        Start("ChangeUsername");
        Assert.Equal("Anne Bonny", Engine.FindPath("UI/ChangeUsername/Input").GetComponent<UIInput>().text);
        Program.Run("input UI/ChangeUsername/Input", TextWriter.Null);
        Program.Run("click UI/ChangeUsername/Save", TextWriter.Null);
        Assert.Equal("", Profile.instance.userName);
    }

    [Fact]
    public void GoingBackWalksTheFramesShown()
    {
        Start("MenuMain");
        UI.instance.Show(Item<UIFrameInfo>("MoreGames"));
        UI.instance.Show(Item<UIFrameInfo>("MoreGames"));
        // After one plain step back the current frame is MoreGames. Two forced steps then leave no
        // current frame and nothing under the UI root.
        UI.instance.Show(Item<UIFrameInfo>("LanguageOptions"), true);
        Engine.Frame();

        UI.instance.ShowPrev(false);
        Assert.Equal("MoreGames", UI.instance.currentFrameInfo.name);
        UI.instance.ShowPrev(ShowOptions.Force);
        UI.instance.ShowPrev(ShowOptions.Force);
        Engine.Frame();

        Assert.Null(UI.instance.currentFrameInfo);
        Assert.Empty(Engine.FindPath("UI").transform);
    }

    [Fact]
    public void QuestionRunsTheAnswerChosen()
    {
        Start("MenuMain");
        answers.Clear();
        UIGame.instance.ShowQuestion("Fire?", new game.registry.msgPack.StaticCodingCommand(AnswerYes), null);
        Engine.Frame();
        Assert.Equal("Fire?", Text(Engine.FindPath("UI/Question").transform, "Text"));

        // No runs nothing. A second question answered Yes calls AnswerYes once and returns to the
        // frame below.
        Program.Run("click UI/Question/No", TextWriter.Null);
        Assert.Empty(answers);
        UIGame.instance.ShowQuestion("Fire?", new game.registry.msgPack.StaticCodingCommand(AnswerYes), null);
        Program.Run("click UI/Question/Yes", TextWriter.Null);

        Assert.Equal(new[] { "yes" }, answers);
        Assert.Equal("MenuMain", UI.instance.currentFrameInfo.name);
    }

    [Fact]
    public void ChoosingALanguageSwitchesOnlyWhenItDiffers()
    {
        Start("LanguageOptions");
        var events = new List<GAEvent>();
        Action<GAEvent> onEvent = events.Add;
        // Analytics events are collected while the list is clicked. English is already selected,
        // so only the switch to Russian reports an event, labelled with the new language.
        Messenger.AddListener(AnalyticsHelper.EventType.Event, onEvent);
        var list = Engine.FindPath("UI/LanguageOptions/List").GetComponent<UIListBase>();
        Assert.Same(Item<LanguageInfo>("English"), list.selectedItem);

        Program.Run("click UI/LanguageOptions/List/English", TextWriter.Null);
        Program.Run("click UI/LanguageOptions/List/Russian", TextWriter.Null);
        Messenger.RemoveListener(AnalyticsHelper.EventType.Event, onEvent);

        Assert.Same(Item<LanguageInfo>("Russian"), LanguageInfo.GetCurrentLanguage());
        Assert.Equal("Set lang to Russian", Assert.Single(events).label);
        UI.instance.Show(Item<UIFrameInfo>("LanguageOptions"), true);
        // After the frame is reopened, the Russian entry's title is shown in Russian.
        Assert.Equal("Русский", Text(Engine.FindPath("UI/LanguageOptions/List/Russian").transform, "Title"));
        LanguageUtils.Reset();
    }

    [Fact]
    public void MoreGamesListsLinksWithAUrlInOrder()
    {
        Start("MoreGames");
        var list = Engine.FindPath("UI/MoreGames/List").transform;
        // Only two links are listed, in this order, with the second 100 units to the right of the
        // first. Each icon texture carries the link's name.
        Assert.Equal(new[] { "LinkKraken", "LinkTreasureIsland" }, new[] { list.GetChild(0).name, list.GetChild(1).name });
        Assert.Equal(2, list.childCount);
        Assert.Equal(new Vector3(100, 0, 0), list.GetChild(1).localPosition);
        Assert.Equal("LinkKraken", list.Find("LinkKraken/Icon").GetComponent<UITexture>().mainTexture.name);

        // Console.Out is swapped for a StringWriter while Open is clicked, because the opened URL
        // is written to the console. It is restored right after.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        Program.Run("click UI/MoreGames/List/LinkTreasureIsland/Open", TextWriter.Null);
        Console.SetOut(console);
        Assert.Contains("[OpenURL] https://example.com/treasure-island", output.ToString());
    }

    [Fact]
    public void SelectionChangesAreReportedUpwards()
    {
        var list = List("Ability");
        var owner = new GameObject("Owner").AddComponent<SelectionLog>();
        // The owner is made the list's parent so that it receives SelectedItemChanged, and each
        // change records the selection at that moment.
        list.transform.parent = owner.transform;
        var abilities = new[] { Item<AAbility>("Cannonade"), Item<AAbility>("OilBarrels") };

        // Filling the list with index 1 selected reports abilities[1], and selecting item 0
        // reports abilities[0]. Clearing the selection reports null and deselects item 0.
        list.UpdateListImmediate(abilities, true, 1);
        ((UIListItem)list.GetListItem(abilities[0])).selected = true;
        list.selectedItem = null;

        Assert.Equal(new object[] { abilities[1], abilities[0], null }, owner.seen);
        Assert.False(((UIListItem)list.GetListItem(abilities[0])).selected);
    }

    class SelectionLog : MonoBehaviour
    {
        public List<object> seen = new List<object>();
        void SelectedItemChanged(UIListBase list) { seen.Add(list.selectedItem); }
    }

    [Fact]
    public void AbilitySlotsPastTheUnlockedOnesAreLocked()
    {
        Start();
        var list = List("AbilitySlot");
        // Slot 0 holds Cannonade in profile data, so it shows as unlocked with the ability's
        // title. Slot 1 stays locked until OilBarrels is unlocked in asset data, after which it
        // shows as unlocked but empty.
        RegistryGame.LoadProfileData()["abilities"]["0"].asset = Item<AAbility>("Cannonade");
        list.UpdateList(new object[] { 0, 1 });
        Func<string, bool> active = p => list.transform.Find(p).gameObject.activeSelf;

        Assert.True(active("0/Unlocked") && active("0/Unlocked/View") && !active("0/Locked"));
        Assert.Equal("Cannonade", Text(list, "0/Unlocked/View/Title"));
        Assert.True(active("1/Locked") && !active("1/Unlocked"));

        RegistryGame.GetAssetsData()["OilBarrels"]["unlock"].boolean = true;
        list.UpdateList(new object[] { 1 });
        Engine.Frame();
        Assert.True(active("1/Unlocked/Empty") && !active("1/Unlocked/View"));
    }

    static Transform Show(string itemPrefab, params object[] items)
    {
        var list = List();
        // List() with no names gives an empty _itemPrefabs array, and the single _itemPrefab field
        // is then set for these items.
        Set(list, "_itemPrefab", Resources.Load<UIListItem>("Frames/Items/" + itemPrefab));
        list.UpdateList(items);
        return list.transform;
    }

    [Fact]
    public void ListItemsShowTheirData()
    {
        Start();
        // Asset data is set before the lists are filled: Gunnery's level 3 shows as 3, and
        // SeaWolf's value 4 shows as 40% progress.
        RegistryGame.GetAssetsData()["Gunnery"]["level"].text = "3";
        RegistryGame.GetAssetsData()["SeaWolf"]["value"].text = "4";
        var typed = List("Ability", "Skill", "AbilityQuest");
        typed.UpdateList(new object[] { Item<AAbility>("OilBarrels"), Item<ASkill>("Gunnery"), Item<QuestInfo>("FirstVoyage") });
        // A prize whose asset is an ability shows the Ability part and not Other. A gold prize
        // shows its title and its count of 300.
        var prizes = Show("QuestPrize", new QuestInfo.PrizeInfo { asset = Item<Asset>("Kraken"), count = 1 }, new QuestInfo.PrizeInfo { asset = Item<Asset>("Money"), count = 300 });
        var achievements = Show("Achievement", Item<AAchievment>("SeaWolf"));

        Assert.True(typed.transform.Find("OilBarrels/Lock").gameObject.activeSelf);
        Assert.Equal("3", Text(typed, "Gunnery/Level"));
        Assert.Equal("The first voyage", Text(typed, "FirstVoyage/Title"));
        Assert.True(prizes.GetChild(0).Find("Ability").gameObject.activeSelf && !prizes.GetChild(0).Find("Other").gameObject.activeSelf);
        Assert.Equal("Gold", Text(prizes.GetChild(1), "Title"));
        Assert.Equal("300", Text(prizes.GetChild(1), "Count"));
        Assert.Equal("40%", Text(achievements, "SeaWolf/Progress"));
        Assert.True(achievements.Find("SeaWolf/Locked").gameObject.activeSelf);
        Assert.Equal("500", Text(Show("Sharing", Item<SharingInfo>("ShareFacebook")), "ShareFacebook/Reward/Count"));
        Assert.Equal("Skull@icon", Show("Avatar", Item<ProfileAvatarInfo>("AvatarSkull")).Find("AvatarSkull/Icon").GetComponent<UITexture>().mainTexture.name);
        var ships = Show("SmallShip", Item<ShipInfo>("Brig"));
        Assert.Equal("Brig", Text(ships, "Brig/Title"));
        Assert.False(ships.Find("Brig/Offer").gameObject.activeSelf);
        Assert.Equal("2", Text(Show("ShipForSync", new ProfileSyncShips.ShipData { shipInfo = Item<Asset>("Brig"), skillLevel = 2 }).GetChild(0), "Level"));
    }

    [Fact]
    public void SelectProfileShowsProfilesAndImportsTheChosenOne()
    {
        Start();
        // An empty array gives an empty list. One profile at level 2 with 125 experience fills the
        // bar to 0.5 and, having no avatar set, shows the default avatar.
        var profile = new LocalServerProfile { userName = "Blackbeard", level = 2, experience = 125, money = 900, specialResource = 7 };
        UI.instance.Show(Item<UIFrameInfo>("SelectProfile"), true, (object)new LocalServerProfile[0]);
        Assert.Equal(0, Engine.FindPath("UI/SelectProfile/List").transform.childCount);

        UI.instance.Show(Item<UIFrameInfo>("SelectProfile"), true, (object)new[] { profile });
        var item = Engine.FindPath("UI/SelectProfile/List").transform.GetChild(0);
        Assert.Equal("0.5", item.Find("ExperienceBar").GetComponent<UISlider>().value.ToString());
        Assert.Equal("DefaultAvatar", item.Find("Avatar").GetComponent<UITexture>().mainTexture.name);
        Assert.Equal("900", Text(item, "Money"));
        // Select imports the chosen profile's name and money into the local profile.
        item.Find("Select").SendMessage("OnClick");

        Assert.Equal("Blackbeard", Profile.instance.userName);
        Assert.Equal(900, Profile.instance.money);
    }

    [Fact]
    public void SyncMapMarksTheProfileCell()
    {
        Start();
        // Column 2, row 1 puts the player marker at (320, −192) and moves the map to (−320, 96).
        var helper = new UIProfileSelector.UIProfileSyncHelper { mapCellColumn = 2, mapCellRow = 1 };
        UI.instance.Show(Item<UIFrameInfo>("ProfileSyncMap"), true, helper);
        var map = Engine.FindPath("UI/ProfileSyncMap/Map").transform;

        Assert.Equal(new Vector3(320, -192, 0), map.Find("Player").localPosition);
        Assert.Equal(new Vector3(-320, 96, 0), map.localPosition);
    }

    [Fact]
    public void OptionsShowTheLanguageAndKeepTheirViews()
    {
        // Water detail is saved as hd before start, so both option rows read High detail. One
        // click switches water to Standard detail. After leaving the frame and clearing the
        // registry cache, the saved values are hd for ships and sd for water.
        RegistryGame.LoadAppData()["lodWater"].text = "hd";
        Start("MenuOptions");
        Assert.Equal("English@icon", Engine.FindPath("UI/MenuOptions/Language").GetComponent<UITexture>().mainTexture.name);
        Assert.Equal("High detail", Text(Engine.FindPath("UI/MenuOptions").transform, "Ships/Value"));
        Assert.Equal("High detail", Text(Engine.FindPath("UI/MenuOptions").transform, "Water/Value"));

        Program.Run("click UI/MenuOptions/Water", TextWriter.Null);
        Assert.Equal("Standard detail", Text(Engine.FindPath("UI/MenuOptions").transform, "Water/Value"));
        UI.instance.ShowPrev(false);
        Registry.ClearCache();
        Assert.Equal("hd", RegistryGame.LoadAppData()["lodShips"].text);
        Assert.Equal("sd", RegistryGame.LoadAppData()["lodWater"].text);
    }

    [Fact]
    public void NewGameAfterConfirmationForgetsTheProfile()
    {
        Start("MenuOptions");
        Profile.instance.userName = "Calico Jack";
        // No on the confirmation keeps the profile. Yes resets the name to the default Captain and
        // stays on the options frame.
        Program.Run("click UI/MenuOptions/NewGame", TextWriter.Null);
        Program.Run("click UI/Question/No", TextWriter.Null);
        Assert.Equal("Calico Jack", Profile.instance.userName);

        Program.Run("click UI/MenuOptions/NewGame", TextWriter.Null);
        Program.Run("click UI/Question/Yes", TextWriter.Null);
        Registry.ClearCache();

        Assert.Equal("Captain", Profile.instance.userName);
        Assert.Equal("MenuOptions", UI.instance.currentFrameInfo.name);
    }

    [Fact]
    public void MapPressesSailTheShipOrStopIt()
    {
        Start();
        Program.Run("send Scenes LoadScene Map", TextWriter.Null);
        Engine.Frames(40);
        Program.Run("load Items/FullMap", TextWriter.Null);
        Program.Run("load Items/MapMain", TextWriter.Null);
        var ship = Map.instance.playerShip;

        // A press on cell (8, 0) does not start the ship, and (2, 2) is reached within 40 frames.
        // On the way to (7, 2), a press on the sea with no cell given stops the ship, 8 frames in,
        // at column 3.
        Program.Run("click UI/MapMain/Sea 8 0", TextWriter.Null);
        Assert.False(ship.isMoving);
        Program.Run("click UI/MapMain/Sea 2 2", TextWriter.Null);
        Engine.Frames(40);
        Assert.Equal(new[] { 2, 2 }, new[] { ship.mapCol, ship.mapRow });
        Program.Run("click UI/MapMain/Sea 7 2", TextWriter.Null);
        Engine.Frames(8);
        Program.Run("click UI/MapMain/Sea", TextWriter.Null);
        Engine.Frames(30);

        Assert.False(ship.isMoving);
        Assert.Equal(3, ship.mapCol);
        // Exit on the map asks a question rather than leaving at once.
        Program.Run("click UI/MapMain/Exit", TextWriter.Null);
        Assert.Equal("Question", UI.instance.currentFrameInfo.name);
    }

    [Fact]
    public void MapPauseHoldsThePauseWhileItsSceneIsAway()
    {
        Start();
        Program.Run("send Scenes LoadScene Map", TextWriter.Null);
        Engine.Frames(40);
        Program.Run("load Items/MapPause", TextWriter.Null);
        // The pause sets the time scale to 0, and loading Main restores 1. Back on the map, the
        // pause frame and the 0 return, and the pause's Exit restores 1 and the main scene.
        Assert.Equal(0f, Time.timeScale);

        Program.Run("send Scenes LoadScene Main", TextWriter.Null);
        Engine.Frames(40);
        Assert.Equal(1f, Time.timeScale);
        Program.Run("send Scenes LoadScene Map", TextWriter.Null);
        Engine.Frames(40);
        Assert.Equal("MapPause", UI.instance.currentFrameInfo.name);
        Assert.Equal(0f, Time.timeScale);

        Program.Run("click UI/MapPause/Exit", TextWriter.Null);
        Engine.Frames(40);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(ScenesGame.instance.NowMain());
    }

    class RemoveLog : MonoBehaviour
    {
        public int clicks;
        /// <summary>
        /// Sits on the list object and receives the ClickRemoveGood message sent when a good's
        /// Remove button is clicked.
        /// </summary>
        void ClickRemoveGood() { clicks++; }
    }

    [Fact]
    public void GoodsShowTheirCountPriceAndAbilityUses()
    {
        Start();
        var gunpowder = Item<GoodInfo>("Gunpowder");
        var goods = Show("Good", new MapGoodItem { good = gunpowder, count = 12 });
        var log = goods.gameObject.AddComponent<RemoveLog>();
        Assert.Equal("Gunpowder", Text(goods.GetChild(0), "Title"));
        Assert.Equal("12", Text(goods.GetChild(0), "Count"));
        goods.GetChild(0).Find("Remove").SendMessage("OnClick");
        Assert.Equal(1, log.clicks);

        var market = Show("MarketGood", new PortMarketItem { good = gunpowder, price = 30, count = 40, isMarket = true },
            new PortMarketItem { good = gunpowder, price = 25, count = 12 }, new PortMarketItem { good = Item<GoodInfo>("Rum"), price = 5, count = 3 });
        Func<int, string, bool> active = (i, p) => market.GetChild(i).Find(p).gameObject.activeSelf;
        // The market's own offer shows only its Market part and its price. Once OilBarrels is
        // unlocked and the list is refilled, the skill label reads x5 on the market row and 2 on
        // the player's row of 12, whose Player and Skill parts show.
        Assert.True(active(0, "Market") && !active(0, "Player") && !active(0, "Skill"));
        Assert.Equal("30", Text(market.GetChild(0), "Price"));

        RegistryGame.GetAssetsData()["OilBarrels"]["unlock"].boolean = true;
        market.GetComponent<UIListBase>().UpdateList(new[] { new PortMarketItem { good = gunpowder, price = 30, count = 40, isMarket = true }, new PortMarketItem { good = gunpowder, price = 25, count = 12 } });
        Engine.Frame();
        Assert.Equal("x5", Text(market.GetChild(0), "SkillLabel"));
        Assert.Equal("2", Text(market.GetChild(1), "SkillLabel"));
        Assert.True(active(1, "Player") && active(1, "Skill"));
    }
}
