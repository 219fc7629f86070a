/*
 * Tests the asset catalogue, localisation and several scene components. AssetTests looks items up
 * by name and type, loads resources by path, key and level of detail, follows reference chains,
 * and checks per-item data kept in the profile. LanguageTests resets the language state before and
 * after each test, then checks strings, fallbacks and the reference font as the language changes.
 * SceneObjectTests runs the loading screen and the main scene, and checks components that relay
 * messages or destroy materials along with their owner.
 */
using System.Linq;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Vellatix;
using Xunit;

public class AssetTests : GameTest
{
    /// <summary>
    /// Exposes Asset's node helpers: Read returns -1 for a missing key, and saved reports whether
    /// the item still has a node in the profile.
    /// </summary>
    class SavedItem : Asset
    {
        public int Read(string key) { return GetInNode(key, n => int.Parse(n.text), -1); }
        public void Write(string key, int value) { node[key].text = value.ToString(); }
        public void Forget(string key) { RemoveInNode(key); }
        public bool saved { get { return haveNode; } }
    }

    [Fact]
    public void CatalogueFindsItemsByNameAndType()
    {
        Assert.Equal("Languages/English", Assets.GetItem<LanguageInfo>("English").resourcePath);
        // Casting a string to Asset gives the same instance the catalogue returns for that name.
        Assert.Same(Assets.GetItem<Language>("English"), (Asset)"English");
        // The catalogue is expected to hold four language items.
        Assert.Equal(4, new List<LanguageInfo>(Assets.GetItems<LanguageInfo>()).Count);
        Assert.Equal("LodSD", Assets.GetSingleton<UILodInfo>().name);
        Assert.Equal("English", (string)(Asset)Assets.GetItem<Asset>("English"));
    }

    [Fact]
    public void WrongTypeOrMissingNameGivesNullWithAWarning()
    {
        var warnings = new List<string>();
        Application.LogCallback log = (c, s, t) => { if (t == LogType.Warning) warnings.Add(c); };
        Application.logMessageReceived += log;
        // A type mismatch and an unknown name each log a warning; an empty name with false as the
        // second argument returns null silently, so two warnings are expected in total.
        Assert.Null(Assets.GetItem<UILodInfo>("English"));
        Assert.Null(Assets.GetItem<Asset>("Atlantis"));
        Assert.Null(Assets.GetItem<Asset>("", false));
        Application.logMessageReceived -= log;
        Assert.Equal(2, warnings.Count);
    }

    [Fact]
    public void ResourcesAreLoadedByPathKeyAndLod()
    {
        var english = Assets.GetItem<LanguageInfo>("English");
        // Resource paths are built as path@key@lod.
        Assert.Equal("Languages/English@icon@2", english.GetResourcePath("icon", 2));
        Assert.Contains("\"English_title\"", english.Load<TextAsset>("text").text);
        // No level-3 text exists, so the OrDefault form falls back to the plain English@text,
        // while LoadLod returns null.
        Assert.Equal("English@text", english.LoadLodOrDefault<TextAsset>("text", 3).name);
        Assert.Null(english.LoadLod<TextAsset>("text", 3));
        Assert.Null(english.LoadPrefab());
        Assert.NotNull(english.LoadTexIconOrDefault());
    }

    [Fact]
    public void IconFollowsAReferenceChain()
    {
        var first = ScriptableObject.CreateInstance<AssetReference>();
        var second = ScriptableObject.CreateInstance<AssetReference>();
        first.target = second;
        second.target = Assets.GetItem<Asset>("Russian");
        // The first reference's own path leads nowhere, so the icon can only come from following
        // the chain through second to Russian.
        first.resourcePath = "Nowhere";

        Assert.Equal("Russian@icon", first.LoadTexIcon().name);
    }

    [Fact]
    public void ItemDataLivesInTheProfileUntilItsLastValueGoes()
    {
        var item = ScriptableObject.CreateInstance<SavedItem>();
        item.name = "Compass";
        Assert.Equal(-1, item.Read("uses"));

        item.Write("uses", 3);
        item.Write("found", 1);
        Assert.Equal(3, item.Read("uses"));
        // Removing one of two keys keeps the node; removing the last one also removes the item's
        // entry from the assets data.
        item.Forget("uses");
        Assert.True(item.saved);
        item.Forget("found");

        Assert.False(item.saved);
        Assert.False(RegistryGame.GetAssetsData().HaveChildren("Compass"));
    }

