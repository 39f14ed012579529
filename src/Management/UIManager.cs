/*
 * Connects the menu and in-game buttons to GameManager and SettingsManager in Awake, using
 * listeners only; it keeps no state beyond its serialized references. Play, continue and language
 * buttons play a pooled click sound. The flow buttons then ask GameManager to start, reset,
 * complete or end the simulation, while the sfx, music and language buttons set SettingsManager
 * properties. The matching settings events keep each pair of enabled/disabled or active/inactive
 * objects in step. The language objects get no initial setup here; they change only when
 * onLanguageChanged fires, for instance from SettingsManager's Start.
 */
using FreakLib.Pooling;
using Dravidor.DrariRia.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Dravidor.DrariRia.Management
{
    public class UIManager : MonoBehaviour
    {
		[SerializeField]
		private Button _playButton;
        [SerializeField]
        private Button _toggleSfxButton;
        [SerializeField]
        private Button _toggleMusicButton;
        [SerializeField]
        private GameObject _sfxEnabledIcon;
        [SerializeField]
        private GameObject _sfxDisabledIcon;
        [SerializeField]
        private GameObject _musicEnabledIcon;
        [SerializeField]
        private GameObject _musicDisabledIcon;
		[SerializeField]
		private Button _gameOverContinueButton;
		[SerializeField]
		private Button _completedContinueButton;

		[SerializeField]
		private Button _languageEnglishButton;
		[SerializeField]
		private Button _languageNorwegianButton;
		[SerializeField]
		private GameObject _languageEnglishActive;
		[SerializeField]
		private GameObject _languageEnglishInactive;
		[SerializeField]
		private GameObject _languageNorwegianActive;
		[SerializeField]
		private GameObject _languageNorwegianInactive;
		
		[SerializeField]
		private Button _exitButton;
		
		[SerializeField]
		private Button _exitToMenuButton;
		[SerializeField]
		private Button _exitToMenuConfirmButton;
		[SerializeField]
		private Button _exitToMenuCancelButton;
		
		[SerializeField]
		private GameObject _exitToMenuPanel;
		
        private void Awake()
        {
            SetupSfxButton();
            SetupMusicButton();
            SetupPlayButton();
            SetupGameOver();
			SetupLanguage();
			SetupCompleted();
			SetupExit();
			SetupExitToMenu();
		}

		private void SetupExitToMenu()
		{
			// Opening or cancelling only toggles the panel; the simulation ends only on confirm.
			_exitToMenuButton.onClick.AddListener(
				() =>
				{
					_exitToMenuPanel.SetActive(true);
				}
				);
				
			_exitToMenuCancelButton.onClick.AddListener(
				() =>
				{
					_exitToMenuPanel.SetActive(false);
				}
				);
				
			_exitToMenuConfirmButton.onClick.AddListener(
				() =>
				{
					// The panel is hidden before EndSimulation so it does not stay open
					// afterwards.
					_exitToMenuPanel.SetActive(false);
					GameManager.Instance.EndSimulation();
				}
				);
		}

		private void SetupExit()
		{
			_exitButton.onClick.AddListener(
				() =>
				{
					// Application.Quit has no effect when running in the Unity editor.
					Application.Quit();
				}
				);
		}
		
		private void SetupPlayButton()
		{
			_playButton.onClick.AddListener(
				()=>
				{
					Pool.Borrow(GameManager.Instance.GameResources.clickSfxPrefab);
					GameManager.Instance.StartSimulation();
				}
				);
		}
		
		private void SetupCompleted()
		{
			_completedContinueButton.onClick.AddListener(
				() =>
				{
					Pool.Borrow(GameManager.Instance.GameResources.clickSfxPrefab);
					GameManager.Instance.EndCompleted();
				}
				);
		}
		
		private void SetupLanguage()
		{
			// Captured once and shared by the lambdas below.
			var settings = GameManager.Instance.Settings;
			
			_languageEnglishButton.onClick.AddListener(
				() =>
				{
					Pool.Borrow(GameManager.Instance.GameResources.clickSfxPrefab);
					settings.CurrentLanguage = SettingsManager.Language.English;
				}
				);
				
			_languageNorwegianButton.onClick.AddListener(
				() =>
				{
					Pool.Borrow(GameManager.Instance.GameResources.clickSfxPrefab);
					settings.CurrentLanguage = SettingsManager.Language.Norwegian;
				}
				);
			
			settings.onLanguageChanged.AddListener(
				(language) =>
				{
					switch(language)
					{
						case SettingsManager.Language.English:
						// Any value other than Norwegian, including undefined ones, marks English
						// as active.
						default:
							_languageEnglishActive.SetActive(true);
							_languageEnglishInactive.SetActive(false);
							_languageNorwegianActive.SetActive(false);
							_languageNorwegianInactive.SetActive(true);
							break;
							
						case SettingsManager.Language.Norwegian:
							_languageEnglishActive.SetActive(false);
							_languageEnglishInactive.SetActive(true);
							_languageNorwegianActive.SetActive(true);
							_languageNorwegianInactive.SetActive(false);
							break;
					}
				});
		}

		private void SetupGameOver()
        {
            _gameOverContinueButton.onClick.AddListener(
                () =>
                {
                    Pool.Borrow(GameManager.Instance.GameResources.clickSfxPrefab);
                    GameManager.Instance.ResetSimulation();
                }
                );
        }

        private void SetupSfxButton()
        {
            var settings = GameManager.Instance.Settings;

            // Icons reflect the current value immediately; afterwards only onSfxChanged updates
            // them.
            _sfxEnabledIcon.SetActive(settings.SfxEnabled);
            _sfxDisabledIcon.SetActive(!settings.SfxEnabled);

            _toggleSfxButton.onClick.AddListener(
                () =>
                {
                    // Writing through the property updates the mixer, fires onSfxChanged for the
                    // icon listener below and marks the prefs for saving.
                    settings.SfxEnabled = !settings.SfxEnabled;
                }
                );

            settings.onSfxChanged.AddListener(
                (arg) =>
                {
                    _sfxEnabledIcon.SetActive(arg);
                    _sfxDisabledIcon.SetActive(!arg);
                }
                );
        }

        private void SetupMusicButton()
        {
            var settings = GameManager.Instance.Settings;

            _musicEnabledIcon.SetActive(settings.MusicEnabled);
            _musicDisabledIcon.SetActive(!settings.MusicEnabled);

            _toggleMusicButton.onClick.AddListener(
                () =>
                {
                    // Same path as the sfx toggle: mixer, onMusicChanged, then a save on the next
                    // Update.
                    settings.MusicEnabled = !settings.MusicEnabled;
                }
                );

            settings.onMusicChanged.AddListener(
                (arg) =>
                {
                    _musicEnabledIcon.SetActive(arg);
                    _musicDisabledIcon.SetActive(!arg);
                }
                );
        }
    }
}
