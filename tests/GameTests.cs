/*
 * Plays the game end to end through Commands clicks, swipes, key presses and waits, then checks
 * three things: the text from Commands.Show, the lines written to the console and the values in
 * PlayerPrefs. Start and StartLevel put the game into a known state. SwapOnce, Shown, Board and
 * Count are the helpers the tests use to act and to read. PlayerPrefs, the seeded Random, the
 * console and EngineHost are shared statics, which is why the assembly attribute turns off
 * parallel tests: two tests running at once would clear each other's preferences and mix their
 * printed lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example does, from cleared preferences and a fixed seed, plays it
/// with the example's commands and reads the screen, the printed lines and the saved preferences.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives everything written to the console after this instance is built; xUnit makes a new
    /// instance for each test, so Count sees only the current test's lines.
    /// </summary>
    readonly StringWriter printed = new StringWriter();

    public GameTests()
    {
        Console.SetOut(printed);
    }

    /// <summary>
    /// Clears every saved preference before writing the given ones, so a test sees only the keys it
    /// passes. Random is seeded before the scene starts, so random draws made from then on repeat
    /// from run to run.
    /// </summary>
    static void Start(params (string, int)[] saved)
    {
        PlayerPrefs.DeleteAll();
        foreach ((string key, int value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Random.InitState(7);
        Scenes.Start();
    }

    /// <summary>
    /// The unlock is appended after the caller's pairs, and Start writes the pairs in order, so it
    /// overrides any unlockBtn a caller passes. For level 5 the clicks are Play then Btn5, and
    /// GameManger is looked up only after a wait of 4.
    /// </summary>
    static GameManger StartLevel(int level, params (string, int)[] saved)
    {
        Start(saved.Append(("unlockBtn", level)).ToArray());
        Commands.Click("Play");
        Commands.Click("Btn" + level);
        Commands.Wait(4);
        return Object.FindObjectOfType<GameManger>();
    }

    // Tries every swap right and down until one spends a move or completes the level, then lets the
    // board settle.
    static bool SwapOnce(GameManger gm)
    {
        int moves = gm.UserMove;
        // i covers 8 columns by 8 rows by 2 directions: i % 2 picks right or down, i / 2 % 8 the
        // column and i / 16 the row. So i = 0 swaps (0, 0) right, i = 1 swaps it down and i = 17
        // swaps (0, 1) down.
        for (int i = 0; i < 128; i++)
        {
            Commands.Swipe(i / 2 % 8, i / 16, i % 2 == 0 ? "right" : "down");
            if (gm.UserMove != moves || gm.levelcomplete)
            {
                Commands.Wait(3);
                return true;
            }
        }
        return false;
    }

    static string Shown(string name)
    {
        // name goes into the pattern as regex text, and with Multiline the ^ and $ bind to one
        // line; when no line matches, the empty group value gives an empty string.
        return Regex.Match(Commands.Show(), "^" + name + ": (.*)$", RegexOptions.Multiline).Groups[1].Value;
    }

    static string Board()
    {
        // Board rows are the lines that begin with two spaces, joined with no separator; callers
        // that strip the spaces read index % 8 as the column and index / 8 as the row.
        return string.Concat(Commands.Show().Split('\n').Where(l => l.StartsWith("  ")));
    }

    int Count(string line)
    {
        // line is a regular expression, so a '.' in it matches any character, and matches are
        // counted over all output since the constructor.
        return Regex.Matches(printed.ToString(), line).Count;
    }

    [Fact]
    public void MenuPanelsSoundLinksAndAds()
    {
        Start();
        // Reaching the menu prints one banner and one interstitial; later tests count these same
        // lines to tell how many further ads a step shows.
        Assert.Equal(1, Count("Ad: banner"));
        Assert.Equal(1, Count("Ad: interstitial"));
        Commands.Click("playbtnclick");
        Assert.Contains("panels: MapPanel MenuPanel", Commands.Show());
        Commands.Click("levelbackbtnclick");
        Assert.Contains("panels: MainPanel MenuPanel", Commands.Show());
        Commands.Click("soundbtnclick");
        Assert.Contains("soundbtnclick: soundoff\nMusic volume: 0", Commands.Show());
        Commands.Click("soundbtnclick");
        Assert.Contains("soundbtnclick: soundon\nMusic volume: 1", Commands.Show());
        Commands.Click("morebtnclick");
        Commands.Click("sharebtn");
        // Both the more-games button and the share button open a URL with this prefix, hence two.
        Assert.Equal(2, Count("Open URL: https://play.google.com/store/apps/details"));
        Commands.Key(KeyCode.Escape);
        Assert.Contains("panels: ExitPanel", Commands.Show());
        Commands.Click("nobtnclick");
        Assert.Contains("panels: MainPanel", Commands.Show());
        Commands.Key(KeyCode.Escape);
        Commands.Click("yesbtnclick");
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void LevelMapUnlocksLightsStarsAndStartsALevel()
    {
        Start(("levelunlock", 3), ("unlockBtn", 3), ("Level1Star", 3), ("Level2Star", 1));
        Commands.Click("playbtnclick");
        // Each button's star marks follow its saved Level<n>Star value: 3 gives Map1***, 1 gives
        // Map2*, and Map3, with no saved stars, has none.
        Assert.Contains("buttons: levelbackbtnclick Map1*** Map2* Map3 Play", Commands.Show());
        Commands.Click("Map3");
        Assert.Equal("3", Shown("Level"));
    }

    [Fact]
    public void LevelListUnlocksScrollsKeepsItsPanelAndStartsALevel()
    {
        Start(("unlockBtn", 50), ("Level1Star", 2));
        Commands.Click("MoreGames");
        Commands.Click("Rate");
        Commands.Click("Share");
        Assert.Contains("MoreGames" + Environment.NewLine + "Rate" + Environment.NewLine + "Share", printed.ToString());
        Commands.Click("Play");
        string shown = Commands.Show();
        Assert.Contains("Back Btn1** Btn2 Btn3", shown);
        Assert.Contains("Btn50\n", shown);
        Assert.Contains("LevelList scroll: (0.00, 0.51)", shown);
        Commands.Click("Btn2");
        Assert.Equal("2", Shown("Level"));
        Commands.Key(KeyCode.Escape);
        Commands.Click("homebtnclick");
        Assert.Contains("LevelPanel\n", Commands.Show());
        Commands.Click("Back");
        Assert.Contains("MenuPanel\n", Commands.Show());
        Commands.Key(KeyCode.Escape);
        Assert.Contains("QuitPanel", Commands.Show());
        Commands.Key(KeyCode.Escape);
        Assert.DoesNotContain("QuitPanel", Commands.Show());
        Commands.Click("Play");
        Commands.Key(KeyCode.Escape);
        Commands.Click("Yes");
        Assert.True(EngineHost.HasQuit);
        Assert.False(PlayerPrefs.HasKey("MenuOn/Off"));
    }

    [Fact]
    public void MapMarkerEndsOnThePathsLastPoint()
    {
        Start();
        Commands.Wait(1);
        // After one unit of waiting the marker is at neither end of its path; after four in all it
        // sits on the last point, (8, 5).
        Assert.DoesNotContain("Marker at (0.00, 0.00)", Commands.Show());
        Assert.DoesNotContain("Marker at (8.00, 5.00)", Commands.Show());
        Commands.Wait(3);
        Assert.Contains("Marker at (8.00, 5.00)", Commands.Show());
    }

    [Fact]
    public void SmoothCurveKeepsThePathsEnds()
    {
        Vector3[] points = { new Vector3(0, 0, 0), new Vector3(2, 4, 0), new Vector3(8, 5, 0) };
        // Three points in give three out; the middle one, (3, 3.25), is the 1:2:1 weighted mean of
        // the inputs: (0 + 2*2 + 8) / 4 = 3 and (0 + 2*4 + 5) / 4 = 3.25.
        Vector3[] curve = Curver.MakeSmoothCurve(points, 0.5f);
        Assert.Equal(3, curve.Length);
        Assert.Equal(points[0], curve[0]);
        Assert.Equal(new Vector3(3, 3.25f, 0), curve[1]);
        Assert.Equal(points[2], curve[2]);
    }

    [Fact]
    public void LevelStartShowsItsTargetsAndRReloads()
    {
        GameManger gm = StartLevel(5);
        string shown = Commands.Show();
        Assert.Contains("Level: 5\nMoves: 21\n", shown);
        Assert.Contains("AppleTarget: /10\nOranges: 0\nOrangeTarget: /10\nPears: 0\nPearTarget: /10", shown);
        Assert.Matches("Background: (forest|beach|sky)", shown);
        Assert.Equal(2, Count("Ad: banner"));
        SwapOnce(gm);
        // R after a spent move must reset Moves to 21 and show a third banner, one more than the
        // menu and the first load of the level.
        Commands.Key(KeyCode.R);
        Assert.Equal("21", Shown("Moves"));
        Assert.Equal(3, Count("Ad: banner"));
    }

    [Fact]
    public void ASwapThatLinesUpThreeScoresSpendsAMoveAndRefills()
    {
        GameManger gm = StartLevel(1);
        Assert.DoesNotContain(".", Board());
        int score = gm.UserScore;
        Assert.True(SwapOnce(gm));
        // Level 1 starts with 20 moves, so one spent swap leaves 19; a run of three scores at
        // least 300, and the score stays a multiple of 100.
        Assert.Equal("19", Shown("Moves"));
        Assert.True(gm.UserScore >= score + 300 && gm.UserScore % 100 == 0);
        Assert.DoesNotContain(".", Board());

        // Holding the mouse over cell (0, 0) for one frame must leave InputHandler with a pressed
        // piece whose child named piece shows a sprite with a name ending in 2.
        EngineHost.SetMouse(gm.gr.GetWorldPosition(0, 0), true);
        EngineHost.Frame(Commands.FrameLength);
        GamePiece pressed = Object.FindObjectOfType<InputHandler>().pressedpiece;
        Assert.EndsWith("2", pressed.transform.FindChild("piece").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void SwapsOffTheBoardOrWithoutARunChangeNothing()
    {
        GameManger gm = StartLevel(1);
        string board = Board();
        // Left and up from (0, 0) and right and down from (7, 7) leave the 8 by 8 board. With seed
        // 7, the right swap at (0, 0) is expected to line up nothing, so the board and the moves
        // stay as they were.
        Commands.Swipe(0, 0, "left");
        Commands.Swipe(0, 0, "up");
        Commands.Swipe(7, 7, "right");
        Commands.Swipe(7, 7, "down");
        Commands.Swipe(0, 0, "right");
        Assert.Equal(board, Board());
        Assert.Equal("20", Shown("Moves"));
    }

    [Fact]
    public void ReachingTheTargetsCompletesTheLevelAndNextSavesTheUnlock()
    {
        GameManger gm = StartLevel(1);
        // Twenty tries match level 1's 20 moves; the loop stops as soon as levelcomplete is set.
        for (int i = 0; i < 20 && !gm.levelcomplete; i++)
        {
            SwapOnce(gm);
        }
        Commands.Wait(1);
        string shown = Commands.Show();
        Assert.Contains("panels: CompletePanel", shown);
        Assert.Equal(gm.UserScore.ToString(), Shown("CompleteScore"));
        // The filled stars on the complete panel must equal the stars saved for level 1, and the
        // second interstitial comes with completion.
        Assert.Equal(PlayerPrefs.GetInt("Level1Star"), Regex.Matches(shown, "Star.: fillstar").Count);
        Assert.Equal(2, Count("Ad: interstitial"));
        Commands.Click("nextbtnclick");
        Assert.Equal("2", Shown("Level"));
        // After Next from level 1, both unlock keys hold 2.
        Assert.Equal(2, PlayerPrefs.GetInt("levelunlock"));
        Assert.Equal(2, PlayerPrefs.GetInt("unlockBtn"));
    }

    /// <summary>
    /// Fifteen moves left earn 3 stars, 6 earn 2 and 5 earn 1; with 3 already saved, a 1-star
    /// finish with 5 moves left still keeps 3.
    /// </summary>
    [Theory]
    [InlineData(15, 0, 3)]
    [InlineData(6, 0, 2)]
    [InlineData(5, 0, 1)]
    [InlineData(5, 3, 3)]
    public void StarsFollowTheMovesLeftAndTheBestIsKept(int movesLeft, int saved, int kept)
    {
        // When saved is 0 the key is not written at all, so the first three rows start with no
        // Level1Star.
        GameManger gm = saved == 0 ? StartLevel(1) : StartLevel(1, ("Level1Star", saved));
        // Setting the moves and the flag directly ends the level without playing it, and the wait
        // lets the game react to the flag.
        gm.UserMove = movesLeft;
        gm.levelcomplete = true;
        Commands.Wait(1);
        Assert.Equal(kept, PlayerPrefs.GetInt("Level1Star"));
        Assert.Equal(gm.star, Regex.Matches(Commands.Show(), "Star.: fillstar").Count);
    }

    [Fact]
    public void NextAfterLevelHundredWrapsToLevelOneAndKeepsTheUnlock()
    {
        // On level 100 with 100 unlocked, Next goes to level 1, and neither unlock key falls back.
        GameManger gm = StartLevel(100, ("levelunlock", 100));
        gm.levelcomplete = true;
        Commands.Wait(1);
        Commands.Click("nextbtnclick");
        Assert.Equal("1", Shown("Level"));
        Assert.Equal(100, PlayerPrefs.GetInt("levelunlock"));
        Assert.Equal(100, PlayerPrefs.GetInt("unlockBtn"));
    }

    [Theory]
    [InlineData(false, "FailPanel")]
    [InlineData(true, "CompletePanel")]
    public void TheLastMoveFailsWithOneInterstitialUnlessItReachesTheTargets(bool reached, string panel)
    {
        GameManger gm = StartLevel(1);
        // One move left makes the next swap the last one; zeroing the three targets makes that
        // swap reach them. This decides between the fail panel and the complete panel, and either
        // way the grid ends disabled.
        gm.UserMove = 1;
        if (reached)
        {
            gm.totalapples = gm.totalorange = gm.totalpear = 0;
        }
        Assert.True(SwapOnce(gm));
        Assert.Contains("panels: " + panel, Commands.Show());
        Assert.Equal(2, Count("Ad: interstitial"));
        Assert.False(gm.gr.enabled);
    }

    [Fact]
    public void EscapePausesBothScriptsAndEachWayOutStartsTime()
    {
        StartLevel(1);
        Commands.Key(KeyCode.Escape);
        // Escape shows (paused) beside the scene along with the PausePanel. resumebtnclick and
        // Resume both clear the pause, but Resume leaves the panels line empty while
        // resumebtnclick brings back PlayPanel.
        Assert.Contains("scene 1 (paused)\npanels: PausePanel\n", Commands.Show());
        Commands.Click("resumebtnclick");
        Assert.Contains("scene 1\npanels: PlayPanel\n", Commands.Show());
        Commands.Click("pausebtnclick");
        Assert.Contains("panels: PausePanel\n", Commands.Show());
        Assert.Equal(2, Count("Ad: interstitial"));
        Commands.Click("Resume");
        Assert.Contains("scene 1\npanels: \n", Commands.Show());
        Commands.Key(KeyCode.Escape);
        Commands.Click("restartbtnclick");
        Assert.Contains("scene 1\npanels: PlayPanel\n", Commands.Show());
        Commands.Key(KeyCode.Escape);
        Commands.Click("Menu");
        Assert.Contains("scene 0\n", Commands.Show());
    }

    [Fact]
    public void PowerUpsSpendTheirStock()
    {
        GameManger gm = StartLevel(1);
        Commands.Click("AddMoves");
        // After AddMoves the HUD reads 5, and both the shown stock and the TotalMoves key read 2.
        Assert.Equal("5", Shown("HudMoves"));
        Assert.Equal("2", Shown("MoveStock"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalMoves"));

        // r marks a red piece in the board text; its index in the spaceless board gives column red
        // % 8 and row red / 8, and a null direction taps that cell.
        int red = Board().Replace(" ", "").IndexOf('r');
        int apples = gm.currentapple;
        Commands.Click("MatchColorDestroy");
        Commands.Click("Hammer");
        Commands.Swipe(red % 8, red / 8, null);
        // With MatchColorDestroy clicked and then Hammer, the tap clears one apple and spends only
        // hammer stock, leaving the colour stock at 3.
        Assert.Equal((apples + 1).ToString(), Shown("Apples"));
        Assert.Equal("2", Shown("HammerStock"));
        Assert.Equal("3", Shown("ColourStock"));

        Commands.Wait(3);
        string board = Board().Replace(" ", "");
        int oranges = gm.currentorange;
        Commands.Click("MatchColorDestroy");
        Commands.Swipe(board.IndexOf('o') % 8, board.IndexOf('o') / 8, null);
        // The colour power clears every orange on the board, so the count rises by the number of o
        // cells read before the tap.
        Assert.Equal(oranges + board.Count(c => c == 'o'), gm.currentorange);
        Assert.Equal("2", Shown("ColourStock"));

        gm.levelcomplete = true;
        Commands.Wait(1);
        Commands.Click("Next");
        Assert.Equal("2", Shown("Level"));
    }

    [Fact]
    public void AnEmptyStockArmsAndAddsNothing()
    {
        // Zero stock is set both in prefs and on UIscript, so each power button must leave the HUD
        // at 0 and arm neither DestroyPiece nor DestroyMatch.
        StartLevel(1, ("TotalMoves", 0));
        UIscript ui = Object.FindObjectOfType<UIscript>();
        ui.TOTALHAMMER = 0;
        ui.TOTALCOLOR = 0;
        Commands.Click("AddMoves");
        Commands.Click("Hammer");
        Commands.Click("MatchColorDestroy");
        Assert.Equal("0", Shown("HudMoves"));
        Assert.False(ui.DestroyPiece || ui.DestroyMatch);
    }

    [Fact]
    public void ClearPieceSkipsAPieceAlreadyBeingCleared()
    {
        GameManger gm = StartLevel(1);
        // A piece at (0, 0) that is not yet being cleared is put into clearing by hand; ClearPiece
        // on the same cell must then return false and leave the fruit counts unchanged.
        GamePiece piece = Object.FindObjectsOfType<GamePiece>().First(p => p.X == 0 && p.Y == 0 && p.IsClearable() && !p.ClearableComponent.IsBeingCleared);
        int counted = gm.currentapple + gm.currentorange + gm.currentpear;
        piece.ClearableComponent.Clear();
        Assert.False(gm.gr.ClearPiece(0, 0));
        Assert.Equal(counted, gm.currentapple + gm.currentorange + gm.currentpear);
    }

    [Fact]
    public void ClearedPiecesSendBirdsToTheCounter()
    {
        GameManger gm = StartLevel(1);
        // Waiting 6 lets birds from earlier clears go, so none are on screen before the swap. The
        // swap clears at least three pieces and adds at least three to the counter, and three more
        // units of waiting see every bird gone.
        Commands.Wait(6);
        Assert.DoesNotContain("bird at", Commands.Show());
        int birds = int.Parse(Shown("Birds"));
        SwapOnce(gm);
        Assert.True(int.Parse(Shown("Birds")) >= birds + 3);
        Assert.Contains("bird at", Commands.Show());
        Commands.Wait(3);
        Assert.DoesNotContain("bird at", Commands.Show());
    }
}