    [Fact]
    public void ClonedPrefabKeepsItsAssetTag()
    {
        var loadScreen = Assets.GetItem<LoadScreenInfo>("SeaLoadScreen");
        // The clone is named after the resource it was made from: Sea@prefab.
        var clone = AssetResource.Create(loadScreen, "prefab");
        // The tag points at an ImplementationInfo whose target is the load screen; GetAsset must
        // resolve through it, even when reached from the Title child by GetComponentInParent.
        var tag = clone.AddComponent<AssetResource>();
        var implementation = ScriptableObject.CreateInstance<ImplementationInfo>();
        implementation.target = loadScreen;
        tag.asset = implementation;

        Assert.Equal("Sea@prefab", clone.name);
        Assert.Same(loadScreen, clone.transform.Find("Title").GetComponentInParent<AssetResource>().GetAsset<LoadScreenInfo>());
        // A null asset or an empty key gives no clone.
        Assert.Null(AssetResource.Create(null, "prefab"));
        Assert.Null(AssetResource.Create(loadScreen, ""));
    }

    [Fact]
    public void KeyPointsAreFoundByKeyWhileEnabled()
    {
        var go = new GameObject("Harbour");
        var point = go.AddComponent<AssetKeyPoint>();
        // The private _asset field is set by reflection because the point is created in code.
        typeof(AssetKeyPoint).GetField("_asset", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(point, Assets.GetItem<Asset>("English"));

        Assert.Same(point, AssetKeyPoint.Find(Assets.GetItem<Asset>("English")));
        Assert.Same(go, KeyPoint.FindGO("English"));
        // Deactivating the object removes it from the key lookup.
        go.SetActive(false);
        Assert.Null(KeyPoint.FindGO("English"));
    }

    [Fact]
    public void PlatformsDecideSupport()
    {
        var module = ScriptableObject.CreateInstance<AppModuleInfo>();
        // This assertion assumes the tests do not run on Android; adding Application.platform to
        // the list then makes the module supported.
        module.platfroms = new PlatformsData { platforms = new[] { RuntimePlatform.Android } };
        Assert.False(module.Supported());
        module.platfroms.platforms = new[] { RuntimePlatform.Android, Application.platform };
        Assert.True(module.Supported());
        // all = true makes the module supported with no platform list.
        module.platfroms = new PlatformsData { all = true };
        Assert.True(module.Supported());
    }

    class Flag : Asset, IUILod
    {
        /// <summary>
        /// Offers every UILodInfo in the catalogue as this flag's levels of detail.
        /// </summary>
        public IEnumerable<UILodInfo> lods { get { return Assets.GetItems<UILodInfo>(); } }
    }

    [Fact]
    public void LevelOfDetailFollowsTheScreenHeight()
    {
        var flag = ScriptableObject.CreateInstance<Flag>();
        flag.resourcePath = "Flags/Pirate";
        // A 720-pixel screen selects sd and a 1200-pixel screen selects hd; the loaded texture's
        // name gains $ followed by that code.
        Engine.screenHeight = 720;
        Assert.Equal("sd", UILodInfo.GetCurrentLod().resourceCode);
        Assert.Equal("Pirate@icon$sd", flag.LoadLod<Texture>("icon").name);

        Engine.screenHeight = 1200;
        Assert.Equal("hd", UILodInfo.GetCurrentLod().resourceCode);
        Assert.Equal("Pirate@icon$hd", flag.LoadLod<Texture>("icon").name);
        // The height is set back to 1080 at the end.
        Engine.screenHeight = 1080;
    }
}

public class LanguageTests : GameTest
{
    /// <summary>
    /// The language choice is static state, so it is reset before each test as well as on Dispose.
    /// </summary>
    public LanguageTests() { LanguageUtils.Reset(); }

    public override void Dispose()
    {
        LanguageUtils.Reset();
        base.Dispose();
    }

