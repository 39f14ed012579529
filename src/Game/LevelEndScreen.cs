/*
 * Optional end screen. Each activation plays its sound from the pool, and ShowEndscreen waits
 * _duration seconds for LevelBehaviour to yield.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  public class LevelEndScreen : MonoBehaviour
  {
    [SerializeField]
    private GameObject _sfxPrefab;
    [SerializeField]
    private float _duration = 1f;

    private void OnEnable()
    {
      FreakLib.Pooling.Pool.Borrow(_sfxPrefab);
    }

    public IEnumerator ShowEndscreen()
    {
      yield return new WaitForSeconds(_duration);
    }
  }
}
