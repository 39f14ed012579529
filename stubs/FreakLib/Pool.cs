// Stand-in for the FreakLib helper library's object pool, written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace FreakLib.Pooling
{
    public static class Pool
    {
        private static readonly Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();

        /// <summary>
        /// Takes an inactive copy of the prefab from its pool, or makes a new one, and activates it.
        /// </summary>
        public static GameObject Borrow(GameObject prefab)
        {
            if (!_pools.TryGetValue(prefab, out List<GameObject> pool))
            {
                pool = new List<GameObject>();
                _pools[prefab] = pool;
            }

            GameObject copy = pool.Find(c => c != null && !c.activeSelf);

            if (copy == null)
            {
                copy = Object.Instantiate(prefab);
                pool.Add(copy);
            }

            copy.SetActive(true);
            return copy;
        }
    }
}
