/*
 * Picks one of three rotate modes: Tangent is 0, Chain is 1 and ChainScale is 2.
 */
namespace Spine
{
	public enum RotateMode
	{
		Tangent,
		Chain,
		ChainScale
	}
}
