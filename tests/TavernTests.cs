/*
 * Plays the dice game in the tavern frame of the DiceNight quest and checks payouts, refunds and
 * the bet limit against the player's money.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TavernTests : GameTest
{
    static string Current() { return UI.instance.currentFrameInfo.name; }

    static void EnterTavern(int money)
    {
        Program.Start();
        Engine.Frames(40);
        Storeline.instance.StartPlayQuest(Assets.GetItem<QuestInfo>("DiceNight"));
        Engine.Frames(40);
        Program.Run("load Items/GameKnifeTavernMain", TextWriter.Null);
        // The money is set after the tavern loads, replacing whatever the quest start left.
        Profile.instance.money = money;
    }

    static void Throw(int seed)
    {
        EnterTavern(1000);
        // Seeding Unity's Random makes the throw repeatable: in these tests seed 2 gives a win and
        // seed 1 a round with no result. The 400 frames let the throw play out.
        Random.InitState(seed);
        Program.Run("click UI/GameKnifeTavernMain/Move", TextWriter.Null);
        Engine.Frames(400);
    }

    [Fact]
    public void AWinningThrowPaysTwiceTheStake()
    {
        var errors = 0;
        // Counts error-level log messages during the throw, and there must be none.
        Application.LogCallback count = (c, s, type) => { if (type == LogType.Error) errors++; };
        Application.logMessageReceived += count;
        Throw(2);
        Application.logMessageReceived -= count;

        // 1000 staked, then twice the stake and the quest's 100 won.
        Assert.Equal(2100, Profile.instance.money);
        Assert.Equal(1, Find.First<GameKnifeTavern>().luckScore);
        Assert.Equal("The dice are kind: you take 2000 gold.", Engine.FindPath("UI/Message/Text").GetComponent<UILabel>().text);
        Assert.Equal(0, errors);
    }

    [Fact]
    public void ARoundWithNoResultRefundsAndGivesTheScreenBackToThePlayer()
    {
        Throw(1);

        // The stake comes back, the player's turn and bet controls show again, and a new throw
        // starts the cap rotating.
        Assert.Equal(1000, Profile.instance.money);
        Assert.True(Engine.FindPath("UI/GameKnifeTavernMain/PlayerTurn").activeSelf && Engine.FindPath("UI/GameKnifeTavernMain/BetNext").activeSelf);
        Program.Run("click UI/GameKnifeTavernMain/Move", TextWriter.Null);
        Assert.True(Find.First<Gamecap>().rotateCapFlag);
    }

    [Fact]
    public void ABetLargerThanTheMoneyHeldAsksForMoreAndThrowsNothing()
    {
        EnterTavern(2000);
        // One step up of the bet is more than the 2000 held, so the throw opens GetMoreMoney
        // instead, keeping the money and leaving the cap still.
        Program.Run("click UI/GameKnifeTavernMain/BetNext", TextWriter.Null);
        Program.Run("click UI/GameKnifeTavernMain/Move", TextWriter.Null);
        Engine.Frames(200);

        Assert.Equal("GetMoreMoney", Current());
        Assert.Equal(2000, Profile.instance.money);
        Assert.False(Find.First<Gamecap>().rotateCapFlag);
    }
}
