namespace Velrania.Lib.View.Button
{
    /// <summary>
    /// Which way a dialog button moves.
    /// </summary>
    public enum PageNextOrPrevious
    {
        NEXT,
        PREVIOUS
    }
}
