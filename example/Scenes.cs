/*
 * Builds the game's objects in code. Start clears the engine, makes the piece and bird templates
 * once, registers Menu and Level as the builders of scenes 0 and 1, then loads scene 0. Each
 * builder creates GameObjects, adds components, links them by setting their public fields and
 * hooks each button to one handler, so the text commands find buttons by the names given here. The
 * templates stay in static fields between scene builds and are handed to Grid and to the bird
 * creator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes in code, as the scenes hold them, and starts the game on scene 0.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These templates are filled once per Start by MakePrefabs and read by Level each time scene 1
    /// is built.
    /// </summary>
    static GameObject emptyPiece, normalPiece, bird;

    public static void Start()
    {
        // Reset also empties the table of scene builders, so it must run before AddScene.
        EngineHost.Reset();
        MakePrefabs();
        EngineHost.AddScene(0, Menu);
        EngineHost.AddScene(1, Level);
        // LoadScene only marks scene 0 as pending. The first frame builds and wakes it at its end,
        // and the second frame runs each behaviour's Start and first Update.
        SceneManager.LoadScene(0);
        EngineHost.Frame(Commands.FrameLength);
        EngineHost.Frame(Commands.FrameLength);
    }

    static void MakePrefabs()
    {
        emptyPiece = new GameObject("Empty");
        emptyPiece.AddComponent<GamePiece>();

        normalPiece = new GameObject("Piece");
        normalPiece.AddComponent<GamePiece>();
        normalPiece.AddComponent<MoveablePiece>();
        // FruitPiece and ClearablePiece get tables below with one entry for each fruit type from 0
        // to 5.
        FruitPiece fruit = normalPiece.AddComponent<FruitPiece>();
        ClearablePiece clearable = normalPiece.AddComponent<ClearablePiece>();
        normalPiece.AddComponent<RewardComponent>();
        normalPiece.AddComponent<Animator>();
        normalPiece.AddComponent<BoxCollider2D>();
        Make("piece", normalPiece.transform).AddComponent<SpriteRenderer>();
        // The Score text child starts inactive.
        Make("Score", normalPiece.transform, false).AddComponent<TextMesh>();
        fruit.fruitSprites = new FruitPiece.FruitSprite[6];
        clearable.fruitdestroyed = new ClearablePiece.FruitDestroyed[6];
        for (int i = 0; i < 6; i++)
        {
            FruitPiece.FruitType type = (FruitPiece.FruitType)i;
            string name = type.ToString().ToLower();
            // Each fruit gets three sprites named from its lowercase type name: the bare name,
            // then the name with 1 and with 2 appended.
            fruit.fruitSprites[i] = new FruitPiece.FruitSprite { type = type, sprite = new[] { new Sprite(name), new Sprite(name + "1"), new Sprite(name + "2") } };
            clearable.fruitdestroyed[i] = new ClearablePiece.FruitDestroyed { type = type, prefab = new GameObject(name + "effect") };
        }
        clearable.clearanimation = new AnimationClip { name = "clear", length = 0.3f };

        bird = new GameObject("Bird");
        bird.AddComponent<SpriteRenderer>();
        bird.AddComponent<NewBirdController>();
    }

    /// <summary>
    /// A null parent leaves the object at the root. The active flag is set after parenting, so an
    /// inactive child is made inactive under its parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The position is local, so x and y are relative to the parent rectangle.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, float x, float y, float width, float height)
    {
        RectTransform rect = new GameObject(name).AddComponent<RectTransform>();
        rect.parent = parent;
        rect.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    static Button Button(string name, GameObject parent, System.Action click)
    {
        // The click action becomes the only listener. The button is returned so the caller can
        // change its flags or keep a reference.
        Button button = Make(name, parent.transform).AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent.transform).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Menu()
    {
        AudioSource music = Make("Music", null).AddComponent<AudioSource>();
        GameObject mainPanel = Make("MainPanel", null);
        GameObject mapPanel = Make("MapPanel", null, false);
        GameObject exitPanel = Make("ExitPanel", null, false);
        mainmenu menu = Make("Menu", null).AddComponent<mainmenu>();
        menu.mainpanel = mainPanel;
        menu.levelpanel = mapPanel;
        menu.exitpanel = exitPanel;
        menu.SoundObject = music.gameObject;
        menu.soundon = new Sprite("soundon");
        menu.soundof = new Sprite("soundoff");
        // Each button is named after its handler, so "click playbtnclick" reaches
        // menu.playbtnclick.
        Button("playbtnclick", mainPanel, menu.playbtnclick);
        Button("morebtnclick", mainPanel, menu.morebtnclick);
        Button("sharebtn", mainPanel, menu.sharebtn);
        menu.soundbtn = Button("soundbtnclick", mainPanel, menu.soundbtnclick).gameObject;
        // The sound button starts with the sprite held in menu.soundon.
        menu.soundbtn.AddComponent<Image>().sprite = menu.soundon;
        Button("levelbackbtnclick", mapPanel, menu.levelbackbtnclick);
        Button("yesbtnclick", exitPanel, menu.yesbtnclick);
        Button("nobtnclick", exitPanel, menu.nobtnclick);

        Levelmanager map = mapPanel.AddComponent<Levelmanager>();
        map.bttns = new Button[100];
        for (int i = 0; i < 100; i++)
        {
            // The lambda captures this local, not i. With i, every button would see i after the
            // loop, 100, and open level 101.
            int level = i + 1;
            Button button = Button("Map" + level, mapPanel, () => map.levelbtnclick(level));
            // Map buttons start disabled and not interactable, so click and show skip them until
            // something turns them on again.
            button.enabled = button.interactable = false;
            Make("Label", button.transform);
            Make("Lock", button.transform);
            // Each map button keeps its three inactive stars in a Stars group, so it shows no *
            // until a star is activated.
            Transform stars = Make("Stars", button.transform).transform;
            for (int s = 0; s < 3; s++)
            {
                Make("Star", stars, false);
            }
            map.bttns[i] = button;
        }

        // A second menu, with its own three panels and its own handler script, is built beside the
        // first in the same scene.
        GameObject menuPanel = Make("MenuPanel", null);
        GameObject levelPanel = Make("LevelPanel", null, false);
        GameObject quitPanel = Make("QuitPanel", null, false);
        MainMenu list = Make("LevelMenu", null).AddComponent<MainMenu>();
        list.MenuPanel = menuPanel;
        list.LevelPanel = levelPanel;
        list.QuitPanel = quitPanel;
        Button("Play", menuPanel, list.Play);
        Button("MoreGames", menuPanel, list.MoreGames);
        Button("Rate", menuPanel, list.Rate);
        Button("Share", menuPanel, list.Share);
        Button("Back", levelPanel, list.Back);
        Button("Yes", quitPanel, list.Yes);
        Button("No", quitPanel, list.No);

        // The viewport is 400 high and centred, and the content's pivot is its top edge. Placing
        // the content at y 200 therefore lines its top up with the viewport's top.
        RectTransform scroller = Rect("LevelList", levelPanel.transform, 0, 0, 400, 400);
        RectTransform viewport = Rect("Viewport", scroller, 0, 0, 400, 400);
        RectTransform content = Rect("Content", viewport, 0, 200, 400, 10000);
        content.pivot = new Vector2(0.5f, 1);
        ScrollRect scrollRect = scroller.gameObject.AddComponent<ScrollRect>();
        scrollRect.content = content;
        // As Unity's ScrollRect reads it, a y of 1 is the top of the content.
        scrollRect.normalizedPosition = new Vector2(0, 1);
        list.scroll = scroller.gameObject.AddComponent<ScrollRectEnsureVisible>();
        list.scroll._MaskTransform = viewport;
        list.scroll._Snap = true;
        list.unlockBtn = new List<Button>();
        for (int i = 0; i < 100; i++)
        {
            int level = i + 1;
            // Buttons sit 100 apart, starting 50 below the content's top: level 1 at -50 and level
            // 100 at -9950, inside the 10000-high content, each 80 high with 20 between.
            Button button = Rect("Btn" + level, content, 0, -50 - 100 * i, 300, 80).gameObject.AddComponent<Button>();
            button.onClick.AddListener(() => list.Btn(level));
            // List buttons stay enabled but not interactable, which still hides them from click
            // and show.
            button.interactable = false;
            Make("Label", button.transform);
            Make("Lock", button.transform);
            for (int s = 0; s < 3; s++)
            {
                // Here the stars hang directly under the button, with no group in between.
                Make("Star", button.transform, false);
            }
            list.unlockBtn.Add(button);
        }

        NewCurver path = Make("Path", null).AddComponent<NewCurver>();
        path.points = new[] { new Vector3(0, 0, 0), new Vector3(2, 4, 0), new Vector3(6, 1, 0), new Vector3(8, 5, 0) };
        path.smoothness = 3;
        Make("MoveObject", null).AddComponent<MoveObject>();
        PlayerMove marker = Make("Marker", null).AddComponent<PlayerMove>();
        // The marker gets the path object, whose patharray NewCurver fills in Awake.
        marker.newcurver = path;
        marker.speed = 5;
    }

    static void Level()
    {
        // The MainCamera tag is what Camera.main looks up, so this camera is the one it returns.
        Make("Main Camera", null).AddComponent<Camera>().gameObject.tag = "MainCamera";
        LEVELS levels = Make("Levels", null).AddComponent<LEVELS>();
        levels.Levels = new List<LEVELS.Level>();
        for (int n = 1; n <= 100; n++)
        {
            // Targets rise by integer division. Level 1 needs 20 moves and 10 of each fruit, level
            // 25 needs 25 moves and 12 each, and level 100 needs 40 moves and 20 each. List index
            // 0 holds level 1.
            levels.Levels.Add(new LEVELS.Level { TotalMove = 20 + n / 5, TotalApple = 10 + n / 10, totalornage = 10 + n / 10, totalpear = 10 + n / 10 });
        }
        Image background = Make("Background", null).AddComponent<Image>();
        RandomBackground randomBackground = background.gameObject.AddComponent<RandomBackground>();
        randomBackground.BgImage = background;
        randomBackground.bgimages = new[] { new Sprite("forest"), new Sprite("beach"), new Sprite("sky") };

        GameObject playPanel = Make("PlayPanel", null);
        // Only PlayPanel starts active; the other three panels wait to be shown.
        GameObject pausePanel = Make("PausePanel", null, false);
        GameObject completePanel = Make("CompletePanel", null, false);
        GameObject failPanel = Make("FailPanel", null, false);

        UIscript ui = Make("HUD", null).AddComponent<UIscript>();
        ui.levelText = Label("HudLevel", playPanel);
        ui.moveText = Label("HudMoves", playPanel, "0");
        ui.hammertext = Label("HammerStock", playPanel);
        ui.matchColorText = Label("ColourStock", playPanel);
        ui.AddMoveText = Label("MoveStock", playPanel);
        ui.fillBar = Make("FillBar", playPanel.transform).AddComponent<Image>();
        ui.CompletePanel = completePanel;
        ui.OverPanel = failPanel;
        ui.PausePanel = pausePanel;
        ui.lvl = levels;
        // The HUD starts with three of each stock.
        ui.TotalHammer = ui.TotalColor = ui.TotalMoves = 3;

        GameManger gm = Make("GameManager", null).AddComponent<GameManger>();
        gm.playpanel = playPanel;
        gm.pausepanel = pausePanel;
        gm.completepanel = completePanel;
        gm.failpanel = failPanel;
        gm.lvl = levels;
        gm.levelnumbertext = Label("Level", playPanel);
        gm.movetext = Label("Moves", playPanel);
        gm.scoretext = Label("Score", playPanel, "0");
        gm.berrytext = Label("Berries", playPanel);
        gm.getappletext = Label("Apples", playPanel);
        gm.TotlApple = Label("AppleTarget", playPanel);
        gm.getorangetext = Label("Oranges", playPanel);
        gm.TotaleOrange = Label("OrangeTarget", playPanel);
        gm.getpeartext = Label("Pears", playPanel);
        gm.TotalPear = Label("PearTarget", playPanel);
        gm.levelComplteScoreText = Label("CompleteScore", completePanel);
        gm.starpanel = Make("StarPanel", completePanel.transform);
        for (int s = 1; s <= 3; s++)
        {
            // The three result stars start with the empty sprite, and gm keeps fillstar for the
            // stars a level earns.
            Make("Star" + s, gm.starpanel.transform).AddComponent<Image>().sprite = new Sprite("emptystar");
        }
        gm.fillstar = new Sprite("fillstar");

        // Lowercase names ending in btnclick go to GameManger and capitalised names go to
        // UIscript. The pause and complete panels carry one button of each kind.
        Button("pausebtnclick", playPanel, gm.pausebtnclick);
        Button("AddMoves", playPanel, ui.AddMoves);
        Button("Hammer", playPanel, ui.Hammer);
        Button("MatchColorDestroy", playPanel, ui.MatchColorDestroy);
        Button("resumebtnclick", pausePanel, gm.resumebtnclick);
        Button("Resume", pausePanel, ui.Resume);
        Button("restartbtnclick", pausePanel, gm.restartbtnclick);
        Button("homebtnclick", pausePanel, gm.homebtnclick);
        Button("Menu", pausePanel, ui.Menu);
        Button("nextbtnclick", completePanel, gm.nextbtnclick);
        Button("Next", completePanel, ui.Next);
        // The fail panel's restart is handled by RandomBackground, not by either panel script.
        Button("restart", failPanel, randomBackground.restart);

        Grid grid = Make("Grid", null).AddComponent<Grid>();
        // The board is 8 by 8, and pieces move one cell every 0.1 seconds while it fills.
        grid.xDim = grid.yDim = 8;
        grid.fillTime = 0.1f;
        grid.gm = gm;
        // One template per piece type; Grid.Awake keeps the first entry for each type.
        grid.piecePrefabs = new[] { new Grid.PiecePrefab { type = Grid.PieceType.EMPTY, prefab = emptyPiece }, new Grid.PiecePrefab { type = Grid.PieceType.NORMAL, prefab = normalPiece } };
        // The same Grid object is shared by the game manager and the HUD.
        gm.gr = ui.grid = grid;
        Make("Input", null).AddComponent<InputHandler>().ui = ui;

        DataManager data = Make("Data", null).AddComponent<DataManager>();
        data.birdscounter = Label("Birds", playPanel);
        GameObject counter = Make("CounterPosition", null);
        counter.tag = "CounterPosition";
        // The counter marker is tagged and placed at (6, 4, 0) when the level is built.
        counter.transform.position = new Vector3(6, 4, 0);
        // The bird creator gets the bird template made in MakePrefabs.
        Make("BirdCreator", null).AddComponent<NewBirdCreator>().Bird_To_Create = bird;
    }
}
