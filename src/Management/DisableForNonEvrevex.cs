/*
 * Deactivates its GameObject immediately whenever this component becomes enabled, including at
 * activation.
 */
using UnityEngine;

namespace Dravidor.DrariRia.Management
{
    public class DisableForNonEvrevex : MonoBehaviour
    {
        private void OnEnable()
        {
            gameObject.SetActive (false);
        }
    }
}
