/*
 * Shows splash logos in sequence on timers and then loads the scene at build index 1. Start
 * activates only _dravidorLogo. The coroutine hides it after _logoDelay seconds, shows _kimsLogo
 * for _kimsLogoDelay seconds, then loads the scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dravidor.DrariRia.Management
{
    public class Loader : MonoBehaviour
    {
        [SerializeField]
        private GameObject _dravidorLogo;
        [SerializeField]
        private GameObject _evrevexLogo;
        [SerializeField]
        private GameObject _kimsLogo;

        [SerializeField]
        private float _logoDelay = 2f;
        [SerializeField]
        private float _kimsLogoDelay = 2f;
        [SerializeField]
        private float _evrevexLogoDelay = 2f;
		
		private void Start()
		{
			StartCoroutine(LoadGameCoroutine());
			
			_dravidorLogo.SetActive(true);
			_evrevexLogo.SetActive(false);
			_kimsLogo.SetActive(false);
		}
		
		private IEnumerator LoadGameCoroutine()
		{
			yield return new WaitForSeconds(_logoDelay);
			_dravidorLogo.SetActive(false);
			
			_kimsLogo.SetActive(true);
			yield return new WaitForSeconds(_kimsLogoDelay);
			_kimsLogo.SetActive(false);
			
			// Loading by index depends on the scene order in the build settings.
			SceneManager.LoadScene(1);
		}
    }
}
