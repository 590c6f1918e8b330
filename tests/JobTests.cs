/*
 * Plays the whole program end to end, as a player would: each test resets the engine and the
 * preferences in the constructor, then sends text commands such as click, tap, slide, wait and esc
 * to the host's command reader. It then checks the printed text, the scene objects and the saved
 * preferences. Play starts the host only on its first call in a test, so later calls go on with
 * the same run. The helpers find objects by name or tag, turn tiles into tap commands and work out
 * from each tile's turns the taps that solve a board. A test that needs a fresh start resets the
 * engine and clears the started flag, so the next Play starts the host again.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh and plays it through the host's command reader, as a player would.
public class JobTests
{
    /// <summary>
    /// Takes everything the program writes to the console; Play clears it before each batch, so
    /// each call returns only its own lines.
    /// </summary>
    readonly StringWriter screen = new StringWriter();
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with this false.
    /// </summary>
    bool started;

    public JobTests()
    {
        Engine.Reset();
        // This clears only the values in memory; the stub reads its file once per process, so a
        // file left by an earlier test is not read back.
        PlayerPrefs.DeleteAll();
        // Portrait screen, width over height; the camera test's expected sizes are worked from
        // this ratio.
        Scenes.screenAspect = 9f / 16f;
        Console.SetOut(screen);
    }

    // Starts the program if it isn't running, plays the lines, and returns what they printed.
    string Play(params string[] lines)
    {
        screen.GetStringBuilder().Clear();
        if (!started) Host.Start();
        started = true;
        foreach (string line in lines) Host.Execute(line);
        return screen.ToString();
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static GameController Game => Find<GameController>("GameController");
    /// <summary>
    /// When the tag search returns more than one board, the last one is used.
    /// </summary>
    static GameBoardScript Board => GameObject.FindGameObjectsWithTag("GameBoard").Last().GetComponent<GameBoardScript>();
    static GameTileScript[] Tiles => Host.Tiles(out _).Select(tile => tile.GetComponent<GameTileScript>()).ToArray();
    /// <summary>
    /// Every tile's connectors in tile order, '1' for open and '0' for closed, so two boards can be
    /// compared as one string.
    /// </summary>
    static string Layout => string.Concat(Tiles.SelectMany(tile => tile.connectors).Select(open => open ? '1' : '0'));
    /// <summary>
    /// Tiles are numbered row by row: with width 10, index 23 becomes "tap 3 2".
    /// </summary>
    static string TapOf(GameTileScript tile) => "tap " + tile.tileIndex % Game.gameWidth + " " + tile.tileIndex / Game.gameWidth;

    // The taps that bring every tile back to its solved turn; a straight tile needs only a half turn.
    static GameTileScript[] SolvingTurns() => Tiles.SelectMany(tile => Enumerable.Repeat(tile,
        tile.tileType == 2 || tile.tileType == 5 ? 0 : (8 - tile.shuffleRotation - tile.partialGameRotation) % (tile.tileType == 3 ? 2 : 4))).ToArray();
    /// <summary>
    /// Worked through SolvingTurns: shuffle 1 and partial turn 2 give (8-1-2)%4 = 1 tap, and a type
    /// 3 tile with the same turns gives 5%2 = 1. Adding to 8 keeps the sum from going negative.
    /// SolvingTaps repeats a tile's tap once for each turn it needs.
    /// </summary>
    static string[] SolvingTaps() => SolvingTurns().Select(TapOf).ToArray();

    string SolveSmallBoard()
    {
        // Size 0 is the smallest board, so its saves use keys ending in 0, such as Level0.
        Play("click SizeIcon", "slide 0", "click Play");
        return Play(SolvingTaps());
    }

    [Fact]
    public void MenuShowsPlayTimeTurnsAndVersion()
    {
        // 366100 hundredths of a second is 3661 seconds, shown as 1h 1m 1s.
        PlayerPrefs.SetFloat("TotalGameTime", 366100);
        PlayerPrefs.SetInt("tileRotationCounter", 42);
        string shown = Play();
        Assert.Contains("GameTime: 1h 1m 1s", shown);
        Assert.Contains("Rotations: 42", shown);
        Assert.Contains("Version: v 1.0", shown);
    }

    [Fact]
    public void SettingsIconSlidesItsPanelAndEscClosesIt()
    {
        string shown = Play("click OptionsIcon");
        // Opening the options panel hides the size panel.
        Assert.Contains("OptionsPanel: open\nSizePanel: hidden", shown);
        // The options panel slides to y -200 when open and to -900 when closed, checked to one
        // decimal place.
        Assert.Equal(-200, Find<optionsPanel>("OptionsPanel").transform.localPosition.y, 1);
        shown = Play("click OptionsIcon");
        Assert.Contains("OptionsPanel: closed\nSizePanel: closed", shown);
        Assert.Equal(-900, Find<optionsPanel>("OptionsPanel").transform.localPosition.y, 1);
        // Esc first closes the open panels and does not quit the program.
        shown = Play("click SizeIcon", "esc");
        Assert.Contains("OptionsPanel: closed\nSizePanel: closed", shown);
        Assert.False(Engine.quit);
    }

    [Fact]
    public void ToggleMovesKnobPlaysClickAndSavesTheOptionTheGameReads()
    {
        string shown = Play("click OptionsIcon", "click FlipSound");
        toggleOption toggle = Find<toggleOption>("FlipSound");
        Assert.Equal(-70, toggle.optionButton.transform.localPosition.x);
        Assert.Equal(toggle.buttonOffColor, toggle.optionButton.GetComponent<Image>().color);
        Assert.Contains("Sound: click", shown);
        // The default of 1 makes a stored 0 show that the option really was saved as off.
        Assert.Equal(0, PlayerPrefs.GetInt("optFlipSound", 1));
        Play("click Play");
        Assert.False(Game.optFlipSound);
    }

    [Fact]
    public void PowerSaverFadesTheMenuAndAppliesAtOnceAtTheNextStart()
    {
        Play("click OptionsIcon", "click PowerSaver");
        SpriteRenderer background = Find<SpriteRenderer>("Background");
        GameObject particles = Object.FindObjectsOfType<ParticleSystem>(true)[0].gameObject;
        // Just after the toggle the background is halfway through its fade; after one more second
        // it is black and the particles are off.
        Assert.InRange(background.color.b, 0.2f, 0.6f);
        Play("wait 1");
        Assert.Equal(Color.black, background.color);
        Assert.False(particles.activeSelf);
        Play("click OptionsIcon", "click Play", "esc");
        Assert.Equal(Color.black, Find<SpriteRenderer>("Background").color);
        Play("click OptionsIcon", "click PowerSaver");
        Assert.True(Object.FindObjectsOfType<ParticleSystem>(true)[0].gameObject.activeSelf);
        Play("wait 1");
        // Switching the option off fades the background back to its colour and turns the particles
        // on again.
        Assert.Equal(0.73f, Find<SpriteRenderer>("Background").color.b, 3);
    }

    [Fact]
    public void SliderPicksTheBoardSizeThatTheGamePlays()
    {
        string shown = Play("click SizeIcon", "slide 4");
        // Slider step 4 is 10 x 16, so the board has 160 tiles.
        Assert.Contains("GameSizeText: 10 x 16", shown);
        Assert.Equal(4, PlayerPrefs.GetInt("GameSize", 0));
        Play("click Play");
        Assert.Equal(10, Game.gameWidth);
        Assert.Equal(16, Game.gameHeight);
        Assert.Equal(160, Tiles.Length);
    }

    [Fact]
    public void FifteenthLogoClickOpensThePickerThatSavesColours()
    {
        // Fourteen clicks on the logo are not enough; the fifteenth opens the picker.
        Play(new[] { "click OptionsIcon" }.Concat(Enumerable.Repeat("click Logo", 14)).ToArray());
        Assert.Null(GameObject.Find("ColorPicker"));
        Play("click Logo");
        // Opening the picker hides both options panels.
        Assert.False(Object.FindObjectsOfType<optionsPanel>(true).Any(panel => panel.optionsPanelActive || panel.gameObject.activeSelf));
        Play("pick 1 0 0", "click SetForeground", "pick 0 0 1", "click SetBackground");
        Assert.Equal(new Color(1, 0, 0), Find<Image>("SetForeground").color);
        Assert.Equal(new Color(0, 0, 1), Find<Image>("SetBackground").color);
        // A default of -1 makes a missing key fail, since every stored channel lies from 0 to 1.
        Assert.Equal(new[] { 1f, 0, 0, 0, 0, 1 }, new[] { "FGr", "FGg", "FGb", "BGr", "BGg", "BGb" }.Select(key => PlayerPrefs.GetFloat("opt" + key, -1)));
        Play("esc");
        Assert.Null(GameObject.Find("ColorPicker"));
        // FindObjectsOfType without true counts only active objects, so both panels are shown
        // again and the program is still running.
        Assert.True(Object.FindObjectsOfType<optionsPanel>().Length == 2 && !Engine.quit);
    }

    [Fact]
    public void StoreOpensTheDeveloperPage()
    {
        Assert.Contains("Browser opens https://play.google.com/store/apps/developer?id=Sample+Studio", Play("click Store"));
    }

    [Fact]
    public void ShareStartsTheChooserWithSubjectAndLink()
    {
        string shown = Play("click Share");
        Assert.Contains("Android starts android.content.Intent createChooser(android.content.Intent setAction(ACTION_SEND) setType(text/plain) "
            + "putExtra(EXTRA_SUBJECT, Get this game ;)) putExtra(EXTRA_TEXT, https://play.google.com/store/apps/details?id=com.samplestudio.connected), Share Via)", shown);
    }

    [Fact]
    public void EscOnTheMenuWithNothingOpenQuitsAndSaves()
    {
        // Removes any earlier file, so the line checked below can only come from this run's quit.
        File.Delete("PlayerPrefs.txt");
        // This esc only closes the size panel; the next one, on an empty menu, quits.
        Play("click SizeIcon", "slide 3", "esc");
        Assert.False(Engine.quit);
        Play("esc");
        Assert.True(Engine.quit);
        // The stub's Save writes each value as type, key and value, split by tabs.
        Assert.Contains("Int32\tGameSize\t3", File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void PlayLoadsTheSavedLevelOfTheChosenSize()
    {
        // Without a chosen size the game uses size 1, so its level is stored under Level1.
        PlayerPrefs.SetInt("Level1", 7);
        string shown = Play("click Play");
        Assert.Equal("Game", Engine.sceneName);
        Assert.Contains("LevelText: 7", shown);
        Assert.Equal(7, Board.gameLevel);
    }

    [Fact]
    public void GameSceneStartedWithoutTheMenuGoesBackToIt()
    {
        // Loads the game scene straight away, without Host.Start, so there is no menu behind it.
        Scenes.Register();
        SceneManager.LoadScene("Game");
        Engine.Run(1);
        Assert.Equal("Menu", Engine.sceneName);
    }

    [Fact]
    public void BoardIsTheSameForALevelShuffledAndSolvedByUndoingTheShuffle()
    {
        Play("click Play");
        // Playing the same level again must give the same shuffled board.
        string layout = Layout;
        Assert.False(Board.IsGameSolved());
        Assert.Contains(Tiles, tile => tile.shuffleRotation > 0);
        Play("esc", "click Play");
        Assert.Equal(layout, Layout);
        // Turning each tile by the rest of a full turn undoes its shuffle: a shuffle of 3 needs 1
        // more quarter turn.
        foreach (GameTileScript tile in Tiles) tile.RotateGameTile(4 - tile.shuffleRotation, true);
        Assert.True(Board.IsGameSolved());
    }

    [Fact]
    public void TapTurnsATileClockwiseCountsAndPlaysTheFlipButEmptyTilesStay()
    {
        PlayerPrefs.SetInt("Level1", 3);
        Play("click Play");
        // Level 3 is used because this test needs a board with a type 5 tile, which is empty.
        GameTileScript tile = Tiles.First(t => t.tileType != 5), empty = Tiles.First(t => t.tileType == 5);
        bool[] before = tile.connectors.ToArray();
        string shown = Play(TapOf(tile));
        // A clockwise quarter turn moves each connector one place on, so the new first connector
        // is the old last.
        Assert.Equal(new[] { before[3], before[0], before[1], before[2] }, tile.connectors);
        // The sprite's angle, taken from 0 to 359, follows the tile's rotation angle.
        Assert.Equal((tile.tileRotAngle + 360) % 360, tile.GetComponentInChildren<SpriteRenderer>().transform.eulerAngles.z, 0);
        Assert.Equal(1, Game.tileRotationCounter);
        Assert.Contains("Sound: flip", shown);
        string layout = Layout;
        Play(TapOf(empty));
        Assert.Equal(layout, Layout);
        Assert.Equal(1, Game.tileRotationCounter);
    }

    [Fact]
    public void SolvingRaisesTheLevelClearsTheSaveAndShowsThePanel()
    {
        string shown = SolveSmallBoard();
        TimeScript timer = Find<TimeScript>("Timer");
        Assert.True(Game.gameSolved);
        Assert.Contains("Sound: solved", shown);
        // The first level is 1, so solving it stores 2.
        Assert.Equal(2, PlayerPrefs.GetInt("Level0", 0));
        Assert.Equal("", PlayerPrefs.GetString("LevelState0", ""));
        Assert.Equal(0, PlayerPrefs.GetFloat("LevelTimer0", -1));
        // The total play time starts at 0 in each test, so it equals this board's time.
        Assert.Equal(timer.timeMs, PlayerPrefs.GetFloat("TotalGameTime", 0));
        float solvedTime = timer.timeMs;
        string layout = Layout;
        // A tap on a solved board changes no tile, and the stopped timer stays where it was.
        shown = Play("wait 1", "tap 0 0");
        Assert.Contains("Solved panel: shown", shown);
        Assert.Equal(1, Board.tileColor.a);
        Assert.Equal(layout, Layout);
        Assert.Equal(solvedTime, timer.timeMs);
        // Leaving a solved board keeps the save cleared: the next level starts unturned, from 0.
        Play("esc", "click Play");
        Assert.All(Tiles, tile => Assert.Equal(0, tile.partialGameRotation));
        // The new level's timer starts from 0; the 110 allows for the frames run while the scene
        // starts.
        Assert.InRange(Find<TimeScript>("Timer").timeMs, 0, 110);
        // The last two taps come within one turn's animation: the level is completed once.
        GameTileScript[] turns = SolvingTurns();
        Play(turns.SkipLast(2).Select(TapOf).ToArray());
        // Sent directly, with no frame between them, so the second tap comes before the first
        // turn's animation ends.
        foreach (GameTileScript tile in turns.TakeLast(2)) tile.gameObject.SendMessage("OnMouseDown");
        Play("wait 1");
        // Level0 goes from 2 to 3 and not to 4, so the level is completed only once.
        Assert.Equal(3, PlayerPrefs.GetInt("Level0", 0));
    }

    [Fact]
    public void NextReplacesTheBoardWithTheNextLevelsAndItsColour()
    {
        SolveSmallBoard();
        // The waits let the old board leave before the checks.
        Play("wait 1", "click Next", "wait 1");
        Assert.Single(GameObject.FindGameObjectsWithTag("GameBoard"));
        Assert.Equal(2, Board.gameLevel);
        Assert.False(Game.solvedGUI.activeSelf);
        Play("wait 10");
        // The background takes the new level's colour once the change has finished.
        Assert.Equal(Game.gameBoardColors[2], Find<SpriteRenderer>("Background").color);
    }

    [Fact]
    public void TimerCountsHundredthsAndIsHiddenWhenShowTimerIsOff()
    {
        Play("click Play");
        TimeScript timer = Find<TimeScript>("Timer");
        float before = timer.timeMs;
        Play("wait 1");
        // Each "wait 1" adds 200 to timeMs.
        Assert.Equal(before + 200, timer.timeMs, 0);
        timer.timeMs = 6148;
        Engine.Frame();
        // The frame also adds its own step to the timer before the text is drawn, so 6148 is shown
        // as 01:01:50.
        Assert.Equal("01:01:50", Find<Text>("Timer").text);
        Play("esc", "click OptionsIcon", "click ShowTimer", "click Play");
        // With ShowTimer off the timer's text is empty.
        Assert.Equal("", Find<Text>("Timer").text);
    }

    [Fact]
    public void LeavingSavesTheBoardTimerAndTurnsForTheNextStart()
    {
        Play("click Play", "tap 1 1", "tap 2 3", "tap 2 3");
        string layout = Layout;
        float time = Find<TimeScript>("Timer").timeMs;
        // Leaving the board shows the menu with the updated count of turns.
        Assert.Contains("Rotations: " + Game.tileRotationCounter, Play("esc"));
        Play("click Play");
        Assert.Equal(layout, Layout);
        // The saved time comes back, plus up to 110 for the frames before the check.
        Assert.InRange(Find<TimeScript>("Timer").timeMs, time, time + 110);
        // Pause writes the board to the file, as the next assertion shows.
        Play("tap 0 0", "pause");
        layout = Layout;
        Assert.Contains(File.ReadAllLines("PlayerPrefs.txt"), line => line.StartsWith("String\tLevelState1\t"));
        Engine.Reset();
        // Acts as a fresh start of the program; the stub's values are kept in memory, so the board
        // comes back from them.
        started = false;
        Play("click Play");
        Assert.Equal(layout, Layout);
    }

    [Fact]
    public void CustomColoursAndPowerSaverColourTheGame()
    {
        PlayerPrefs.SetInt("optCustomColors", 1);
        foreach (var (key, value) in new[] { ("FGr", 1f), ("FGg", 0.5f), ("FGb", 0f), ("BGr", 0.2f), ("BGg", 0.1f), ("BGb", 0f) }) PlayerPrefs.SetFloat("opt" + key, value);
        Play("click Play", "wait 1");
        Color foreground = new Color(1, 0.5f, 0);
        Assert.Equal(new Color(0.2f, 0.1f, 0), Find<SpriteRenderer>("Background").color);
        Assert.Equal(foreground, Find<Text>("Timer").color);
        Assert.Equal(foreground, Tiles[0].GetComponentInChildren<SpriteRenderer>().color);
        // Only red, green and blue are compared; alpha is left out.
        Assert.Equal((1, 0.5f, 0), (Game.levelText.color.r, Game.levelText.color.g, Game.levelText.color.b));
        PlayerPrefs.SetInt("optPowerSaver", 1);
        Play("esc", "click Play", "wait 10");
        Assert.Equal(Color.black, Find<SpriteRenderer>("Background").color);
        // With power saver on there is no active particle system.
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
    }

    [Fact]
    public void CameraFitsPortraitAndLandscapeScreens()
    {
        Play("click Play");
        Camera camera = Find<Camera>("Main Camera");
        // On the 9:16 portrait screen the camera keeps size 6, sits at y -0.5 and is not rotated.
        Assert.Equal((6f, 0f, -0.5f, 0f), (camera.orthographicSize, camera.transform.localPosition.x, camera.transform.localPosition.y, camera.transform.eulerAngles.z));
        Vector3 shape = Object.FindObjectsOfType<ParticleSystem>()[0].shape.scale;
        // The particle area is 6 / (9/16), about 10.67, deep.
        Assert.Equal((6.5f, 6 / (9f / 16f)), (shape.x, shape.z));
        Play("screen 1920 1080");
        // Landscape gives 6 / (16/9) + 0.2, about 3.575, and the camera turns to 270 degrees.
        Assert.Equal(6 / (16f / 9f) + 0.2f, camera.orthographicSize, 4);
        Assert.Equal(270, camera.transform.eulerAngles.z, 2);
        Play("screen 1080 1920");
        Assert.Equal((6f, 0f), (camera.orthographicSize, camera.transform.eulerAngles.z));
    }

    [Fact]
    public void HelperDotsShowOpenConnectorsOnlyWhenTheSceneAsksAndThePlaceholderHides()
    {
        Play("click Play");
        // By default no helper dot is shown.
        Assert.All(Object.FindObjectsOfType<Indicators>(), dot => Assert.False(dot.GetComponent<SpriteRenderer>().enabled));
        Assert.False(Find<SpriteRenderer>("Placeholder").enabled);
        SceneManager.LoadScene("Game");
        Engine.Frame();
        // Set after the reloaded scene's first frame, before the following frames run.
        Game.showHelpers = true;
        Engine.Run(1);
        Assert.All(Object.FindObjectsOfType<Indicators>(), dot =>
            Assert.Equal(dot.GetComponentInParent<GameTileScript>().connectors[dot.indicatorIndex], dot.GetComponent<SpriteRenderer>().enabled));
    }

    [Fact]
    public void WrongLinesAndSavesOfAnotherSizeChangeNothing()
    {
        // This saved board does not match the size of the board being played, so every tile must
        // start unturned.
        PlayerPrefs.SetString("LevelState1", "1230");
        Play("click Play");
        Assert.All(Tiles, tile => Assert.Equal(0, tile.partialGameRotation));
        string layout = Layout;
        int frame = Engine.frameCount;
        string shown = Play("tap 5 0", "dance", "click Nowhere");
        // Each wrong line prints its own message.
        Assert.Equal("There is no tile at 5 0.\nNot a command. The commands are: tap X Y, click NAME, slide N, pick R G B, esc, wait S, screen W H, pause, resume, quit.\n"
            + "There is no Nowhere to click on this screen.\n", shown);
        // Wrong lines run no frame and turn no tile.
        Assert.Equal((layout, frame), (Layout, Engine.frameCount));
    }
}
