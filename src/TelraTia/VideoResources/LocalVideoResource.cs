namespace TelraTia.VideoResources
{
  /// <summary>
  /// A video resource that lives on the disk.
  /// </summary>
  public abstract class LocalVideoResource : VideoResource
  {
      /// <summary>
      /// The file path for the audio of the video (.mp3).
      /// </summary>
      public string AudioFilePath => GetAudioPath();

      /// <summary>
      /// The file path for the video (.mov).
      /// </summary>
      public string VideoFilePath => GetVideoPath();

      /// <summary>
      /// Gets the audio path.
      /// </summary>
      /// <returns>The audio path.</returns>
      protected abstract string GetAudioPath();

      /// <summary>
      /// Gets the video path.
      /// </summary>
      /// <returns>The video path.</returns>
      protected abstract string GetVideoPath();
  }
}
