namespace Assets.Scripts
{
    public enum InputDirection { Left, Right, Top, Bottom }

    public interface IInputDetector
    {
        /// <summary>
        /// Called once a frame; the direction of a finished swipe, else null.
        /// </summary>
        InputDirection? DetectInputDirection();
    }
}
