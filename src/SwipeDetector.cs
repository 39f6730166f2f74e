using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Reads swipes from the mouse, which a phone's touch drives: pressed, then released at least
    /// minSwipeDistance pixels away, gives the dominant direction; up the screen is Top.
    /// </summary>
    public class SwipeDetector : MonoBehaviour, IInputDetector
    {
        public float minSwipeDistance = 50;
        bool pressed;
        Vector3 startPosition;

        public InputDirection? DetectInputDirection()
        {
            if (Input.GetMouseButtonDown(0))
            {
                pressed = true;
                startPosition = Input.mousePosition;
            }

            if (!pressed || !Input.GetMouseButtonUp(0))
                return null;

            pressed = false;
            Vector3 swipe = Input.mousePosition - startPosition;
            if (swipe.magnitude < minSwipeDistance)
                return null;

            if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                return swipe.x > 0 ? InputDirection.Right : InputDirection.Left;
            return swipe.y > 0 ? InputDirection.Top : InputDirection.Bottom;
        }
    }
}
