/*
 * Scene-wide entry point. Awake registers this object as the instance, then fetches its Animator
 * and the camera, music player, settings, UI, score, level and resource components from itself or
 * its children. It throws UnityException for any of these that is missing, and finally hooks lives
 * reaching zero to EndSimulation. The simulation state is driven through Animator triggers and a
 * Pause bool, and other code reaches every subsystem through Instance.
 */
using UnityEngine;

namespace Dravidor.DrariRia.Management
{
  [RequireComponent(typeof(Animator))]
  public class GameManager : MonoBehaviour
  {
    #region Fields

    private static GameManager _instance;

    [SerializeField]
    private UnityEngine.Audio.AudioMixer _mainMixer;

    private Animator _stateAnimator;
    private Camera _mainCamera;
    private FreakLib.Music.MusicPlayer _mainMusicPlayer;
    private SettingsManager _settings;
    private UIManager _userInterface;
    private ScoreHandler _score;
    private LevelManager _level;
    private ResourceLocator _resources;

    /// <summary>
    /// Copied into the score's LivesLeft on each StartSimulation.
    /// </summary>
    [SerializeField]
    private int _numLives = 5;

    /// <summary>
    /// Raised by EndSimulation only, not by EndCompleted.
    /// </summary>
    public UnityEngine.Events.UnityEvent onGameOver = new UnityEngine.Events.UnityEvent();

    #endregion

    #region Properities

    /// <summary>
    /// Falls back to a scene search when read before Awake, for example from another object's
    /// Awake, and throws rather than returning null when none exists.
    /// </summary>
    public static GameManager Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = GameObject.FindObjectOfType<GameManager>();
        }

        if (_instance == null)
        {
          throw new UnityException("No GameManager in scene!");
        }

        return _instance;
      }
    }

    public Animator StateAnimator
    {
      get { return _stateAnimator; }
    }

    public Camera MainCamera
    {
      get { return _mainCamera; }
    }

    public FreakLib.Music.MusicPlayer MainMusicPlayer
    {
      get { return _mainMusicPlayer; }
    }

    public SettingsManager Settings
    {
      get { return _settings; }
    }

    public UIManager UserInterface
    {
      get { return _userInterface; }
    }

    public UnityEngine.Audio.AudioMixer MainMixer
    {
      get { return _mainMixer; }
    }

    public ScoreHandler Score
    {
      get { return _score; }
    }

    public LevelManager Level
    {
      get { return _level; }
    }

    public ResourceLocator GameResources
    {
      get { return _resources; }
    }

    #endregion

    #region Methods

    private void Awake()
    {
      SetupInstance();
      GetStateAnimator();
      GetComponentReferences();
      SetupCallbacks();
    }

    public void StartSimulation()
    {
      // Lives are reset before the first level starts, so every run begins with _numLives, which
      // is 5 by default.
      _score.LivesLeft = _numLives;

      _stateAnimator.SetTrigger("StartSimulation");
      _level.StartFirstLevel();
    }

    public void ToggleSimulationPause()
    {
      // Flips the Animator's Pause bool; calling it twice restores the earlier state.
      bool pause = _stateAnimator.GetBool("Pause");
      _stateAnimator.SetBool("Pause", !pause);
    }

    public void EndSimulation()
    {
      // Listeners run before the game-over sound plays and before the state changes.
      onGameOver.Invoke();
      FreakLib.Pooling.Pool.Borrow(GameResources.gameOverSfxPrefab);
      _stateAnimator.SetTrigger("EndSimulation");
    }

    public void ResetSimulation()
    {
      _stateAnimator.SetTrigger("RestartSimulation");
    }

    public void CompleteSimulation()
    {
      _stateAnimator.SetTrigger("SimulationCompleted");
    }

    public void EndCompleted()
    {
      // Uses the same trigger as EndSimulation but raises no game-over event and plays no sound.
      _stateAnimator.SetTrigger("EndSimulation");
    }

    private void SetupInstance()
    {
      _instance = this;
    }

    private void SetupCallbacks()
    {
      // Only an exact value of 0 ends the game; this needs _score, so Awake calls it after
      // GetComponentReferences.
      _score.onLivesChanged.AddListener((int lives) =>
      {
        if (lives == 0)
        {
          EndSimulation();
        }
      });
    }

    private void GetStateAnimator()
    {
      _stateAnimator = GetComponent<Animator>();

      if (_stateAnimator == null)
      {
        throw new UnityException("No Animator found on GameManager!");
      }
    }

    private void GetComponentReferences()
    {
      // Camera.main needs a camera tagged MainCamera; without one, startup aborts here.
      _mainCamera = Camera.main;

      if (_mainCamera == null)
      {
        throw new UnityException("No Main Camera");
      }

      // The true argument includes inactive children, and the search also covers this object
      // itself.
      _mainMusicPlayer = GetComponentInChildren<FreakLib.Music.MusicPlayer>(true);

      if (_mainMusicPlayer == null)
      {
        throw new UnityException("No MusicPlayer found as child of GameManager");
      }

      _settings = GetComponentInChildren<SettingsManager>(true);

      if (_settings == null)
      {
        throw new UnityException("No SettingsManager found as child of GameManager");
      }

      _userInterface = GetComponentInChildren<UIManager>(true);

      if (_userInterface == null)
      {
        throw new UnityException("No UIManager found as child of GameManager");
      }

      _score = GetComponentInChildren<ScoreHandler>(true);

      if (_score == null)
      {
        throw new UnityException("No ScoreManager found as child of GameManager");
      }

      _level = GetComponentInChildren<LevelManager>(true);

      if (_level == null)
      {
        throw new UnityException("No LevelManager found as child of GameManager");
      }

      _resources = GetComponentInChildren<ResourceLocator>(true);

      if (_resources == null)
      {
        throw new UnityException("No ResourceLocator found as child of GameManager");
      }
    }

    #endregion
  }
}
