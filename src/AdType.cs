/// <summary>
/// The kinds of ad the ad network is asked for.
/// </summary>
public enum AdType
{
	Banner
}
