using System.Collections.Generic;
using UnityEngine;

namespace MMTM
{
    public static class MyTools
    {
        // depth 0 gives the direct children; each step adds one level deeper.
        public static List<Transform> GetAllChildren(Transform parent, int depth)
        {
            var list = new List<Transform>();
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                list.Add(child);
                if (depth > 0)
                {
                    list.AddRange(GetAllChildren(child, depth - 1));
                }
            }
            return list;
        }
    }
}
