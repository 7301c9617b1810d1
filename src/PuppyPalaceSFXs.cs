/// <summary>
/// Sound effect names: AudioManager tracks a playing effect under the last segment of its path.
/// </summary>
public static class PuppyPalaceSFXs
{
	/// <summary>
	/// "Toys/PP_SFX_Toys_Stick_Throw" gives "PP_SFX_Toys_Stick_Throw".
	/// </summary>
	public static string GetSFXName(string path)
	{
		return path.Substring(path.LastIndexOf('/') + 1);
	}
}
