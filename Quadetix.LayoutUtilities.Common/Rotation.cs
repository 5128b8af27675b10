namespace Quadetix.LayoutUtilities.Common
{
    /// <summary>
    /// Quarter turns of a layout element; the values are consecutive integers.
    /// </summary>
    public enum Rotation
    {
        R000,
        R090,
        R180,
        R270,
    }
}
