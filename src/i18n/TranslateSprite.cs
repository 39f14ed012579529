/*
 * Switches a SpriteRenderer between an English and a Norwegian sprite to follow SettingsManager's
 * current language. The renderer is fetched in Awake, so it is set before Start applies the
 * current language once and subscribes to later changes. Any language other than Norwegian shows
 * the English sprite.
 */
using Dravidor.DrariRia.Management;
using UnityEngine;

namespace Dravidor.DrariRia.i18n
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class TranslateSprite : MonoBehaviour
	{
		[SerializeField]
		private Sprite _englishSprite;
		
		[SerializeField]
		private Sprite _norwegianSprite;
		
		private SpriteRenderer _renderer;
		
        private void Awake()
        {
            _renderer = GetComponent<SpriteRenderer>();
        }

		private void Start()
		{
			var settings = GameManager.Instance.Settings;
			OnLanguageChanged(settings.CurrentLanguage);
			settings.onLanguageChanged.AddListener(OnLanguageChanged);
		}
		
		private void OnLanguageChanged(SettingsManager.Language language)
		{
			switch(language)
			{
				case SettingsManager.Language.English:
				default:
					_renderer.sprite = _englishSprite;
					break;
					
				case SettingsManager.Language.Norwegian:
					_renderer.sprite = _norwegianSprite;
					break;
			}
		}
	}
}
