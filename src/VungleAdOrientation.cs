/// <summary>
/// Ad orientation choice; AutoRotate is zero, so it is the default.
/// </summary>
public enum VungleAdOrientation
{
	AutoRotate,
	MatchVideo
}
