/*
 * Picks one of three spacing modes: Length is 0, Fixed is 1 and Percent is 2.
 */
namespace Spine
{
	public enum SpacingMode
	{
		Length,
		Fixed,
		Percent
	}
}
