/*
 * Tests that drive the game through Host text commands such as load, wait, click, key, enter and
 * exit, then check scene objects, save data and the captured console log. The constructor gives
 * each test a fresh save folder, resets the editor flag, redirects Console and starts the host.
 * Tests that need a different host mode call Host.Start again. Log lines beginning "sound " and
 * "scene " are counted to check that an effect or scene load happened an exact number of times.
 */
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the host's scenes frame by frame, as a user does with the host's commands.</summary>
public class GameTests
{
    /// <summary>
    /// Collects everything written to Console after the constructor redirects it. xUnit builds a
    /// new instance per test, so each test counts only its own log.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // A new temp folder per test keeps saves written by one test, such as unlocked levels,
        // from reaching another.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // This static flag survives between tests and one test sets it to true, so it is cleared
        // here before each start.
        BoardEditor.Running = false;
        Console.SetOut(output);
        Host.Start(false);
    }

    static void Run(params string[] lines) { foreach (string line in lines) Host.Run(line); }
    static GameObject Find(string name) => Host.Find(name);
    /// <summary>
    /// Counts non-overlapping occurrences by splitting. "scene map" split out of a log holding it
    /// once gives two pieces, so the result is 1.
    /// </summary>
    int Count(string text) => output.ToString().Split(text).Length - 1;
    /// <summary>
    /// The wait lets the setup form open before the clicks. Player 2 presses Next once before the
    /// game starts.
    /// </summary>
    static void StartTwoPlayers() => Run("load level2player", "wait 0.1", "click Player2 Next", "click Level2Players StartGame");

    [Fact]
    public void IntroTypesEachCaptionWithTheVoiceOverThenLoadsTheMap()
    {
        // At 5 seconds the first caption is still being typed, so only part of it is visible.
        Run("load intro", "wait 5");
        TextMeshProUGUI label = Find("labelText").GetComponent<TextMeshProUGUI>();
        Assert.Equal(LocalizationManager.GetTermTranslation("intro1_1"), label.text);
        Assert.InRange(label.maxVisibleCharacters, 1, label.text.Length - 1);
        Assert.Contains("sound voice_over_full", output.ToString());
        // 45 seconds in total: the third caption is fully shown, and its picture is active while
        // the next one is still hidden.
        Run("wait 40");
        Assert.Equal(LocalizationManager.GetTermTranslation("intro3_1"), label.text);
        Assert.Equal(label.text.Length, label.maxVisibleCharacters);
        Assert.True(Find("Intro03").activeSelf);
        Assert.False(Find("Intro04").activeSelf);
        // 100 seconds in total, by which point the intro has loaded the map by itself.
        Run("wait 55");
        Assert.Equal("map", Application.loadedLevelName);
    }

    [Fact]
    public void SkippingTheIntroLoadsTheMapAtOnceAndStopsTheIntro()
    {
        Run("load intro", "wait 2", "click Intro Skip");
        Assert.Equal("map", Application.loadedLevelName);
        // The extra 100 seconds show that the skipped intro neither loads the map a second time
        // nor plays the voice-over it would have started later.
        Run("wait 100");
        Assert.Equal(1, Count("scene map"));
        Assert.Equal(0, Count("voice_over_full"));
    }

    [Fact]
    public void LevelStartLaysOutTheSavedLevelWithItsCounters()
    {
        Run("load level", "wait 1");
        Assert.Equal(12, Board.board.Tokens.Count);
        Assert.Equal(new[] { "mushroom", "mushroom" }, Board.board.LevelItemsList.Select(i => i.ItemSprite.sprite.name));
        Assert.Equal(new[] { "golden_tile-coin", "rock_01", "token1", "mushroom" }, LevelObjectives.instancePlayer1.Objectives.Select(o => o.ObjectiveSprite.sprite.name));
        Assert.Equal(2, Board.board.LevelItems.Items[0].Qtde);
        Assert.Equal(1, Board.board.Tokens[0].tokenSprite.color.a);
        // Loading a level marks it as played in the save before it is finished.
        Assert.True(Main.main.player.SaveData.LevelInfo(1).Played);
        Assert.Equal(0, Main.main.BlackScreen.color.a);
        Assert.False(Find("btBackToEditor").activeSelf);
    }

    [Fact]
    public void FinishingALevelRewardsOnlyTheFirstTimeAndUnlocksOnlyWhenPassed()
    {
        // Keeps the same SaveData object, so later checks read the live values the game changes.
        SaveData save = Main.main.player.SaveData;
        Run("load level", "wait 1", "click Level BackToEditor", "wait 1");
        Assert.Equal("map", Application.loadedLevelName);
        // Found counts of every "mushroom" ingredient across all spells. The first finish gives
        // {3, 1}.
        int[] Mushrooms() => Main.main.player.SaveData.Spells.SelectMany(s => s.Ingredients).Where(i => i.Name == "mushroom").Select(i => i.QtdeFound).ToArray();
        Assert.Equal(new[] { 3, 1 }, Mushrooms());
        Assert.True(save.LevelInfo(1).Completed);
        Assert.Equal((2, 2), (save.Level, save.UnlockedLevel));

        // Replays level 1 with a higher unlocked level. The mushroom counts stay the same, so
        // there is no second reward, and UnlockedLevel stays at 5 instead of dropping to 2.
        save.Level = 1;
        save.UnlockedLevel = 5;
        Run("load level", "wait 1", "click Level BackToEditor", "wait 1");
        Assert.Equal(new[] { 3, 1 }, Mushrooms());
        Assert.Equal((2, 5), (save.Level, save.UnlockedLevel));

        // Restarting reads the save back from the same folder, which proves UnlockedLevel 5 was
        // written to disk.
        Host.Start(false);
        Assert.Equal(5, Main.main.player.SaveData.UnlockedLevel);
        // With the editor flag on, the back button shows and leads to the editor scene instead of
        // the map.
        BoardEditor.Running = true;
        Run("load level", "wait 1");
        Assert.True(Find("btBackToEditor").activeSelf);
        Run("click Level BackToEditor");
        Assert.Equal("editor", Application.loadedLevelName);
        Assert.Equal(2, Main.main.player.SaveData.Level);
    }

    [Fact]
    public void CheatKeysWorkOnlyInCheatMode()
    {
        // Without the true start flag, the n and d keys change nothing.
        Run("load level", "wait 1", "key n", "key d");
        Assert.False(Board.board.Objectives.Completed());
        Assert.False(Find("btBackToEditor").activeSelf);

        Host.Start(true);
        Run("load level", "wait 1", "key n", "key d");
        Assert.True(Board.board.Objectives.Completed());
        Assert.All(Board.board.LevelItems.Items, i => Assert.Equal(i.Qtde, i.QtdeCompleted));
        Assert.True(Find("btBackToEditor").activeSelf);
        // Pressing d a second time hides the editor button again.
        Run("key d");
        Assert.False(Find("btBackToEditor").activeSelf);
        Assert.False(Find("BuildVersion").activeSelf);
    }

    [Fact]
    public void TwoPlayerSetupChoosesLevelAndCyclesCharacters()
    {
        Run("load level2player", "wait 0.1");
        Assert.True(Find("formStartGame").activeSelf);
        Assert.Single(Dialogs.Modals);
        // Player 1 starts on character 1, so Prior wraps round to character 3. Two Next presses
        // then go 3→1→2.
        Run("click SelectLevel2 Select", "click Player1 Prior", "wait 0.1");
        Assert.False(Find("Selected1").activeSelf);
        Assert.True(Find("Selected2").activeSelf);
        Assert.True(Find("Player1Char3").activeSelf);
        Assert.Equal("Wild Cay", Find("Player1labelName").GetComponent<TextMeshProUGUI>().text);
        Run("click Player1 Next", "click Player1 Next", "wait 0.1");
        Assert.True(Find("Player1Char2").activeSelf);
        Assert.Equal("Clever Bo", Find("Player1labelName").GetComponent<TextMeshProUGUI>().text);

        Run("click Level2Players StartGame");
        // Level 2 was chosen, and its board has 8 tokens.
        Assert.Equal(8, Board.board.Tokens.Count);
        Assert.Equal(new Vector3(-320, 0, 0), Board.board.transform.localPosition);
    }

    [Fact]
    public void TwoPlayerStartLoadsTheBoardForBothPlayersAndBeginsPlayAfterTheBanner()
    {
        StartTwoPlayers();
        Run("wait 1");
        // One second after the start the setup form has closed and no modal is left.
        Assert.Empty(Dialogs.Modals);
        Assert.False(Find("formStartGame").activeSelf);
        Assert.Equal(new Vector3(-530, -540, 0), Board.board.transform.localPosition);
        BoardObjectives goals = Board.board.Objectives;
        Assert.Equal(7, LevelObjectives.instancePlayer1.Objectives.Count);
        // Player 2's panel lists its own goals in this order, with the shared gold tile first.
        Assert.Equal(new[] { goals.GoldTile, goals.GatePlayer2, goals.MetalPlayer2, goals.Token1Player2, goals.Token2Player2, goals.Token3 },
            LevelObjectives.instancePlayer2.Objectives.Take(6).Select(o => o.Objective));
        Assert.Equal((1, 2, 4, "token1"), (goals.GatePlayer2.Qtde, goals.MetalPlayer2.Qtde, goals.Token1Player2.Qtde, goals.Token1Player2.spriteId));
        Assert.True(Find("Player1LevelChar1").activeSelf);
        Assert.True(Find("Player2LevelChar2").activeSelf);
        Assert.False(Find("Player2LevelChar1").activeSelf);
        Assert.Equal(0, Find("Player1Level").transform.localPosition.x, 3);
        Assert.Equal(0, Find("Player2Level").transform.localPosition.x, 3);
        Assert.Equal("Level 1", Find("LevelStartText").GetComponent<TextMeshProUGUI>().text);
        Assert.False(LevelInterface2Players.instance.Playing);
        // The play timer stays at 0 while the level banner shows.
        Assert.Equal(0, LevelInterface2Players.instance.PlayingTickCount);
        // At 3.6 seconds in total the banner is gone and play has begun.
        Run("wait 2.6");
        Assert.True(LevelInterface2Players.instance.Playing);
        Assert.False(Find("LevelStartImage").activeSelf);
    }

    [Fact]
    public void RestartIsRefusedUntilAWinAnimationHasRun()
    {
        StartTwoPlayers();
        Level2Players first = Level2Players.instance;
        // The restart 1 second after both win animations is refused, so the level instance stays
        // the same.
        Run("wait 4", "click Level2Players Play1WonAnimation", "click Level2Players Play2WonAnimation", "wait 1", "click Level2Players RestartLevel");
        Assert.True(Find("Player1WonText").activeSelf);
        Assert.True(Find("Player2WonText").activeSelf);
        Assert.Same(first, Level2Players.instance);
        // After 2.6 more seconds both win images have faded to zero alpha, and the restart is then
        // accepted and reloads the scene.
        Run("wait 2.6");
        Assert.Equal(0, Find("Player1Won").GetComponent<UnityEngine.UI.Image>().color.a);
        Assert.Equal(0, Find("Player2Won").GetComponent<UnityEngine.UI.Image>().color.a);
        Run("click Level2Players RestartLevel");
        Assert.NotSame(first, Level2Players.instance);
        Assert.Equal(2, Count("scene level2player"));
        Assert.True(Find("formStartGame").activeSelf);
    }

    [Fact]
    public void DialogsPausePlayAndHelpTimers()
    {
        StartTwoPlayers();
        Run("wait 4");
        LevelInterface2Players ui = LevelInterface2Players.instance;
        (float play, float help) = (ui.PlayingTickCount, ui.LastHelpTickCount);
        Assert.True(play > 0);
        Run("click LevelInterface2Players Menu", "wait 1");
        Assert.True(Find("formMenu").activeSelf);
        // Both timers stay frozen while the menu is open.
        Assert.Equal((play, help), (ui.PlayingTickCount, ui.LastHelpTickCount));
        Run("click Dialogs CloseDialog formMenu", "wait 1");
        // Only the second after closing counts, so each timer moves on by exactly 1 (within 2
        // decimals).
        Assert.Equal(play + 1, ui.PlayingTickCount, 2);
        Assert.Equal(help + 1, ui.LastHelpTickCount, 2);
        Run("click LevelInterface2Players Options", "click LevelInterface2Players QuitGame");
        // Dialogs stack in the order they were opened.
        Assert.Equal(new[] { Main.main.formOptions, Main.main.formQuitGame }, Dialogs.Modals);
        Run("click LevelInterface2Players MainMenu");
        Assert.Equal("mainmenu", Application.loadedLevelName);
    }

    [Fact]
    public void CountersEaseTowardTheRemainingCountAndCelebrateCompletionOnce()
    {
        Run("load level", "wait 1");
        // Index 1 is the rock counter, as the sprite order in the level layout shows.
        LevelObjective rock = LevelObjectives.instancePlayer1.Objectives[1];
        Board.board.Objectives.Rock.QtdeCompleted = 2;
        Run("wait 0.04");
        // 0.04 seconds after the change, the shown value is between 0.5 and 1.5, so it is easing
        // toward the new count rather than jumping to it.
        Assert.InRange(rock.Value, 0.5f, 1.5f);
        Run("wait 0.2");
        Assert.True(rock.Completed.activeSelf);
        Assert.False(rock.label.gameObject.activeSelf);
        // A finished board goal shows a floating score of 5000.
        Assert.Equal("5000", Find("ScoreEffect").GetComponent<TextMeshProUGUI>().text);
        Run("wait 1.2");
        Assert.Equal(1, Count("sound sfx_task_completed"));
        // By then the score effect has been destroyed and the completion sound has played once.
        Assert.Null(Find("ScoreEffect"));

        // Finishing a level item plays the sound again but shows no score effect.
        Board.board.LevelItems.Items[0].QtdeCompleted = 2;
        Run("wait 0.2");
        Assert.Equal(2, Count("sound sfx_task_completed"));
        Assert.Null(Find("ScoreEffect"));
    }

    [Fact]
    public void CountersGlowAndShowHelpOnlyForLevelItems()
    {
        Run("load level", "wait 1", "click LevelObjective Glow", "wait 0.3");
        // Glow scales the counter up to 1.1 at 0.3 seconds and back to 1 by 0.6 seconds.
        Assert.Equal(1.1f, Find("LevelObjective").transform.localScale.x, 2);
        Run("wait 0.3");
        Assert.Equal(1, Find("LevelObjective").transform.localScale.x, 2);

        // Hovering the first counter shows no help. The counter whose help text is the mushroom
        // term fades its help in and hides it on exit.
        Run("enter LevelObjective", "wait 0.5");
        Assert.False(Find("Help").activeSelf);
        Run("enter LevelObjective#3", "wait 0.5");
        Assert.Equal(1, Find("Help#3").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(LocalizationManager.GetTermTranslation("mushroom"), Find("HelpText#3").GetComponent<TextMeshProUGUI>().text);
        Run("exit LevelObjective#3", "wait 0.2");
        Assert.False(Find("Help#3").activeSelf);
    }

    [Fact]
    public void PanelFindsGoalCountersAndCountsFoundItems()
    {
        Run("load level", "wait 1", "click LevelObjectives GetSpecialObjective Board.Objectives.Token1", "click LevelObjectives GetSpecialObjective Board.Objectives.Gate");
        // The command's return value is logged after "= ", so the Token1 lookup found the counter
        // named LevelObjective#2.
        Assert.Contains("= LevelObjective#2", output.ToString());
        // The one-player level has no gate counter, so the lookup returns null.
        Assert.Null(LevelObjectives.instancePlayer1.GetSpecialObjective(Board.board.Objectives.Gate));
        // "feather" is not among the level items, so only the mushroom find is counted.
        Run("click LevelObjectives LevelItemFound mushroom", "click LevelObjectives LevelItemFound feather");
        Assert.Equal(1, Board.board.LevelItems.Items[0].QtdeCompleted);
    }

    [Fact]
    public void EachPlayerCompletesOnItsOwnGoals()
    {
        StartTwoPlayers();
        BoardObjectives goals = Board.board.Objectives;
        // Gold tiles are worth 2, while gate and token goals are worth 1.
        Assert.Equal((2, 2, 1, 1), (goals.GoldTile.GoldValue, goals.GoldTilePlayer2.GoldValue, goals.Gate.GoldValue, goals.Token5.GoldValue));
        Assert.False(goals.Completed());
        Assert.False(goals.CompletedPlayer2());
        foreach (BoardObjective o in new[] { goals.Token1Player2, goals.Token2Player2, goals.MetalPlayer2, goals.GatePlayer2 })
            o.QtdeCompleted = o.Qtde;
        Assert.True(goals.CompletedPlayer2());
        Assert.False(goals.Completed());
        foreach (BoardObjective o in new[] { goals.Token1, goals.Token2, goals.Token3, goals.Metal, goals.Gate })
            o.QtdeCompleted = o.Qtde;
        Assert.False(goals.Completed());
        // The gold tile needs 2 before player 1 counts as complete.
        goals.GoldTile.QtdeCompleted = 2;
        Assert.True(goals.Completed());
        // Giving Imp a count of 1 makes player 1 incomplete again but leaves player 2 complete.
        goals.Imp.Qtde = 1;
        Assert.False(goals.Completed());
        Assert.True(goals.CompletedPlayer2());
    }

    [Fact]
    public void BonusPowerUpTurnsAndUnblocksTheTokenThenReturnsToItsPool()
    {
        Run("load level", "wait 1");
        Token token = Find("Token0_0").GetComponent<Token>();
        token.Blocked = true;
        // At 0.3 seconds the power-up is still animating, so the token keeps its old type.
        Run("click BonusPowerUp Animate Token0_0 Token4", "wait 0.3");
        Assert.Equal(TipoToken.Token1, token.Info.Type);
        Run("wait 0.3");
        // By 0.6 seconds the token has its new type and sprite name and is no longer blocked.
        Assert.Equal((TipoToken.Token4, "token4", false), (token.Info.Type, token.tokenSprite.spriteName, token.Blocked));
        GameObject bonus = Find("BonusPowerUp");
        Assert.False(bonus.activeSelf);
        // Once it is done, the power-up is hidden and put back under BoardItems.
        Assert.Same(Find("BoardItems").transform, bonus.transform.parent);
        Assert.Contains("sound bonus_powerup", output.ToString());
    }

    [Fact]
    public void HintArrowPulsesFadesAndHidesItself()
    {
        Run("load level2player", "click HintArrow Show Up 100,0,0", "wait 1");
        HintArrow arrow = HintArrow.instance;
        // One second after Show Up, the arrow is rotated 90 degrees and sits at y 50.
        Assert.Equal((90f, 50f), (arrow.transform.localEulerAngles.z, arrow.transform.localPosition.y));
        Assert.Equal(1, arrow.Arrow.color.a, 3);
        // Still visible at 5 seconds. It hides itself by 6.5 seconds and leaves no tween running
        // on its transform.
        Run("wait 4");
        Assert.True(arrow.gameObject.activeSelf);
        Run("wait 1.5");
        Assert.False(arrow.gameObject.activeSelf);
        Assert.False(DOTween.IsTweening(arrow.transform));

        // Hide straight after Show deactivates the arrow at once and stops its tweens.
        Run("click HintArrow Show Right 0,0,0", "click HintArrow Hide");
        Assert.False(arrow.gameObject.activeSelf);
        Assert.False(DOTween.IsTweening(arrow.transform));
    }
}
