using System.IO;
using UnityEngine;

namespace TelraTia.VideoResources
{
  /// <summary>
  /// A video resource that lives in <see cref="Application.dataPath" />.
  /// </summary>
  public class AppDataVideoResource : LocalVideoResource
  {
      /// <summary>
      /// Gets the audio path.
      /// </summary>
      /// <returns>The audio path.</returns>
      protected override string GetAudioPath()
      {
          string audioFileName = GetAudioFileName();
          // The audio file sits beside the video under the data folder, with ".mp3" appended, e.g.
          // "intro" gives "<dataPath>/intro.mp3".
          string path = Path.Combine(Application.dataPath, $"{audioFileName}.mp3");
          return path;
      }

      /// <summary>
      /// Gets the video path.
      /// </summary>
      /// <returns>The video path.</returns>
      protected override string GetVideoPath()
      {
          // Names are stored without extension; ".mov" is always appended.
          string videoFileName = m_VideoFileName;
          return Path.Combine(Application.dataPath, $"{videoFileName}.mov");
      }
  }
}
