/*
 * Loads language, music and sound-effect settings from PlayerPrefs, applies the audio settings to
 * the game's AudioMixer and announces changes through UnityEvents. Awake reads the stored values
 * into fields without raising events. Start then pushes them to the mixer and fires each event
 * once, so listeners subscribed earlier receive the initial state. Property setters apply a change
 * at once and only mark the settings dirty. Update then writes all three values to PlayerPrefs on
 * the next frame, so several changes in one frame produce a single save.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Audio;

namespace Dravidor.DrariRia.Management
{
    public class SettingsManager : MonoBehaviour
    {
        public enum Language
        {
            English,
            Norwegian
        }

        [System.Serializable]
        public class LanguageEvent : UnityEvent<Language> { }

        [System.Serializable]
        public class MusicEvent : UnityEvent<bool> { }

        [System.Serializable]
        public class SfxEvent : UnityEvent<bool> { }

        /// <summary>
        /// Language is stored as the enum's integer value; music and sfx are stored as 1 or 0.
        /// </summary>
        [SerializeField]
        private string _prefsKeyForLanguage = "LANGUAGE";
        [SerializeField]
        private string _prefsKeyForSfx = "SOUNDFX";
        [SerializeField]
        private string _prefsKeyForMusic = "MUSIC";

        /// <summary>
        /// Names of exposed AudioMixer parameters that the volume levels are written to.
        /// </summary>
        [SerializeField]
        private string _mixerKeyForMusic = "MusicVolume";
        [SerializeField]
        private string _mixerKeyForSfx = "SfxVolume";

        public LanguageEvent onLanguageChanged = new LanguageEvent();
        public MusicEvent onMusicChanged = new MusicEvent();
        public SfxEvent onSfxChanged = new SfxEvent();

        private Language _currentLanguage;

        private bool _prefsChanged;

        private AudioMixer _mixer;

        private bool _musicEnabled = true;
        public bool MusicEnabled
        {
            get { return _musicEnabled; }
            set 
            {
                _musicEnabled = value;

                // 0 dB leaves the group at its set level, while -80 dB is the mixer's floor and
                // effectively mutes it.
                var volume = value ? 0f : -80f;
                _mixer.SetFloat(_mixerKeyForMusic, volume);
                onMusicChanged.Invoke(value);

                _prefsChanged = true;
            }
        }

        private bool _sfxEnabled = true;
        public bool SfxEnabled
        {
            get { return _sfxEnabled; }
            set 
            {
                _sfxEnabled = value;

                var volume = value ? 0f : -80f;
                _mixer.SetFloat(_mixerKeyForSfx, volume);
                onSfxChanged.Invoke(value);

                _prefsChanged = true;
            }
        }

        public Language CurrentLanguage
        {
            get
            {
                return _currentLanguage;
            }

            set
            {
                _currentLanguage = value;

                onLanguageChanged.Invoke(value);

                _prefsChanged = true;
            }
        }

        private void Awake()
        {
            _mixer = GameManager.Instance.MainMixer;

            var language = PlayerPrefs.GetInt(_prefsKeyForLanguage, (int)Language.English);
            // A stored integer outside the enum, such as 5, falls back to English.
            if(!System.Enum.IsDefined(typeof(Language), language))
            {
                language = (int)Language.English;
            }
            _currentLanguage = (Language)language;

            var music = PlayerPrefs.GetInt(_prefsKeyForMusic, 1);
            // Any stored value other than 1 counts as disabled.
            _musicEnabled = (music == 1);

            var sfx = PlayerPrefs.GetInt(_prefsKeyForSfx, 1);
            _sfxEnabled = (sfx == 1);
        }

        private void Start()
        {
            var music = _musicEnabled ? 0f : -80f;
            var sfx = _sfxEnabled ? 0f : -80f;
            _mixer.SetFloat(_mixerKeyForMusic, music);
            _mixer.SetFloat(_mixerKeyForSfx, sfx);

            // Runs in Start, after the Awake of objects loaded together, so listeners subscribed
            // in their Awake, such as UIManager's icon handlers, receive the loaded values.
            onLanguageChanged.Invoke(_currentLanguage);
            onMusicChanged.Invoke(_musicEnabled);
            onSfxChanged.Invoke(_sfxEnabled);
        }

        private void Update()
        {
            if(_prefsChanged)
            {
                UpdatePrefs();
            }
        }

        private void UpdatePrefs()
        {
            // All three keys are rewritten together, whichever setting changed.
            _prefsChanged = false;

            int music = _musicEnabled ? 1 : 0;
            PlayerPrefs.SetInt(_prefsKeyForMusic, music);

            int sfx = _sfxEnabled ? 1 : 0;
            PlayerPrefs.SetInt(_prefsKeyForSfx, sfx);

            int language = (int)_currentLanguage;
            PlayerPrefs.SetInt(_prefsKeyForLanguage, language);
        }
    }
}
