// Stand-in for DOTween Pro's DG.Tweening.DOTweenPath: only its waypoint list.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
    }
}
