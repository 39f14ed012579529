/*
 * Swaps a UI Image's sprite between English and Norwegian versions to follow SettingsManager's
 * current language. Start fetches the Image, applies the current language immediately and then
 * subscribes, so both the initial state and later changes are shown.
 */
using Dravidor.DrariRia.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Dravidor.DrariRia.i18n
{
	[RequireComponent(typeof(Image))]
	public class TranslateUIImage : MonoBehaviour
	{
		[SerializeField]
		private Sprite _englishSprite;
		
		[SerializeField]
		private Sprite _norwegianSprite;
		
		private Image _image;

		private void Start()
		{
	        _image = GetComponent<Image>();
			var settings = GameManager.Instance.Settings;
			OnLanguageChanged(settings.CurrentLanguage);
			settings.onLanguageChanged.AddListener(OnLanguageChanged);
		}
		
		private void OnLanguageChanged(SettingsManager.Language language)
		{
			switch(language)
			{
				case SettingsManager.Language.English:
				// Values other than Norwegian fall back to the English sprite.
				default:
					_image.sprite = _englishSprite;
					break;
					
				case SettingsManager.Language.Norwegian:
					_image.sprite = _norwegianSprite;
					break;
			}
		}
	}
}