    [Fact]
    public void StringsComeInTheChosenLanguageWithEnglishUnderneath()
    {
        // There is no French language item, so the current language falls back to English.
        Engine.systemLanguage = SystemLanguage.French;
        var english = Assets.GetItem<LanguageInfo>("English");
        Assert.Same(english, LanguageInfo.GetCurrentLanguage());
        Assert.Equal("Russian", Assets.GetItem<Asset>("Russian").GetTitle());
        int changes = 0;
        System.Action changed = () => changes++;
        // Counts LanguageChanged events; a single switch to Korean must raise exactly one.
        LanguageInfo.LanguageChanged += changed;

        LanguageInfo.SetCurrentLanguage(Assets.GetItem<LanguageInfo>("Korean"));
        LanguageInfo.LanguageChanged -= changed;

        Assert.Equal(1, changes);
        Assert.Equal("러시아어", Assets.GetItem<Asset>("Russian").GetTitle());
        // The description stays in English while the title above is Korean, so a string missing in
        // Korean falls back to English.
        Assert.Equal("Fills oil barrels", Assets.GetItem<Asset>("Gunpowder").GetDescription());
        Assert.Equal("Russian", Assets.GetItem<Asset>("Russian").GetDefaultTitle());
        // An unknown key localises to itself.
        Assert.Equal("no_such_key", "no_such_key".Localize());
        Assert.False(Assets.GetItem<Asset>("English").HasDescription());
        // The cache is cleared so the language is read again; Korean is expected even though the
        // engine reports French.
        Registry.ClearCache();
        Assert.Equal(SystemLanguage.Korean, Language.GetCurrentSystemLanguage());
        Engine.systemLanguage = null;
    }

    [Fact]
    public void RussianHoldsEveryEnglishString()
    {
        // Decodes a language's text resource into a dictionary keyed by string id.
        System.Func<string, System.Collections.IDictionary> strings = name => (System.Collections.IDictionary)Vellatix.Json.MiniJSON.jsonDecode(Assets.GetItem<Language>(name).Load<TextAsset>("text").text);
        var russian = strings("Russian");
        // Collects the English keys missing from Russian; the result must be empty.
        Assert.Empty(strings("English").Keys.Cast<string>().Where(key => !russian.Contains(key)));
    }

    [Fact]
    public void BadFormatGivesTheKey()
    {
        // Formatting with fewer arguments than placeholders returns the string unchanged instead
        // of throwing.
        Assert.Equal("{0} {1}", "{0} {1}".Localize(1));
        Assert.Equal("English 5", LanguageInfoUtils.Localize("English_title") + " " + "{0}".Localize(5));
    }

    [Fact]
    public void ReferenceFontFollowsTheLanguage()
    {
        Program.Start();
        Engine.Frames(40);
        Program.Run("load Items/LanguageOptions", TextWriter.Null);
        // Each entry holds, separated by spaces: the language name, its font name, the language's
        // own title, and the Brig title in that language.
        foreach (var pick in new[] { "Chinese China 中文 Brig", "Korean Korean 한국어 Brig", "Russian Europe Русский Бриг" })
        {
            var words = pick.Split(' ');
            Program.Run("click UI/LanguageOptions/List/" + words[0], TextWriter.Null);
            // Choosing a language points the Reference font's replacement at that language's font.
            Assert.Same(Engine.FindPath("Main/Fonts/" + words[1]).GetComponent<UIFont>(), Engine.FindPath("Main/Fonts/Reference").GetComponent<UIFont>().replacement);
            Assert.Equal(new[] { words[2], words[3] }, new[] { Assets.GetItem<Asset>(words[0]).GetTitle(), Assets.GetItem<Asset>("Brig").GetTitle() });
        }
        LanguageUtils.Reset();
    }
}

public class SceneObjectTests : GameTest
{
    [Fact]
    public void SceneLoadRunsTheLoadingScreen()
    {
        Program.Start();
        // After two frames the loading screen is fading in, with title alpha strictly between 0
        // and 0.5, and Main is not loaded yet.
        Engine.Frames(2);
        var title = Engine.FindPath("Sea@prefab/Title").GetComponent<UILabel>();
        var progress = Engine.FindPath("Sea@prefab/Progress").GetComponent<UISlider>();
        Assert.True(title.alpha > 0f && title.alpha < 0.5f);
        Assert.Equal("Raising the sails...", Engine.FindPath("Sea@prefab/Tips/Tip").GetComponent<UILabel>().text);
        Assert.Null(Engine.FindPath("Main"));

        var values = new List<float>();
        // Takes 18 samples; the for header advances one frame after each sample.
        for (int i = 0; i < 18; i++, Engine.Frame()) values.Add(progress.value);
        // Progress must never go down, and at least one sample must lie strictly between 0 and 1.
        Assert.Equal(values.OrderBy(v => v), values);
        Assert.Contains(values, v => v > 0f && v < 1f);
        Assert.Equal(1f, progress.value);
        Assert.NotNull(Engine.FindPath("Main"));
        // Sixteen more frames let the loading screen fade out and be removed.
        Engine.Frames(16);

        Assert.Null(Engine.FindPath("Sea@prefab"));
        Assert.Equal(0f, title.alpha);
        // After switching to Russian, the next scene load shows a localised title at once.
        LanguageInfo.SetCurrentLanguage(Assets.GetItem<LanguageInfo>("Russian"));
        Program.Run("send Scenes LoadScene Map", TextWriter.Null);
        Assert.Equal("Загрузка", Engine.FindPath("Sea@prefab/Title").GetComponent<UILabel>().text);
        LanguageUtils.Reset();
    }

