/*
 * Target slot for clicked figures; index orders slots, Used marks claimed ones.
 */
using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  public class BoxBehaviour : MonoBehaviour
  {
    public int index;

    public bool Used { get; set; }
  }
}
