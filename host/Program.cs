// The host's part: loads the Menu scene, runs the engine's frame loop, takes typed commands as the
// player's taps, clicks and keys and the phone's events, and after each one runs a second of game
// time and prints what the screen shows (the renderer's stand-in).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game one command at a time. Each accepted command is followed by one second of frames
/// and a printout, while a refused one prints only the reason and leaves the game untouched.
/// </summary>
public static class Host
{
    /// <summary>
    /// Shown only in the refusal for an unknown verb or a known verb with the wrong arguments, so
    /// it must be kept in step with the cases in Command.
    /// </summary>
    const string commands = "tap X Y, click NAME, slide N, pick R G B, esc, wait S, screen W H, pause, resume, quit";
    // Box-drawing characters indexed by the connectors: 1 up, 2 right, 4 down, 8 left.
    const string tileFaces = "·╵╶└╷│┌├╴┘─┴┐┤┬┼";

    public static void Main()
    {
        // Needed for the box-drawing tile faces and the degree sign that Print writes.
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        // The menu is built and has run for a second of frames before the first command is read.
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Execute(line);
        // The end of input is the phone closing the app.
        if (!Engine.quit) Application.Quit();
    }

    /// <summary>
    /// Register has to come first. LoadScene only records the name, and the frame loop looks the
    /// builder up in Engine.scenes at the end of the first frame, so an unregistered name would
    /// throw there. With a 0.02 s frame, Run(1) is 50 frames, and the new scene's scripts get Start
    /// in the second of them.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Run(1);
        Print();
    }

    public static void Execute(string line)
    {
        // Runs of spaces count as one separator, so "tap  1 2" works. A blank line runs no time
        // and prints nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string refusal = Command(words[0], words.Skip(1).ToArray());
        if (refusal != null)
        {
            Console.WriteLine(refusal);
            return;
        }
        // This runs after wait as well, so "wait 2" advances three seconds in all.
        Engine.Run(1);
        // After quit the frame loop has stopped, so nothing is printed.
        if (!Engine.quit) Print();
    }

    // Carries out one command, or says why it can't and changes nothing.
    static string Command(string verb, string[] args)
    {
        // A word that is not a number becomes NaN, which Numbers rejects: "tap 2 x" gives [2,
        // NaN], fails its guard and falls through to the default refusal.
        float[] numbers = args.Select(arg => float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        // Demands the exact count, so "tap 1 2 3" is refused too.
        bool Numbers(int count) => numbers.Length == count && !numbers.Any(float.IsNaN);
        switch (verb)
        {
            case "tap" when Numbers(2):
                // Fractions are truncated: "tap 1.7 2" taps column 1, row 2.
                return Tap((int)numbers[0], (int)numbers[1]);
            case "click" when args.Length == 1:
                // Find returns only the first active object with that name, so buttons under an
                // inactive parent, such as the hidden colour picker's, can't be clicked.
                GameObject target = GameObject.Find(args[0]);
                Button button = target == null ? null : target.GetComponent<Button>();
                if (button == null) return "There is no " + args[0] + " to click on this screen.";
                button.onClick();
                return null;
            case "slide" when Numbers(1):
                // Only the first slider found is set. The slider clamps the value to its range and
                // reports only a changed value.
                Slider slider = Object.FindObjectsOfType<Slider>().FirstOrDefault();
                if (slider == null) return "There is no slider on this screen.";
                slider.value = numbers[0];
                return null;
            case "pick" when Numbers(3):
                customColorScript picker = Object.FindObjectsOfType<customColorScript>().FirstOrDefault();
                if (picker == null) return "The colour picker is not open.";
                // Writes the picker's own colour at once, with alpha 1. The components are not
                // range-checked.
                picker.colorPicker.GetComponent<Image>().color = new Color(numbers[0], numbers[1], numbers[2]);
                return null;
            case "esc" when args.Length == 0:
                // The key counts as down only in the next frame, which is the first of the second
                // that Execute runs after this.
                Input.Press(KeyCode.Escape);
                return null;
            case "wait" when Numbers(1):
                // A wait of 0 or a negative wait runs no frames beyond the usual second that
                // follows every command.
                Engine.Run(numbers[0]);
                return null;
            // Both sides must be positive so that the ratio is finite and positive. For example,
            // "screen 1080 1920" gives 0.5625, the starting portrait shape.
            case "screen" when Numbers(2) && numbers.All(n => n > 0):
                // Stored as well as applied, because cameras built by later scene loads take their
                // aspect from it.
                Scenes.screenAspect = numbers[0] / numbers[1];
                foreach (Camera camera in Object.FindObjectsOfType<Camera>()) camera.aspect = Scenes.screenAspect;
                Engine.Broadcast("OnRectTransformDimensionsChange");
                return null;
            case "pause" when args.Length == 0:
            case "resume" when args.Length == 0:
                // Both verbs share this case: the message carries true for pause and false for
                // resume.
                Engine.Broadcast("OnApplicationPause", verb == "pause");
                // The phone keeps PlayerPrefs when the app goes to the background.
                if (verb == "pause") PlayerPrefs.Save();
                return null;
            case "quit" when args.Length == 0:
                // Broadcasts OnApplicationQuit, saves PlayerPrefs and sets Engine.quit, which ends
                // Main's loop.
                Application.Quit();
                return null;
            default:
                // Also reached when a known verb has the wrong number or kind of arguments,
                // because the guards above then fail.
                return "Not a command. The commands are: " + commands + ".";
        }
    }

    /// <summary>
    /// x counts columns and y counts rows from the first tile in the list. With 24 tiles on a board
    /// 4 wide, y runs from 0 to 5.
    /// </summary>
    static string Tap(int x, int y)
    {
        GameObject[] tiles = Tiles(out int width);
        if (width == 0) return "There is no board on this screen.";
        if (x < 0 || x >= width || y < 0 || y >= tiles.Length / width) return "There is no tile at " + x + " " + y + ".";
        tiles[y * width + x].SendMessage("OnMouseDown");
        return null;
    }

    // The tiles of the newest board, row by row; an old board may still be fading out.
    public static GameObject[] Tiles(out int width)
    {
        // The newest board is the last one, because objects join the engine's list in creation
        // order. A width of 0 stands for no board.
        GameObject board = GameObject.FindGameObjectsWithTag("GameBoard").LastOrDefault();
        width = board == null ? 0 : board.GetComponent<GameBoardScript>().gameWidth;
        // Only tiles parented to that board count, so a fading board's tiles are left out. Their
        // order is the order in which they joined the engine's object list.
        return width == 0 ? new GameObject[0] : GameObject.FindGameObjectsWithTag("GameTile").Where(tile => tile.transform.parent == board.transform).ToArray();
    }

    /// <summary>
    /// Lists what the screen holds, section by section. Panels and toggles are found even when
    /// inactive, so a hidden panel still shows its state.
    /// </summary>
    static void Print()
    {
        Console.WriteLine("== " + Engine.sceneName + " ==");
        foreach (Text text in Object.FindObjectsOfType<Text>()) Console.WriteLine(text.gameObject.name + ": " + text.text);
        foreach (optionsPanel panel in Object.FindObjectsOfType<optionsPanel>(true))
            Console.WriteLine(panel.gameObject.name + ": " + (!panel.gameObject.activeSelf ? "hidden" : panel.optionsPanelActive ? "open" : "closed"));
        foreach (toggleOption toggle in Object.FindObjectsOfType<toggleOption>(true))
            Console.WriteLine(toggle.optionName + ": " + (toggle.optionSelected ? "on" : "off"));
        foreach (customColorScript picker in Object.FindObjectsOfType<customColorScript>())
            Console.WriteLine("Colour picker: " + picker.colorPicker.GetComponent<Image>().color + ", foreground " + picker.fgPreview.GetComponent<Image>().color + ", background " + picker.bgPreview.GetComponent<Image>().color);
        foreach (GameController gc in Object.FindObjectsOfType<GameController>())
            Console.WriteLine("Solved panel: " + (gc.solvedGUI.activeSelf ? "shown" : "hidden"));
        GameObject background = GameObject.Find("Background");
        ParticleSystem particles = Object.FindObjectsOfType<ParticleSystem>(true).FirstOrDefault();
        // Both scene builders make particles along with the background, so particles is found
        // whenever a Background is.
        if (background != null) Console.WriteLine("Background: " + background.GetComponent<SpriteRenderer>().color + ", particles " + (particles.gameObject.activeSelf ? "on" : "off"));
        Camera view = Object.FindObjectsOfType<Camera>().FirstOrDefault();
        // Shows the size to two decimal places and the z turn rounded to whole degrees.
        if (view != null) Console.WriteLine("Camera: size " + view.orthographicSize.ToString("F2", CultureInfo.InvariantCulture) + " at " + view.transform.localPosition + ", turned " + Math.Round(view.transform.eulerAngles.z) + "°");
        GameObject[] tiles = Tiles(out int width);
        // Each tile's connectors add 1 << side for every open side. Up and right open give 1 + 2 =
        // 3, drawn as └, and all four open give 15, drawn as ┼.
        for (int row = 0; width > 0 && row < tiles.Length / width; row++)
            Console.WriteLine(string.Concat(tiles.Skip(row * width).Take(width).Select(tile =>
                tileFaces[tile.GetComponent<GameTileScript>().connectors.Select((open, side) => open ? 1 << side : 0).Sum()])));
    }
}
