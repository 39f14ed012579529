/*
 * Holds inspector-assigned sprites and sound-effect prefabs in public fields for other components
 * to read. It has no behaviour of its own.
 */
using UnityEngine;

namespace Dravidor.DrariRia.Management
{
    public class ResourceLocator : MonoBehaviour
    {
        public Sprite checkmarkCorrect;
        public Sprite checkmarkWrong;
        public Sprite[] backgrounds;

        public GameObject clickSfxPrefab;
        public GameObject correctClickSfxPrefab;
        public GameObject wrongClickSfxPrefab;
        public GameObject levelCompleteSfxPrefab;
        public GameObject levelFailedSfxPrefab;
        public GameObject gameOverSfxPrefab;
        public GameObject gameCompletedSfxPrefab;
    }
}
