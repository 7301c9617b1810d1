namespace TelraTia.VideoResources
{
  /// <summary>
  /// A class to represent a video resource that lives on a web server.
  /// </summary>
  public abstract class HTTPVideoResource : VideoResource
  {
      /// <summary>
      /// The URL for the video and audio.
      /// </summary>
      public string URL => GetURL();

      /// <summary>
      /// Gets the URL for the resource.
      /// </summary>
      /// <returns>The URL.</returns>
      protected abstract string GetURL();
  }
}
