// Stand-in for Lean Touch (Lean.Touch): finger taps and swipes, raised by the host's `tap` and `swipe x y`.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 SwipeScreenDelta;
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerTap;
        public static event Action<LeanFinger> OnFingerSwipe;

        public static void Tap()
        {
            if (OnFingerTap != null)
            {
                OnFingerTap(new LeanFinger());
            }
        }

        public static void Swipe(Vector2 delta)
        {
            if (OnFingerSwipe != null)
            {
                OnFingerSwipe(new LeanFinger { SwipeScreenDelta = delta });
            }
        }
    }
}
