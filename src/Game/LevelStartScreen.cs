/*
 * Empty component that LevelBehaviour finds by type to toggle the start screen.
 */
using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  public class LevelStartScreen : MonoBehaviour
  {
  }
}
