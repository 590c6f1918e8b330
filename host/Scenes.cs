// The host's part: builds the Menu and Game scenes' objects and sets their inspector fields the way
// the editor wired them. The scene files were never committed; the sprites are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside the engine's scene load, after the old roots are destroyed. Once it
/// returns, every script not yet awoken gets Awake, so all fields set here are in place before any
/// Awake or Start reads them.
/// </summary>
public static class Scenes
{
    // A portrait phone until the `screen` command turns it.
    public static float screenAspect = 9f / 16f;
    /// <summary>
    /// One colour shared by both backgrounds, the start screen's bgPanelColor and the first board
    /// colour.
    /// </summary>
    static readonly Color sky = new Color(0.16f, 0.5f, 0.73f);

    /// <summary>
    /// Must run before the first LoadScene, since the engine looks builders up by these names.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["Game"] = BuildGame;
    }

    /// <summary>
    /// With ui set, the object gets a RectTransform instead of a plain Transform. A null parent
    /// makes a root object, which the next scene load destroys unless it is marked persistent;
    /// children go with their root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool ui = false)
    {
        GameObject made = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        made.transform.SetParent(parent);
        return made;
    }

    /// <summary>
    /// Always makes a UI object with a RectTransform, whatever T is.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent, true).AddComponent<T>();

    static Text MakeText(string name, Transform parent = null, string text = "")
    {
        Text made = Make<Text>(name, parent);
        made.text = text;
        return made;
    }

    /// <summary>
    /// The Action set here is what the host's click command invokes when it finds this name.
    /// </summary>
    static GameObject MakeButton(string name, Action onClick, Transform parent = null)
    {
        GameObject made = Make(name, parent, true);
        made.AddComponent<Button>().onClick = onClick;
        return made;
    }

    /// <summary>
    /// Reads screenAspect at build time, so a screen command given earlier carries into the new
    /// scene.
    /// </summary>
    static Camera MakeCamera()
    {
        Camera camera = Make("Main Camera").AddComponent<Camera>();
        camera.aspect = screenAspect;
        camera.transform.localPosition = new Vector3(0, 0, -10);
        return camera;
    }

    /// <summary>
    /// The particles live on their own root object, and the particleScaler on it is handed the
    /// camera.
    /// </summary>
    static ParticleSystem MakeParticles(Camera camera)
    {
        GameObject particles = Make("Particles");
        particles.AddComponent<particleScaler>().cameraMain = camera;
        return particles.AddComponent<ParticleSystem>();
    }

    static GameObject MakeBackground()
    {
        GameObject background = Make("Background");
        background.AddComponent<SpriteRenderer>().color = sky;
        return background;
    }

    static void BuildMenu()
    {
        Camera camera = MakeCamera();
        Make("PersistentGameObject").AddComponent<PersistentScript>();
        StartScreenScript screen = Make("StartScreen").AddComponent<StartScreenScript>();
        screen.bgPanel = MakeBackground();
        // The background doubles as a button, so "click Background" reaches anywhereClick.
        screen.bgPanel.AddComponent<Button>().onClick = screen.anywhereClick;
        screen.bgPanelColor = sky;
        screen.bgParticles = MakeParticles(camera);
        screen.gameTimeText = MakeText("GameTime");
        screen.gameRotationText = MakeText("Rotations");
        screen.appVersion = MakeText("Version");
        // These names are what the click command looks up with GameObject.Find.
        MakeButton("Play", screen.startGame);
        MakeButton("Logo", screen.logoClicks);
        MakeButton("Store", screen.visitGooglePlay);
        MakeButton("Share", screen.shareLink);

        optionsPanel options = MakePanel("OptionsPanel", "OptionsIcon", screen);
        foreach (string name in new[] { "FlipSound", "SolveSound", "ShowTimer", "CustomColors", "PowerSaver" })
        {
            toggleOption toggle = Make<toggleOption>(name, options.transform);
            toggle.optionName = name;
            // The first three options start on, and CustomColors and PowerSaver start off.
            toggle.optionSelected = name != "CustomColors" && name != "PowerSaver";
            toggle.buttonOnColor = new Color(0.3f, 0.8f, 0.4f);
            toggle.buttonOffColor = new Color(0.5f, 0.5f, 0.5f);
            toggle.optionButton = Make<Image>("Knob", toggle.transform).gameObject;
            toggle.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };
            toggle.gameObject.AddComponent<Button>().onClick = toggle.optionToggle;
            if (name == "PowerSaver") screen.pwrToggleScript = toggle;
        }
        optionsPanel sizes = MakePanel("SizePanel", "SizeIcon", screen);
        // minValue stays 0, so slide values are clamped to the range 0 through 4.
        Slider slider = Make<Slider>("GameSizeSlider", sizes.transform);
        slider.maxValue = 4;
        gameSizeSlider sizeSlider = slider.gameObject.AddComponent<gameSizeSlider>();
        sizeSlider.GameSizeText = MakeText("GameSizeText", sizes.transform, "4 x 6");
        // The slider starts at 0 and reports only changes. So "slide 0" right after loading calls
        // nothing, while "slide 9" is clamped to 4 and calls setGameSize once.
        slider.onValueChanged = value => sizeSlider.setGameSize();
        // Both panels go to the screen, and ops holds the options panel alone.
        screen.optionPanels = new[] { options.gameObject, sizes.gameObject };
        screen.ops = options;

        customColorScript colors = Make<customColorScript>("ColorPicker");
        // The picker's own object carries the Image whose colour pick writes and Print shows.
        colors.colorPicker = colors.gameObject;
        colors.colorPicker.AddComponent<Image>();
        colors.fgPreview = MakeButton("SetForeground", colors.setFgColor, colors.transform);
        colors.bgPreview = MakeButton("SetBackground", colors.setBgColor, colors.transform);
        colors.fgPreview.AddComponent<Image>();
        colors.bgPreview.AddComponent<Image>();
        // Hidden from the start, so Find and FindObjectsOfType skip it and its two buttons; pick
        // and click refuse until something activates it.
        colors.colorPicker.SetActive(false);
        screen.colorPicker = colors.colorPicker;
    }

    /// <summary>
    /// The In and Out markers are separate root objects, not children of the panel: In sits at y
    /// -200, and the panel starts on Out at y -900. The icon button is a child of the panel, so it
    /// hides with the panel.
    /// </summary>
    static optionsPanel MakePanel(string name, string iconName, StartScreenScript screen)
    {
        optionsPanel panel = Make<optionsPanel>(name);
        panel.sc = screen;
        panel.time = 0.5f;
        panel.activePosition = Make(name + "In").transform;
        panel.activePosition.localPosition = new Vector3(0, -200, 0);
        panel.inactivePosition = Make(name + "Out").transform;
        panel.inactivePosition.localPosition = panel.transform.localPosition = new Vector3(0, -900, 0);
        panel.settingsIcon = MakeButton(iconName, panel.settingsIconClicked, panel.transform);
        return panel;
    }

    static void BuildGame()
    {
        Camera camera = MakeCamera();
        GameObject background = MakeBackground();
        background.AddComponent<BgTileScript>();
        // The controller starts first: the timer and the particles read what its Start sets.
        GameController gc = Make("GameController").AddComponent<GameController>();
        gc.levelText = MakeText("LevelText");
        gc.timerText = MakeText("Timer");
        // The timer is given the controller it reads.
        gc.timerText.gameObject.AddComponent<TimeScript>().gc = gc;
        gc.solvedGUI = Make("SolvedPanel", null, true);
        // The Next button is a child of the solved panel, which starts hidden, so "click Next" is
        // refused until the panel is shown.
        MakeButton("Next", gc.LoadLevel, gc.solvedGUI.transform);
        gc.solvedGUI.SetActive(false);
        // The LevelScript gets the same solved panel as the controller.
        gc.levelText.gameObject.AddComponent<LevelScript>().solvedGUI = gc.solvedGUI;
        Make<ScreenRotateDetect>("Canvas").gc = gc;
        GameObject placeholder = Make("Placeholder");
        placeholder.AddComponent<SpriteRenderer>();
        placeholder.AddComponent<PlaceholderScript>();
        // One object serves as both the controller's backgroundTile and its bgPanel.
        gc.backgroundTile = gc.bgPanel = background;
        gc.bgParticles = MakeParticles(camera).gameObject;
        gc.cameraMain = camera;
        gc.audioSfx = Make("AudioSfx").AddComponent<AudioSource>();
        gc.flipSound = new AudioClip { name = "flip" };
        gc.solvedSound = new AudioClip { name = "solved" };
        // Four board colours, the first being the same sky colour as the background.
        gc.gameBoardColors = new[] { sky, new Color(0.55f, 0.27f, 0.68f), new Color(0.15f, 0.68f, 0.38f), new Color(0.83f, 0.33f, 0f) };

        GameObject tile = Make("GameTile");
        GameTileScript tileScript = tile.AddComponent<GameTileScript>();
        tileScript.tileSprites = new Sprite[6];
        // Six named blank sprites stand for the tile faces.
        for (int i = 0; i < 6; i++) tileScript.tileSprites[i] = new Sprite { name = "Tile" + i };
        Make("Sprite", tile.transform).AddComponent<SpriteRenderer>();
        for (int i = 0; i < 4; i++)
        {
            GameObject dot = Make("Indicator" + i, tile.transform);
            dot.AddComponent<SpriteRenderer>();
            // Four indicators, numbered 0 to 3 in their indicatorIndex.
            dot.AddComponent<Indicators>().indicatorIndex = i;
        }
        // Prefab takes the template and its children out of the engine's list, so they get no
        // Start or Update and no search finds them. Only copies made by Instantiate take part.
        gc.tilePrefab = Engine.Prefab(tile);
        GameObject board = Make("GameBoard");
        // The tag is carried to every copy, which is how Host.Tiles finds live boards. The
        // template itself is out of the list.
        board.tag = "GameBoard";
        // The board and the controller hold the same tile template.
        board.AddComponent<GameBoardScript>().tilePrefab = gc.tilePrefab;
        gc.gameBoardPrefab = Engine.Prefab(board);
    }
}
