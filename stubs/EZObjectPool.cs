// Stand-in for the EZ Object Pools asset (EZObjectPools): a pool of inactive copies of a template object.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public GameObject Template;
        public int PoolSize;
        public bool AutoResize;
        List<GameObject> objects;

        /// <summary>Activates an inactive copy at position; false when none is left and the pool may not grow.</summary>
        public bool TryGetNextObject(Vector3 position, Quaternion rotation, out GameObject obj)
        {
            if (objects == null)
            {
                objects = new List<GameObject>();
                for (int i = 0; i < PoolSize; i++) AddCopy();
            }
            obj = objects.FirstOrDefault(o => o != null && !o.activeSelf);
            if (obj == null && AutoResize) obj = AddCopy();
            if (obj == null) return false;
            obj.transform.position = position;
            obj.SetActive(true);
            return true;
        }

        GameObject AddCopy()
        {
            var copy = Instantiate(Template);
            copy.SetActive(false);
            copy.transform.SetParent(transform);
            objects.Add(copy);
            return copy;
        }
    }
}
