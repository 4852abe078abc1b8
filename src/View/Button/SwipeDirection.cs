namespace Velrania.Lib.View.Button
{
    /// <summary>
    /// The direction of a swipe.
    /// </summary>
    public enum SwipeDirection
    {
        LEFT,
        RIGHT,
        UP,
        DOWN
    }
}
