/*
 * Runs one level. StartLevel blacks out the fader, resets screens and boxes, deals shuffled
 * sprites to the correct list and the grid, lays out the grid and raises _runLevel. The next
 * Update then starts RunLevelCoroutine, which shows the start screen, waits for Continue, slides
 * the grid in and waits until the level is decided. Completion and failure are flags set by score
 * listeners registered in Awake, and clicked figures call GetNextCorrectBox and GetNextWrongBox to
 * claim slots.
 */
using System;
using System.Collections;
using System.Linq;
using FreakLib.Pooling;
using Dravidor.DrariRia.Management;
using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  public class LevelBehaviour : MonoBehaviour
  {
    private CorrectFigureList _correctFigures;
    private FigureGrid _figureGrid;
    private LevelStartScreen _startScreen;
    private LevelEndScreen _endScreen;

    private Fader _fader;

    /// <summary>
    /// ResetGrid positions width times height figures, so Grid needs at least that many.
    /// </summary>
    [SerializeField]
    private int _width = 3;
    [SerializeField]
    private int _height = 3;
    [SerializeField]
    private float _xOffset = 2f;
    [SerializeField]
    private float _yOffset = 1.5f;
    [SerializeField]
    private float _yStartPos = 3;

    /// <summary>
    /// Set by StartLevel and consumed by Update, which starts the level coroutine on the next
    /// frame.
    /// </summary>
    private bool _runLevel;
    /// <summary>
    /// Set by Continue; the coroutine waits for it after the start screen, and ResetLevel clears
    /// it.
    /// </summary>
    private bool _continue;

    private bool _levelFailed;
    private bool _levelCompleted;

    private CorrectBoxBehaviour[] _correctBoxes;
    private WrongBoxBehaviour[] _wrongBoxes;

    public CorrectFigureList CorrectFigures
    {
      get
      {
        if (_correctFigures == null)
        {
          _correctFigures = GetComponentInChildren<CorrectFigureList>(true);
        }

        return _correctFigures;
      }
    }

    public FigureGrid Grid
    {
      get
      {
        if (_figureGrid == null)
        {
          _figureGrid = GetComponentInChildren<FigureGrid>(true);
        }

        return _figureGrid;
      }
    }

    public LevelStartScreen StartScreen
    {
      get
      {
        if (_startScreen == null)
        {
          _startScreen = GetComponentInChildren<LevelStartScreen>(true);
        }

        return _startScreen;
      }
    }

    public LevelEndScreen EndScreen
    {
      get
      {
        if (_endScreen == null)
        {
          _endScreen = GetComponentInChildren<LevelEndScreen>(true);
        }

        return _endScreen;
      }
    }

    public CorrectBoxBehaviour[] CorrectBoxes
    {
      get
      {
        if (_correctBoxes == null)
        {
          _correctBoxes = GetComponentsInChildren<CorrectBoxBehaviour>(true);
        }

        return _correctBoxes;
      }
    }

    public WrongBoxBehaviour[] WrongBoxes
    {
      get
      {
        if (_wrongBoxes == null)
        {
          _wrongBoxes = GetComponentsInChildren<WrongBoxBehaviour>(true);
        }

        return _wrongBoxes;
      }
    }

    public bool Completed
    {
      get
      {
        return _levelCompleted;
      }
    }

    public bool Failed
    {
      get
      {
        return _levelFailed;
      }
    }

    private void Awake()
    {
      // Only a count of exactly zero sets a flag; RunLevelCoroutine polls both flags to end its
      // wait.
      GameManager.Instance.Score.onWrongAttempts.AddListener((int attempts) =>
      {
        if (attempts == 0)
        {
          _levelFailed = true;
        }
      });

      GameManager.Instance.Score.onCorrectAttempts.AddListener((int attempts) =>
      {
        if (attempts == 0)
        {
          _levelCompleted = true;
        }
      });
    }

    private void Update()
    {
      if (_runLevel)
      {
        _runLevel = false;
        StopAllCoroutines();
        StartCoroutine(RunLevelCoroutine());
      }
    }

    public void StartLevel(Sprite[] figures, Fader fader)
    {
      _fader = fader;
      // Alpha 1 keeps the screen fully black while the level is reset and laid out.
      _fader.SetAlpha(1);

      ResetLevel();
      SetupFigures(figures);
      // Must follow SetupFigures, which shuffles Grid.Elements; positions are assigned by the
      // shuffled array index.
      ResetGrid();

      _runLevel = true;
      _levelFailed = false;
      _levelCompleted = false;
    }

    public void Continue()
    {
      Pool.Borrow(GameManager.Instance.GameResources.clickSfxPrefab);
      // A Continue that arrives before the coroutine reaches its wait lets that wait pass at once,
      // unless StartLevel runs again and ResetLevel clears the flag.
      _continue = true;
    }

    public CorrectBoxBehaviour GetNextCorrectBox()
    {
      // Keeps the unused boxes, sorts them by index and returns the lowest; for example, with
      // boxes 0 and 1 used it returns box 2. If every box is used, candidates is empty and
      // indexing it throws IndexOutOfRangeException.
      CorrectBoxBehaviour[] candidates = Array.FindAll<CorrectBoxBehaviour>(CorrectBoxes, (CorrectBoxBehaviour b) => { return !b.Used; });
      Array.Sort<CorrectBoxBehaviour>(candidates, (CorrectBoxBehaviour b1, CorrectBoxBehaviour b2) => { return b1.index.CompareTo(b2.index); });
      return candidates[0];
    }

    public WrongBoxBehaviour GetNextWrongBox()
    {
      WrongBoxBehaviour[] candidates = Array.FindAll<WrongBoxBehaviour>(WrongBoxes, (WrongBoxBehaviour b) => { return !b.Used; });
      Array.Sort<WrongBoxBehaviour>(candidates, (WrongBoxBehaviour b1, WrongBoxBehaviour b2) => { return b1.index.CompareTo(b2.index); });
      return candidates[0];
    }

    private void ResetLevel()
    {
      StartScreen.gameObject.SetActive(true);
      if (EndScreen != null)
      {
        EndScreen.gameObject.SetActive(false);
      }

      CorrectFigures.gameObject.SetActive(false);
      Grid.gameObject.SetActive(false);

      _continue = false;

      for (int i = 0; i < CorrectBoxes.Length; ++i)
      {
        CorrectBoxes[i].Used = false;
      }

      for (int i = 0; i < WrongBoxes.Length; ++i)
      {
        WrongBoxes[i].Used = false;
      }
    }

    private void ResetGrid()
    {
      // Centres the row on x = 0. Example: width 3 with offset 2 gives pad 4 and x positions -2, 0
      // and 2; with the defaults, rows sit at y 3, 4.5 and 6.
      float pad = (_width - 1) * _xOffset;
      for (int y = 0; y < _height; ++y)
      {
        for (int x = 0; x < _width; ++x)
        {
          int index = y * _width + x;
          float xPos = x * _xOffset - pad / 2;
          float yPos = y * _yOffset + _yStartPos;

          Grid.Elements[index].transform.localPosition = new Vector2(xPos, yPos);
          Grid.Elements[index].transform.localScale = 0.5f * Vector3.one;
        }
      }
    }

    private void SetupFigures(Sprite[] figures)
    {
      // The sprite array passed in is reordered in place.
      Shuffle<Sprite>(figures);

      // figures must hold at least numTotal sprites, since figures[i] is read for every grid cell.
      int numCorrect = CorrectFigures.Elements.Length;
      int numTotal = Grid.Elements.Length;

      // setup the 'prefabs'
      for (int i = 0; i < numCorrect; ++i)
      {
        // The first numCorrect shuffled sprites become the figures to find; they are shown but not
        // clickable.
        CorrectFigures.Elements[i].Renderer.sprite = figures[i];
        CorrectFigures.Elements[i].IsActive = false;
      }

      // setup the grid
      int[] indices = Enumerable.Range(0, numTotal).ToArray();
      Shuffle<int>(indices);
      for (int i = 0; i < numTotal; ++i)
      {
        int index = indices[i];

        Grid.Elements[index].Renderer.sprite = figures[i];
        Grid.Elements[index].IsActive = true;
        Grid.Elements[index].IsCorrect = i < numCorrect;
      }

      // shuffle grid
      Shuffle<FigureBehaviour>(Grid.Elements);

      // setup ints
      GameManager.Instance.Score.CorrectAttemptsLeft = numCorrect;
      // Both counters start here; the Awake listeners treat zero as completion or failure.
      GameManager.Instance.Score.WrongAttemptsLeft = 3;
    }

    /// <summary>
    /// Fisher-Yates: every order is equally likely.
    /// </summary>
    private static void Shuffle<T>(T[] items)
    {
      for (int i = items.Length - 1; i > 0; --i)
      {
        // The int overload of Random.Range excludes the maximum, so j lies in 0..i; arrays of
        // length 0 or 1 are left unchanged.
        int j = UnityEngine.Random.Range(0, i + 1);
        T item = items[i];
        items[i] = items[j];
        items[j] = item;
      }
    }

    private IEnumerator RunLevelCoroutine()
    {
      // Reveals the start screen for 0.5 s, holds it for 1 s, then fades back to black before
      // swapping objects.
      yield return _fader.FadeInCoroutine(0.5f);
      yield return new WaitForSeconds(1f);
      yield return _fader.FadeOutCoroutine(0.5f);

      StartScreen.gameObject.SetActive(false);
      CorrectFigures.gameObject.SetActive(true);
      Grid.gameObject.SetActive(true);

      float camHeight = Camera.main.orthographicSize * 2.0f;

      // Orthographic size is half the view height; for example, size 5 at 1920x1080 gives a height
      // of 10 and a width of about 17.8.
      float camWidth = camHeight / Screen.height * Screen.width;

      Vector3 correctFiguresStartPosition = Vector3.zero;
      // The grid starts one screen width to the right, out of view, and the correct list starts
      // centred; the slide moves both one width to the left.
      Vector3 gridStartPosition = Vector3.right * camWidth;

      Vector3 correctFiguresEndPosition = Vector3.left * camWidth;
      Vector3 gridEndPosition = Vector3.zero;

      // show stuff offscreen
      Grid.transform.localPosition = gridStartPosition;
      CorrectFigures.transform.localPosition = correctFiguresStartPosition;

      // fade in
      yield return _fader.FadeInCoroutine(0.5f);

      // wait for player to click
      while (!_continue)
      {
        yield return null;
      }

      float moveDuration = 0.5f;
      float moveTimer = 0;

      while (moveTimer < moveDuration)
      {
        float t = moveTimer / moveDuration;

        Vector3 correctFiguresPos = Vector3.Lerp(correctFiguresStartPosition, correctFiguresEndPosition, t);

        Vector3 gridPos = Vector3.Lerp(gridStartPosition, gridEndPosition, t);

        CorrectFigures.transform.localPosition = correctFiguresPos;
        Grid.transform.localPosition = gridPos;

        yield return null;
        moveTimer += Time.deltaTime;
      }

      CorrectFigures.transform.localPosition = correctFiguresEndPosition;
      Grid.transform.localPosition = gridEndPosition;

      while (!_levelCompleted && !_levelFailed)
      {
        yield return null;
      }

      if (_levelFailed)
      {
        // A failed level stops here; nothing in this coroutine moves on to another level.
        yield break;
      }

      yield return new WaitForSeconds(1f);

      // Without an end screen, the next level is requested before fading to black, and the
      // completion sound plays only when another level exists.
      if (EndScreen == null)
      {
        if (GameManager.Instance.Level.HasNextLevel())
        {
          Pool.Borrow(GameManager.Instance.GameResources.levelCompleteSfxPrefab);
        }

        GameManager.Instance.Level.NextLevel();
        yield return _fader.FadeOutCoroutine(0.5f);
        yield break;
      }

      EndScreen.gameObject.SetActive(true);
      CorrectFigures.gameObject.SetActive(false);
      Grid.gameObject.SetActive(false);
      StartScreen.gameObject.SetActive(false);

      // With an end screen: reveal it, wait its duration, fade out, and only then request the next
      // level.
      yield return _fader.FadeInCoroutine(0.5f);
      yield return EndScreen.ShowEndscreen();
      yield return _fader.FadeOutCoroutine(0.5f);

      GameManager.Instance.Level.NextLevel();
    }
  }
}
