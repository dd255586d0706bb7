// Stand-in for the EasyLayout plug-in's EasyLayout.EasyLayout (plug-in stand-in, see README).
using UnityEngine;

namespace EasyLayout
{
    // Stacks its active children one under another.
    public class EasyLayout : MonoBehaviour
    {
        // Size of the block of active children: the widest one by the sum of their heights.
        public Vector2 BlockSize
        {
            get
            {
                float width = 0f, height = 0f;
                foreach (Transform child in transform)
                {
                    var rect = child as RectTransform;
                    if (rect == null || !child.gameObject.activeSelf) continue;
                    width = Mathf.Max(width, rect.rect.width);
                    height += rect.rect.height;
                }
                return new Vector2(width, height);
            }
        }
    }
}
