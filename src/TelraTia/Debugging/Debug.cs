namespace TelraTia.Debugging
{
    /// <summary>
    /// The framework's tagged logger under its namespace's name: the same as Debudge.
    /// </summary>
    public class Debug : Debudge
    {
    }
}
