using UnityEngine;

namespace Spine.Unity {
	/// <summary>
	/// Use this interface to get the updatable skeleton from a component managed by Unity. Retrieves from the first available ISkeletonComponent found on the attached GameObject.
	/// Allows you to get the reference out of complex components that rely on it to reside in specific places. 
	/// Example: GraphicsComponents<T>, who's incarnations retrieve a SkeletonRenderer...
	/// </summary>
	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
