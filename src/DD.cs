/// <summary>
/// The side of the screen a story step's bottom text is shown on.
/// </summary>
public enum DD
{
	LEFT,
	RIGHT,
	UP,
	DOWN
}
