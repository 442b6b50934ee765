/*
 * Keeps a list of target transforms, adding one per AddIndicator call and dropping destroyed ones
 * every frame through Unity's null check.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OffScreenStuff
{
    public class OffScreenIndicator : MonoBehaviour
    {
        public List<Transform> targets = new List<Transform>();

        public void AddIndicator(Transform target, int indicatorType)
        {
            targets.Add(target);
        }

        void Update()
        {
            targets.RemoveAll(t => !t);
        }
    }
}
