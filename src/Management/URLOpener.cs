/*
 * Wraps Application.OpenURL in a public instance method, which UnityEvents wired in the inspector
 * can call with a string argument.
 */
using UnityEngine;

namespace Dravidor.DrariRia.Management
{
    public class URLOpener : MonoBehaviour
    {
        public void OpenURL(string url)
        {
            Application.OpenURL(url);
        }
    }
}
