/*
 * Names four blend modes, numbered in declared order from normal (0) to screen (3).
 */
namespace Spine
{
	public enum BlendMode
	{
		normal,
		additive,
		multiply,
		screen
	}
}
