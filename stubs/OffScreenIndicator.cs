// Stand-in for Greyman's OffScreenIndicator: keeps the (target, id) pairs that the arrows would
// point at. Drawing the arrows is the renderer's and is not rebuilt.
using System.Collections.Generic;
using UnityEngine;

namespace Greyman
{
    public class OffScreenIndicator : MonoBehaviour
    {
        public List<(Transform target, int id)> indicators = new List<(Transform, int)>();

        public void AddIndicator(Transform target, int indicatorID) => indicators.Add((target, indicatorID));
        public void RemoveIndicator(Transform target) => indicators.RemoveAll(i => i.target == target);
        public void RemoveIndicatorType(int indicatorID) => indicators.RemoveAll(i => i.id == indicatorID);
        public void RemoveAll() => indicators.Clear();
    }
}
