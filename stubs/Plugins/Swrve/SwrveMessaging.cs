// Stand-in for the Swrve SDK's in-app message types (namespace Swrve.Messaging) that the game's
// message listener implements. Not served by any registry. The SDK stand-in (SwrveComponent.cs)
// shows and dismisses messages.
namespace Swrve.Messaging
{
    /// <summary>Told when an in-app message shows, on each frame while it shows, and when it is dismissed.</summary>
    public interface ISwrveMessageListener
    {
        void OnShow(SwrveMessageFormat format);

        void OnShowing(SwrveMessageFormat format);

        void OnDismiss(SwrveMessageFormat format);
    }

    /// <summary>The layout of an in-app message; listeners only receive it.</summary>
    public class SwrveMessageFormat
    {
    }
}
