namespace TelraTia.NativeUtilities.NativeWebView
{
    /// <summary>
    /// An option of the web view that the player can use, by type; CallbackHandler.User calls back
    /// the game by it.
    /// </summary>
    public class NativeWebViewOption
    {
        public enum eType
        {
            CLOSE
        }
    }
}
