// Stand-in for the UIWidgets plug-in's Notify (plug-in stand-in, see README): keeps the slide-up panels that were freed.
using System.Collections.Generic;
using UnityEngine;

namespace UIWidgets
{
    public class Notify : MonoBehaviour
    {
        static readonly Stack<RectTransform> freeSlides = new Stack<RectTransform>();

        // A SlideUp panel that finished hands itself back here to be used again.
        public static void FreeSlide(RectTransform rect)
        {
            if (rect != null && !freeSlides.Contains(rect)) freeSlides.Push(rect);
        }
    }
}
