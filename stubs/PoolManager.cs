// Stand-in for Pool Manager (PathologicalGames): pools by name; Despawn hands an object back to its pool.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        void Awake() => PoolManager.Pools[poolName] = this;
        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
        }
    }
}
