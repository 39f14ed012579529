// The engine's part, done by hand: builds the intro (build index 0) and the game (build index 1)
// from the game's own classes, setting their serialized fields by name as the engine's scene
// loading does. Sprites are blank placeholders, and the sound prefabs are silent objects.
using System.Linq;
using System.Reflection;
using Dravidor.DrariRia.Game;
using Dravidor.DrariRia.i18n;
using Dravidor.DrariRia.Management;
using Dravidor.DrariRia.State;
using Dravidor.DrariRia.State.GameState;
using FreakLib.Music;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the two scenes as Engine's registered builders; each builder makes fresh objects,
    /// because Engine.LoadScene marks every previous root for destruction before calling it.
    /// </summary>
    public static class Scenes
    {
        public const string LinkAddress = "https://example.org/";

        public static void Register()
        {
            // Program.Start loads index 0 directly; SceneManager.LoadScene only queues an index,
            // and Engine builds it at the end of that frame, so Register must have run before
            // either.
            Engine.Scenes[0] = BuildIntro;
            Engine.Scenes[1] = BuildGame;
        }

        public static void BuildIntro()
        {
            MainCamera();

            // The root stays inactive while its children and the Loader's fields are set up, and
            // is activated only at the end.
            GameObject loader = Root("Loader");
            // Range(1, 3) yields 1, 2, 3, so the objects are Logo1 to Logo3 in that order, and
            // logos[0] to logos[2] fill the three fields below.
            GameObject[] logos = Enumerable.Range(1, 3).Select(i => Shape(Child(loader, "Logo" + i))).ToArray();
            Add<Loader>(loader, "_dravidorLogo", logos[0], "_evrevexLogo", logos[1], "_kimsLogo", logos[2]);
            loader.SetActive(true);
        }

        /// <summary>
        /// Roots are built inactive and then activated, so that Awake and OnEnable run in hierarchy
        /// order: the camera first, then GameManager, then its children.
        /// </summary>
        public static void BuildGame()
        {
            MainCamera();

            GameObject root = Root("GameManager");
            // The mixer goes into GameManager's private field by reflection while the root is
            // still inactive.
            GameManager manager = Add<GameManager>(root, "_mainMixer", new AudioMixer());
            Child(root, "MusicPlayer").AddComponent<MusicPlayer>();
            Child(root, "SettingsManager").AddComponent<SettingsManager>();
            Child(root, "ScoreHandler").AddComponent<ScoreHandler>();

            // The ResourceLocator's fields are public, so they are set directly rather than
            // through Add.
            ResourceLocator resources = Child(root, "ResourceLocator").AddComponent<ResourceLocator>();
            resources.checkmarkCorrect = new Sprite("CheckmarkCorrect");
            resources.checkmarkWrong = new Sprite("CheckmarkWrong");
            resources.backgrounds = new[] { new Sprite("Background1", 19.2f, 10.8f), new Sprite("Background2", 16f, 12f) };
            // Inactive roots stand for the prefabs: kept out of the scene's active objects.
            resources.clickSfxPrefab = Root("ClickSfx");
            resources.correctClickSfxPrefab = Root("CorrectClickSfx");
            resources.wrongClickSfxPrefab = Root("WrongClickSfx");
            resources.levelCompleteSfxPrefab = Root("LevelCompleteSfx");
            resources.levelFailedSfxPrefab = Root("LevelFailedSfx");
            resources.gameOverSfxPrefab = Root("GameOverSfx");
            resources.gameCompletedSfxPrefab = Root("GameCompletedSfx");

            // BuildInterface takes the Animator from ui's parent, so UIManager must stay a direct
            // child of this root.
            BuildInterface(Child(root, "UIManager"), manager);

            GameObject levels = Child(root, "LevelManager");
            // LostLife starts inactive, so Look does not list it and its Lives and Remaining
            // children until something activates it.
            GameObject lostLife = Child(levels, "LostLife", false);
            Child(lostLife, "Lives").AddComponent<LivesDisplay>();
            Child(lostLife, "Remaining").AddComponent<Remaining>();
            // The fader starts clear.
            Child(levels, "Fader").AddComponent<Fader>().GetComponent<SpriteRenderer>().material.color = new Color(0, 0, 0, 0);
            // Level1 gets no end screen, because BuildLevel adds one only when it is given a
            // prefab; Level2 gets one that uses the level-complete sound.
            BuildLevel(levels, 1, null);
            BuildLevel(levels, 2, resources.levelCompleteSfxPrefab);

            // Twelve sprites, Figure1 to Figure12.
            Sprite[] figures = Enumerable.Range(1, 12).Select(i => new Sprite("Figure" + i)).ToArray();
            LevelManager levelManager = Add<LevelManager>(levels, "_figures", figures, "_looseLifeGfx", lostLife);
            // The listener can only be added here, after the LevelManager it points to exists.
            manager.onGameOver.AddListener(levelManager.StopAllCoroutines);

            // Roots made by Root for the sound prefabs are never activated, and Program.Describe
            // skips inactive objects, so they stay out of Look.
            root.SetActive(true);
        }

        /// <summary>
        /// Builds the menu, HUD and panels under ui, hands their buttons and icons to UIManager by
        /// field name, and then defines the states that show and hide those groups.
        /// </summary>
        private static void BuildInterface(GameObject ui, GameManager manager)
        {
            GameObject menu = Child(ui, "Menu");
            Button play = Button(menu, "Play");
            Add<TranslateUIText>(Child(play.gameObject, "PlayLabel"), "_englishText", "Play", "_norwegianText", "Spill");
            Add<TranslateUIImage>(Child(menu, "Title"), "_englishSprite", new Sprite("TitleEnglish"), "_norwegianSprite", new Sprite("TitleNorwegian"));
            Button sfx = Button(menu, "Sfx");
            Button music = Button(menu, "Music");
            Button english = Button(menu, "English");
            Button norwegian = Button(menu, "Norwegian");
            Button exit = Button(menu, "Exit");
            Button link = Button(menu, "Link");
            URLOpener opener = link.gameObject.AddComponent<URLOpener>();
            link.onClick.AddListener(() => opener.OpenURL(LinkAddress));
            link.gameObject.AddComponent<DisableForEvrevex>();
            Child(menu, "PartnerLogo").AddComponent<DisableForNonEvrevex>();

            GameObject hud = Child(ui, "Hud");
            // Pause and Resume call the same toggle; the Simulation and Pause transitions below
            // switch on the "Pause" bool being true or false.
            Button(hud, "Pause").onClick.AddListener(manager.ToggleSimulationPause);
            Button exitToMenu = Button(hud, "ExitToMenu");
            // The confirm panel starts inactive inside the HUD.
            GameObject exitToMenuPanel = Child(hud, "ExitToMenuPanel", false);

            GameObject pausePanel = Child(ui, "PausePanel");
            Button(pausePanel, "Resume").onClick.AddListener(manager.ToggleSimulationPause);
            GameObject gameOverPanel = Child(ui, "GameOverPanel");
            GameObject completedPanel = Child(ui, "CompletedPanel");

            // Each name must match a private instance field declared on UIManager, because Add
            // looks the fields up by reflection; a misspelled name makes GetField return null and
            // SetValue throw.
            Add<UIManager>(ui,
                "_playButton", play,
                "_toggleSfxButton", sfx,
                "_toggleMusicButton", music,
                "_sfxEnabledIcon", Child(sfx.gameObject, "SfxOn"),
                "_sfxDisabledIcon", Child(sfx.gameObject, "SfxOff"),
                "_musicEnabledIcon", Child(music.gameObject, "MusicOn"),
                "_musicDisabledIcon", Child(music.gameObject, "MusicOff"),
                "_gameOverContinueButton", Button(gameOverPanel, "GameOverContinue"),
                "_completedContinueButton", Button(completedPanel, "CompletedContinue"),
                "_languageEnglishButton", english,
                "_languageNorwegianButton", norwegian,
                "_languageEnglishActive", Child(english.gameObject, "EnglishActive"),
                "_languageEnglishInactive", Child(english.gameObject, "EnglishInactive"),
                "_languageNorwegianActive", Child(norwegian.gameObject, "NorwegianActive"),
                "_languageNorwegianInactive", Child(norwegian.gameObject, "NorwegianInactive"),
                "_exitButton", exit,
                "_exitToMenuButton", exitToMenu,
                "_exitToMenuConfirmButton", Button(exitToMenuPanel, "Confirm"),
                "_exitToMenuCancelButton", Button(exitToMenuPanel, "Cancel"),
                "_exitToMenuPanel", exitToMenuPanel);

            // The controller that the engine would load.
            Animator states = ui.transform.parent.gameObject.GetComponent<Animator>();
            // AddState hides each shown object, so the menu, HUD and panels stay hidden until
            // their state is entered. Initialization is added first, so the first Tick enters it,
            // and it shows nothing.
            states.AddState("Initialization", null, new InitializationState());
            states.AddState("MainMenu", menu, new MainMenuState());
            states.AddState("Simulation", hud, new SimulationState());
            states.AddState("Pause", pausePanel, new PauseState());
            // GameOver and Completed have no behaviours, so entering or leaving them only switches
            // which panel is shown.
            states.AddState("GameOver", gameOverPanel);
            states.AddState("Completed", completedPanel);
            // Tick checks only the current state's transitions, in the order they were added, and
            // takes the first one that holds. For example, in Simulation with Pause true and
            // EndSimulation also set, Pause wins; the trigger stays set and fires once Simulation
            // is current again.
            states.AddTransition("Initialization", "MainMenu", "InitDone");
            states.AddTransition("MainMenu", "Simulation", "StartSimulation");
            states.AddTransition("Simulation", "Pause", "Pause", true);
            states.AddTransition("Pause", "Simulation", "Pause", false);
            states.AddTransition("Simulation", "GameOver", "EndSimulation");
            states.AddTransition("GameOver", "MainMenu", "RestartSimulation");
            states.AddTransition("Simulation", "Completed", "SimulationCompleted");
            // EndSimulation leads from Simulation to GameOver but from Completed to MainMenu;
            // GameOver returns to the menu on RestartSimulation instead.
            states.AddTransition("Completed", "MainMenu", "EndSimulation");
        }

        /// <summary>
        /// Each level is built inactive under LevelManager, with a background, a start screen,
        /// three figures to remember, a grid of nine cells and three pairs of answer boxes.
        /// </summary>
        private static void BuildLevel(GameObject levels, int number, GameObject endScreenSfx)
        {
            GameObject level = Child(levels, "Level" + number, false);
            LevelBehaviour behaviour = level.AddComponent<LevelBehaviour>();

            GameObject background = Child(level, "Background");
            background.AddComponent<RandomBackground>();
            background.AddComponent<StretchSpriteToScreen>();

            GameObject startScreen = Child(level, "StartScreen");
            startScreen.AddComponent<LevelStartScreen>();
            Add<TranslateTextMesh>(Child(startScreen, "StartText"), "_englishString", "Remember these figures", "_norwegianString", "Husk disse figurene");
            Add<TranslateSprite>(Child(startScreen, "StartTitle"), "_englishSprite", new Sprite("LevelEnglish"), "_norwegianSprite", new Sprite("LevelNorwegian"));

            GameObject correctFigures = Child(level, "CorrectFigures");
            correctFigures.AddComponent<CorrectFigureList>();
            for (int i = 1; i <= 3; ++i)
            {
                Child(correctFigures, "Remember" + i).AddComponent<FigureBehaviour>();
            }
            // The Continue button calls this level's own LevelBehaviour, so each level advances
            // only itself.
            Button(correctFigures, "Continue").onClick.AddListener(behaviour.Continue);

            GameObject grid = Child(level, "Grid");
            grid.AddComponent<FigureGrid>();
            for (int i = 1; i <= 9; ++i)
            {
                Child(grid, "Cell" + i).AddComponent<FigureBehaviour>();
            }

            for (int i = 0; i < 3; ++i)
            {
                GameObject correctBox = Child(level, "CorrectBox" + (i + 1));
                // Correct boxes sit at x = -6, -4, -2 and wrong boxes at x = 2, 4, 6, all at y =
                // -4; index counts from 0 while the names count from 1.
                correctBox.transform.localPosition = new Vector2(-6 + 2 * i, -4);
                correctBox.AddComponent<CorrectBoxBehaviour>().index = i;

                GameObject wrongBox = Child(level, "WrongBox" + (i + 1));
                wrongBox.transform.localPosition = new Vector2(2 + 2 * i, -4);
                wrongBox.AddComponent<WrongBoxBehaviour>().index = i;
            }

            if (endScreenSfx != null)
            {
                Add<LevelEndScreen>(Child(level, "EndScreen"), "_sfxPrefab", endScreenSfx);
            }
        }

        private static void MainCamera()
        {
            // Orthographic size 5 means half the view is 5 units tall.
            new GameObject("Main Camera").AddComponent<Camera>().orthographicSize = 5;
        }

        private static GameObject Root(string name)
        {
            // The object is deactivated right away, so nothing added under it counts as active in
            // the hierarchy until SetActive(true).
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        private static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            // The object is parented before its own active flag is set; under an inactive root it
            // still stays inactive in the hierarchy whatever that flag is.
            go.transform.SetParent(parent.transform);
            go.SetActive(active);
            return go;
        }

        private static GameObject Shape(GameObject go)
        {
            // The sprite takes the object's name, so Look prints Logo1 and so on for these shapes.
            go.AddComponent<SpriteRenderer>().sprite = new Sprite(go.name);
            return go;
        }

        private static Button Button(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<Button>();
        }

        /// <summary>
        /// Adds the component and sets its serialized fields, given as name, value pairs.
        /// </summary>
        private static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T component = go.AddComponent<T>();

            // Fields come in name, value pairs; an odd count throws at fields[i + 1].
            for (int i = 0; i < fields.Length; i += 2)
            {
                // Only non-public instance fields are searched, so public fields and private
                // fields declared on a base class are not found here; a value of the wrong type
                // makes SetValue throw.
                typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
            }

            return component;
        }
    }
}
