/*
 * Declares an empty component with no behaviour of its own.
 */
using UnityEngine;

namespace Dravidor.DrariRia.Management
{
  public class DisableForEvrevex : MonoBehaviour
  {
  }
}
