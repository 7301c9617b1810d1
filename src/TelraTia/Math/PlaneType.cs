namespace TelraTia.Math
{
    /// <summary>
    /// The plane a point is projected onto, named by the two axes it keeps.
    /// </summary>
    public enum PlaneType
    {
        XY,
        XZ,
        YZ
    }
}
