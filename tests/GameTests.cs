/*
 * Drives the whole game through Program: starting it with a random seed, advancing simulated time
 * with Wait, clicking objects by name and finding them, then checking the outcome through
 * Program.State, GameManager.Instance and the clones left at the root. Most tests reach the menu
 * with Menu, press Play and, for each level, use ToGrid to get past the start screen before
 * picking cells with Pick or Click. Each test gets its own temporary directory as XDG_CONFIG_HOME,
 * so settings saved by one Menu call are read by the next within the same test. The waits sit just
 * past the game's timings, such as the 3 seconds of a start screen.
 */
using System;
using System.IO;
using System.Linq;
using Dravidor.DrariRia.Game;
using Dravidor.DrariRia.Management;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test plays the example's scenes with the example's clicks and frames.
    /// </summary>
    public class GameTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a directory of its own.
        /// </summary>
        private readonly string _config = Directory.CreateTempSubdirectory().FullName;

        public GameTests()
        {
            // Set in the constructor, before the test body starts the program, so anything the
            // game resolves through this variable points into the fresh directory.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _config);
        }

        public void Dispose()
        {
            // The recursive delete also removes whatever the game wrote there during the test.
            Directory.Delete(_config, true);
        }

        private static ScoreHandler Score
        {
            get { return GameManager.Instance.Score; }
        }

        /// <summary>
        /// The intro test shows the menu by 4.1 seconds (2.1 plus 2), so the clicks that follow
        /// find the menu buttons; the same seed replays the same shuffle.
        /// </summary>
        private static void Menu(int seed = 1)
        {
            Program.Start(seed);
            Program.Wait(4.1f);
        }

        private static void Click(string name)
        {
            // Program.Click returns false when nothing was clicked; the name is the assertion
            // message, so a failure names the missing object.
            Assert.True(Program.Click(name), name);
        }

        private static bool Shown(string name)
        {
            return Program.Find(name) != null;
        }

        /// <summary>
        /// From the start screen to the grid, ready for picks.
        /// </summary>
        private static void ToGrid()
        {
            // The start screen is still shown 0.1 seconds after Play and gone 3 seconds later, so
            // this wait reaches the point where Continue can be clicked; the 0.6 seconds then let
            // the grid come up.
            Program.Wait(3);
            Click("Continue");
            Program.Wait(0.6f);
        }

        private static FigureBehaviour[] Cells(bool correct)
        {
            // Only active cells are returned, so the result can shrink between calls as the level
            // changes.
            return GameManager.Instance.Level.CurrentLevel.Grid.Elements.Where(f => f.IsCorrect == correct && f.IsActive).ToArray();
        }

        private static void Pick(bool correct, int count)
        {
            // Take stops early if fewer cells are left, and the 0.3-second wait comes once after
            // all the clicks.
            foreach (FigureBehaviour figure in Cells(correct).Take(count))
            {
                Click(figure.name);
            }

            Program.Wait(0.3f);
        }

        private static int Copies(string prefab)
        {
            // Only root objects are counted, by the name that Instantiate gives a copy, so a clone
            // placed under a parent would not be seen.
            return Engine.Roots.Count(r => r.name == prefab + "(Clone)");
        }

        private static float Mixer(string key)
        {
            // Asserting first catches a key that was never set, for which GetFloat returns false.
            Assert.True(GameManager.Instance.MainMixer.GetFloat(key, out float value));
            return value;
        }

        [Fact]
        public void IntroShowsTheLogosInTurnThenTheMenu()
        {
            Program.Start(1);
            Assert.True(Shown("Logo1"));
            Assert.False(Shown("Logo3"));

            // The first logo is gone and the third shown after 2.1 seconds.
            Program.Wait(2.1f);
            Assert.False(Shown("Logo1"));
            Assert.True(Shown("Logo3"));

            Program.Wait(2);
            Assert.Equal("MainMenu", Program.State);
            Assert.True(Shown("Play"));
        }

        [Fact]
        public void PlayStartsLevelOneWithFiveLives()
        {
            Menu();
            Click("Play");
            Program.Wait(0.1f);
            Assert.Equal(5, Score.LivesLeft);
            Assert.Equal("Simulation", Program.State);
            Assert.True(Shown("Level1"));
            Assert.True(Shown("StartScreen"));
            Assert.False(Shown("Grid"));

            Program.Wait(3);
            Assert.False(Shown("StartScreen"));
            Assert.True(Shown("Remember1"));
            Assert.True(Shown("Cell1"));
        }

        /// <summary>
        /// A fair shuffle makes the first of the twelve figures one to remember in about a quarter
        /// of the starts, and puts about one of the three in the grid's first row.
        /// </summary>
        [Fact]
        public void EachStartShufflesTheFiguresAndTheGridFairly()
        {
            // Over 20 seeds a fair shuffle gives about 20 × 1/4 = 5 starts with Figure1 among the
            // three to remember, checked as 1 to 10, and about 20 × 1 = 20 remembered cells in the
            // first row, checked as 10 to 30.
            int firstKept = 0;
            int inFirstRow = 0;
            for (int seed = 1; seed <= 20; ++seed)
            {
                Menu(seed);
                Click("Play");
                Program.Wait(3);
                LevelBehaviour level = GameManager.Instance.Level.CurrentLevel;
                firstKept += level.CorrectFigures.Elements.Count(f => f.Renderer.sprite.name == "Figure1");
                // A cell counts as first-row when its local y equals that of Elements[0].
                inFirstRow += Cells(true).Count(f => f.transform.localPosition.y == level.Grid.Elements[0].transform.localPosition.y);
            }

            Assert.InRange(firstKept, 1, 10);
            Assert.InRange(inFirstRow, 10, 30);
        }

        [Fact]
        public void PicksFlyIntoTheLowestFreeBoxAndCountOnce()
        {
            Menu();
            Click("Play");
            ToGrid();
            // Both sets are taken before any pick, because later Cells calls leave out cells that
            // are no longer active.
            FigureBehaviour[] correct = Cells(true);
            FigureBehaviour[] wrong = Cells(false);

            // The second click on the same figure must not count: two correct picks take
            // CorrectAttemptsLeft from 3 to 1, and one wrong pick takes WrongAttemptsLeft from 3
            // to 2.
            Click(correct[0].name);
            Click(correct[0].name);
            Program.Wait(0.3f);
            Click(correct[1].name);
            Click(wrong[0].name);
            Program.Wait(0.3f);

            Assert.Equal(1, Score.CorrectAttemptsLeft);
            Assert.Equal(2, Score.WrongAttemptsLeft);
            // The first correct pick sits on box 1 and the second on box 2, matched by world
            // position.
            Assert.Equal(Program.Find("CorrectBox1").transform.position, correct[0].transform.position);
            Assert.Equal(Program.Find("CorrectBox2").transform.position, correct[1].transform.position);
            Assert.Equal(Program.Find("WrongBox1").transform.position, wrong[0].transform.position);
        }

        [Fact]
        public void CompletedLevelMovesOnAndTheLastShowsItsEndScreen()
        {
            Menu();
            Click("Play");
            ToGrid();
            // Three correct picks finish level 1; a second later level 2 shows its start screen
            // and one completion sound clone exists.
            Pick(true, 3);
            Program.Wait(1);
            Assert.False(Shown("Level1"));
            Assert.True(Shown("Level2"));
            Assert.True(Shown("StartScreen"));
            Assert.Equal(1, Copies("LevelCompleteSfx"));

            ToGrid();
            Pick(true, 3);
            Program.Wait(1);
            // After the last level the end screen shows while the state is still Simulation; the
            // switch to Completed comes later, as the completion test shows.
            Assert.True(Shown("EndScreen"));
            Assert.Equal("Simulation", Program.State);
            Assert.Equal(2, Copies("LevelCompleteSfx"));
        }

        [Fact]
        public void ThreeWrongPicksCostALifeAndRestartTheLevel()
        {
            Menu();
            Click("Play");
            ToGrid();
            // One correct pick and then three wrong ones cost a life, 5 to 4, and the Remaining
            // panel shows the 3 - 1 = 2 correct figures not yet picked, with the same sprites in
            // the same order as the active correct cells.
            Pick(true, 1);
            Pick(false, 3);

            Assert.Equal(4, Score.LivesLeft);
            Assert.Equal("4", Program.Find("Lives").GetComponent<TextMesh>().text);
            Assert.Equal(Cells(true).Select(f => f.Renderer.sprite), Program.Find("Remaining").GetComponentsInChildren<SpriteRenderer>(false).Select(r => r.sprite));
            Assert.Equal(2, Program.Find("Remaining").transform.childCount);
            Assert.Equal(1, Copies("LevelFailedSfx"));

            // Picks after the failure are ignored.
            Pick(true, 1);
            // The ignored pick leaves the count at 2.
            Assert.Equal(2, Score.CorrectAttemptsLeft);

            // About 4.3 seconds after the failure the lost-life screen is gone, the level starts
            // over and both counters are back to 3.
            Program.Wait(4.3f);
            Assert.False(Shown("LostLife"));
            Assert.True(Shown("StartScreen"));
            Assert.Equal(3, Score.CorrectAttemptsLeft);
            Assert.Equal(3, Score.WrongAttemptsLeft);
        }

        [Fact]
        public void LosingTheLastLifeEndsTheGameAndPlayStartsAgain()
        {
            Menu();
            Click("Play");
            ToGrid();
            // Level 1 is finished first, so all five lives are lost on level 2.
            Pick(true, 3);
            Program.Wait(1);

            for (int lives = 5; lives > 0; --lives)
            {
                // The state stays Simulation before each attempt, including the fifth, so only
                // losing the last life ends the game.
                Assert.Equal("Simulation", Program.State);
                ToGrid();
                Pick(false, 3);
                // 4.6 seconds covers the time the level takes to start over after a lost life.
                Program.Wait(4.6f);
            }

            Assert.Equal("GameOver", Program.State);
            Assert.Equal(1, Copies("GameOverSfx"));
            Click("GameOverContinue");
            Program.Wait(0.1f);
            Assert.Equal("MainMenu", Program.State);

            Click("Play");
            Program.Wait(0.1f);
            // A new game starts again at level 1 with five lives, although the last game reached
            // level 2.
            Assert.Equal(5, Score.LivesLeft);
            Assert.True(Shown("Level1"));
            Assert.False(Shown("Level2"));
        }

        [Fact]
        public void FinishingTheLastLevelCompletesTheGame()
        {
            Menu();
            Click("Play");
            ToGrid();
            Pick(true, 3);
            Program.Wait(1);
            ToGrid();
            Pick(true, 3);
            // The state turns to Completed within 3.1 seconds of the last pick.
            Program.Wait(3.1f);

            Assert.Equal("Completed", Program.State);
            Assert.Equal(1, Copies("GameCompletedSfx"));
            Click("CompletedContinue");
            Program.Wait(0.1f);
            Assert.Equal("MainMenu", Program.State);
        }

        [Fact]
        public void PauseStopsTheLevelsTimersUntilResume()
        {
            Menu();
            Click("Play");
            // Pausing after 1 of the start screen's 3 seconds: 5 seconds while paused leave it
            // shown, and 2 more after resuming, 1 + 2 = 3, end it.
            Program.Wait(1);
            Click("Pause");
            Program.Wait(0.1f);
            Assert.Equal("Pause", Program.State);

            Program.Wait(5);
            Assert.True(Shown("StartScreen"));

            Click("Resume");
            Program.Wait(0.1f);
            Assert.Equal("Simulation", Program.State);
            Program.Wait(2);
            Assert.False(Shown("StartScreen"));
            Assert.True(Shown("Grid"));
        }

        [Fact]
        public void ExitToMenuCancelsOrEndsTheGameWithoutARestartLeftOver()
        {
            Menu();
            Click("Play");
            ToGrid();
            // Cancel closes the panel and play goes on; after the three wrong picks that cost a
            // life, Confirm ends the game instead.
            Click("ExitToMenu");
            Assert.True(Shown("ExitToMenuPanel"));
            Click("Cancel");
            Assert.False(Shown("ExitToMenuPanel"));
            Assert.Equal("Simulation", Program.State);

            Pick(false, 3);
            Click("ExitToMenu");
            Click("Confirm");
            Assert.False(Shown("ExitToMenuPanel"));
            Assert.Equal("GameOver", Program.State);

            Click("GameOverContinue");
            Program.Wait(0.1f);
            Click("Play");
            ToGrid();
            // In the new game, 5 seconds after one correct pick there is no lost-life screen, no
            // start screen and still 2 correct attempts left, so the restart pending from the
            // abandoned game never fired.
            Pick(true, 1);
            Program.Wait(5);
            Assert.False(Shown("LostLife"));
            Assert.False(Shown("StartScreen"));
            Assert.Equal(2, Score.CorrectAttemptsLeft);
        }

        [Fact]
        public void SoundAndMusicTogglesSetTheMixerSwapIconsAndAreSaved()
        {
            Menu();
            // Sound starts on at 0, and a toggle sets 0 or -80.
            Assert.Equal(0, Mixer("SfxVolume"));
            Click("Sfx");
            Click("Music");
            Assert.Equal(-80, Mixer("SfxVolume"));
            Assert.Equal(-80, Mixer("MusicVolume"));
            Assert.True(Shown("SfxOff"));
            Assert.False(Shown("SfxOn"));
            Assert.True(Shown("MusicOff"));

            // Restarting the program shows that the off setting was saved and read back.
            Menu();
            Assert.Equal(-80, Mixer("SfxVolume"));
            Assert.True(Shown("SfxOff"));
            Click("Sfx");
            Assert.Equal(0, Mixer("SfxVolume"));
            Assert.True(Shown("SfxOn"));

            // Any stored value other than 1 reads as off.
            PlayerPrefs.SetInt("MUSIC", 2);
            Menu();
            Assert.Equal(-80, Mixer("MusicVolume"));
        }

        [Fact]
        public void LanguageButtonsTranslateAndTheChoiceIsSaved()
        {
            Menu();
            Assert.Equal("Play", Program.Find("PlayLabel").GetComponent<Text>().text);
            // Norwegian swaps the active and inactive language icons, translates the labels and
            // changes the title sprite.
            Click("Norwegian");
            Assert.True(Shown("NorwegianActive"));
            Assert.True(Shown("EnglishInactive"));
            Assert.False(Shown("EnglishActive"));
            Assert.Equal("Spill", Program.Find("PlayLabel").GetComponent<Text>().text);
            Assert.Equal("TitleNorwegian", Program.Find("Title").GetComponent<Image>().sprite.name);

            // After a restart the saved language also applies to the level's start screen.
            Menu();
            Assert.True(Shown("NorwegianActive"));
            Click("Play");
            Program.Wait(0.1f);
            Assert.Equal("Husk disse figurene", Program.Find("StartText").GetComponent<TextMesh>().text);
            Assert.Equal("LevelNorwegian", Program.Find("StartTitle").GetComponent<SpriteRenderer>().sprite.name);

            // A stored language outside the enum starts as English.
            PlayerPrefs.SetInt("LANGUAGE", 5);
            Menu();
            Assert.True(Shown("EnglishActive"));
            Assert.Equal("Play", Program.Find("PlayLabel").GetComponent<Text>().text);
        }

        [Fact]
        public void ExitQuitsAndLinkOpensItsAddress()
        {
            Menu();
            // Quitting is seen through Application.quitting, and the link is seen through the
            // console output it writes its address to.
            bool quit = false;
            Action onQuit = () => quit = true;
            Application.quitting += onQuit;
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Click("Link");
                Click("Exit");
            }
            finally
            {
                Application.quitting -= onQuit;
                Console.SetOut(console);
            }

            Assert.Contains(Scenes.LinkAddress, output.ToString());
            Assert.True(quit);
        }

        [Fact]
        public void LevelBackgroundIsOneOfTheResourcesStretchedToTheView()
        {
            Menu();
            Click("Play");
            Program.Wait(0.1f);
            GameObject background = Program.Find("Background");
            Sprite sprite = background.GetComponent<SpriteRenderer>().sprite;

            Assert.Contains(sprite, GameManager.Instance.GameResources.backgrounds);
            Vector3 scale = background.transform.localScale;
            // The view is 10 units high and 10 × 1920 / 1080 ≈ 17.7778 units wide, and the scale
            // is view size over sprite size: a 1 × 1 sprite gets about 17.7778 by 10, compared to
            // 4 decimal places.
            Assert.Equal(10f * 1920 / 1080 / sprite.bounds.size.x, scale.x, 4);
            Assert.Equal(10f / sprite.bounds.size.y, scale.y, 4);
        }
    }
}