    [Fact]
    public void MainSceneObjectsDoTheirJobs()
    {
        Program.Start();
        Engine.Frames(40);
        var sea = Engine.FindPath("Main/Sea").GetComponent<Renderer>();
        var flag = Engine.FindPath("Main/Flag").transform;
        var received = new List<string>();

        // The sea renders with its own copy of the material, and the texture offset on that copy
        // moves over time.
        Assert.Equal("Sea_Copy", sea.sharedMaterial.name);
        Assert.True(sea.sharedMaterial.mainTextureOffset.x > 0.02f);
        // The flag's yaw must be 180, compared to one decimal place.
        Assert.Equal(180f, flag.eulerAngles.y, 1);
        Assert.Null(Engine.FindPath("Main/Island").GetComponent<RandomRotationY>());
        Assert.Null(Engine.FindPath("Main/Clouds"));
        // Waits more than a second of wall-clock time before two frames; at least one GUI label
        // must then show a number above zero.
        System.Threading.Thread.Sleep(1100);
        Engine.Frames(2);
        Assert.Contains(Engine.guiLabels, l => float.Parse(l) > 0f);
        Assert.Same(Engine.FindPath("Main/Fonts/Europe").GetComponent<UIFont>(), Engine.FindPath("Main/Fonts/Reference").GetComponent<UIFont>().replacement);

        var copy = sea.sharedMaterial;
        // Destroying Main must destroy the material copy too, which Unity's overloaded == then
        // reports as null.
        Object.Destroy(Engine.FindPath("Main"));
        Engine.Frame();
        Assert.True(copy == null);
    }

    /// <summary>
    /// Records its own object name each time OnMessage reaches it.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public List<string> got = new List<string>();
        void OnMessage() { got.Add(name); }
    }

    [Fact]
    public void ActionMessageRelaysToItsReceiver()
    {
        var target = new GameObject("Beacon");
        target.AddComponent<KeyPoint>();
        var child = new GameObject("Lamp");
        child.transform.parent = target.transform;
        var receivers = new[] { target.AddComponent<Receiver>(), child.AddComponent<Receiver>() };
        var sender = new GameObject("Button").AddComponent<ActionMessage>();
        sender.actionType = ActionMessage.ActionType.OnClick;
        sender.function = "OnMessage";
        // With no receiver and an empty key point, the first click reaches nobody.
        sender.receiverKeyPoint = "";

        sender.OnClick();
        Assert.Empty(receivers[0].got);
        sender.receiver = target;
        sender.includeChildren = true;
        // With includeChildren both target and child receive the message; OnPress and the click
        // after disabling send nothing, so each receiver records exactly one name.
        sender.OnClick();
        sender.OnPress(true);
        sender.enabled = false;
        sender.OnClick();

        Assert.Equal(new[] { "Beacon" }, receivers[0].got);
        Assert.Equal(new[] { "Lamp" }, receivers[1].got);
    }

    [Fact]
    public void DestroyerFreesTheMaterialsItHolds()
    {
        // Shaderless materials are enough, since only their destruction is checked.
        var materials = new[] { new Material((Shader)null), new Material((Shader)null) };
        var destroyer = new GameObject("Wreck").AddComponent<MaterialDestroyer>();
        destroyer.SetMaterial(materials[0]);
        destroyer.AddMaterial(materials[1]);

        Object.Destroy(destroyer.gameObject);
        Engine.Frame();

        Assert.True(materials[0] == null && materials[1] == null);
    }
}
