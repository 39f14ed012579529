/*
 * Sets a UI Text's content to an English or Norwegian string matching SettingsManager's current
 * language. Start fetches the Text component, applies the current language immediately and
 * subscribes to later changes through onLanguageChanged.
 */
using Dravidor.DrariRia.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Dravidor.DrariRia.i18n
{
	[RequireComponent(typeof(Text))]
	public class TranslateUIText : MonoBehaviour {
	
		[SerializeField]
		private string _englishText;
		
		[SerializeField]
		private string _norwegianText;
		
		private Text _text;
        private void Start()
		{
	        _text = GetComponent<Text>();
          
			var settings = GameManager.Instance.Settings;
			OnLanguageChanged(settings.CurrentLanguage);
			settings.onLanguageChanged.AddListener(OnLanguageChanged);
		}
        
        private void OnLanguageChanged(SettingsManager.Language language)
		{
			switch(language)
			{
				case SettingsManager.Language.English:
				// Values other than Norwegian fall back to the English text.
				default:
					_text.text = _englishText;
					break;
					
				case SettingsManager.Language.Norwegian:
					_text.text = _norwegianText;
					break;
			}
		}
	}
}
