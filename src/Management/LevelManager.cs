/*
 * Runs the child LevelBehaviour components as an ordered sequence, with one level object active at
 * a time and each started with the shared figure sprites and Fader. NextLevel hides the current
 * level and starts the next one. Past the last level it instead plays the completion sound and
 * completes the simulation. When the wrong-attempts count reaches zero, Die takes a life; unless
 * no lives remain, it animates the life-lost graphic and restarts the current level.
 */
using Dravidor.DrariRia.Game;
using FreakLib.Pooling;
using System.Collections;
using UnityEngine;

namespace Dravidor.DrariRia.Management
{
    public class LevelManager : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] _figures;
        [SerializeField]
        private GameObject _looseLifeGfx;

        private LevelBehaviour[] _levels;
        private int _currentLevel;
        private Fader _levelFader;

        public LevelBehaviour CurrentLevel
        {
            // Valid only while the index is in range; once NextLevel passes the last level, the
            // index equals Levels.Length.
            get { return Levels[_currentLevel]; }
        }

        private LevelBehaviour[] Levels
        {
            get
            {
                if(_levels == null)
                {
                    // Cached on first use. Passing true includes inactive children, and their
                    // hierarchy order sets the play order.
                    _levels = GetComponentsInChildren<LevelBehaviour>(true);
                }
                return _levels;
            }
        }
		
		private Fader LevelFader
		{
			get
			{
				if(_levelFader == null)
				{
					_levelFader = GetComponentInChildren<Fader>(true);
				}
				return _levelFader;
			}
		}
		
		private void Start()
		{
			GameManager.Instance.Score.onWrongAttempts.AddListener(
				(attempts) => 
				{
					// Only reaching zero wrong attempts left costs a life.
					if(attempts == 0)
					{
						StartCoroutine(Die());
					}
				}
				);
		}
		
		public void StartFirstLevel()
		{
			_looseLifeGfx.SetActive(false);
			
			foreach(var level in Levels)
			{
				level.gameObject.SetActive(false);
			}
			
			_currentLevel = 0;
			
			Levels[0].StartLevel(_figures, LevelFader);
			
			Levels[0].gameObject.SetActive(true);
		}

		public void NextLevel()
		{
			Levels[_currentLevel].gameObject.SetActive(false);
			
			_currentLevel += 1;
			
			// With 3 levels, calling this at index 2 moves the index to 3 and ends the game here.
			if(_currentLevel >= Levels.Length)
			{
				Pool.Borrow(GameManager.Instance.GameResources.gameCompletedSfxPrefab);
				
				GameManager.Instance.CompleteSimulation();
				
				return;
			}
			
			Levels[_currentLevel].StartLevel(_figures, LevelFader);
			
			Levels[_currentLevel].gameObject.SetActive(true);
		}
		
		public bool HasNextLevel()
		{
			// With 3 levels, index 1 gives 2 < 3, which is true; index 2 gives false.
			return _currentLevel + 1 < Levels.Length;
		}

		public void RestartLevel()
		{
			_looseLifeGfx.SetActive(false);
			
			Levels[_currentLevel].gameObject.SetActive(false);
			
			Levels[_currentLevel].StartLevel(_figures, LevelFader);
			
			Levels[_currentLevel].gameObject.SetActive(true);
		}
		
		public IEnumerator Die()
		{
			GameManager.Instance.Score.LivesLeft -= 1;
			
			// When the last life is gone, the coroutine ends here and the level is not restarted.
			if(GameManager.Instance.Score.LivesLeft == 0)
			{
				yield break;
			}
			
			Pool.Borrow(GameManager.Instance.GameResources.levelFailedSfxPrefab);
			
			_looseLifeGfx.transform.localScale = Vector3.zero;
			_looseLifeGfx.SetActive(true);
			
			float timer = 0.0f;
			float duration = 0.5f;
			
			while(timer < duration)
			{
				// Timer advances only after each frame's yield, so the first frame shows scale 0.
				// For example, 0.25 s in, t is 0.5 and so is the scale.
				var t = timer / duration;
				
				var s = Vector3.Lerp(Vector3.zero, Vector3.one, t);
				
				_looseLifeGfx.transform.localScale = s;
				
				yield return null;
				
				timer += Time.deltaTime;
			}
			
			// The loop exits with t still below 1, so the full scale is set exactly here.
			_looseLifeGfx.transform.localScale = Vector3.one;

			yield return new WaitForSeconds(4f);

			RestartLevel();
		}
    }
}
