/*
 * Sets a TextMesh's text to an English or Norwegian string matching SettingsManager's current
 * language. Start fetches the TextMesh, applies the current language at once and subscribes to
 * later changes, so the text is correct even if the language was set earlier.
 */
using Dravidor.DrariRia.Management;
using UnityEngine;

namespace Dravidor.DrariRia.i18n
{
	[RequireComponent(typeof(TextMesh))]
	public class TranslateTextMesh : MonoBehaviour {
	
		[SerializeField]
		private string _englishString;
		
		[SerializeField]
		private string _norwegianString;
		
		private TextMesh _text;
        private void Start()
		{
	        _text = GetComponent<TextMesh>();
          
			var settings = GameManager.Instance.Settings;
			OnLanguageChanged(settings.CurrentLanguage);
			settings.onLanguageChanged.AddListener(OnLanguageChanged);
		}
        
        private void OnLanguageChanged(SettingsManager.Language language)
		{
			switch(language)
			{
				case SettingsManager.Language.English:
				// Values other than Norwegian fall back to English.
				default:
					_text.text = _englishString;
					break;
					
				case SettingsManager.Language.Norwegian:
					_text.text = _norwegianString;
					break;
			}
		}
	}
}
