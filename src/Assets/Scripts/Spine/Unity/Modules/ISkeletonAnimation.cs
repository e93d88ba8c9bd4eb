using UnityEngine;

namespace Spine.Unity {
	/// <summary> Use this interface to retrieve the underlying animated skeleton from a component managed by Unity.</summary>
	public interface ISkeletonAnimation {

		// This nested event signature is specifically formatted for binding via the Editor's Inspector.
		/// <summary> OnUpdateLocal delegate, called before the Skeleton's IK and world space values are resolved (ApplyTransforms).</summary>
		event UpdateBonesDelegate UpdateLocal;
		/// <summary> OnUpdateWorld delegate, called after the Skeleton's IK and world space values are resolved (ApplyTransforms).</summary>
		event UpdateBonesDelegate UpdateWorld;
		/// <summary> OnUpdateComplete delegate, called after the Skeleton's world space values are resolved (ApplyTransforms) and the custom commands are performed.</summary>
		event UpdateBonesDelegate UpdateComplete;

		/// <summary>Warning! For internal use. Use this for CustomMethodOverrideOrder only.
		/// Update mesh, advance skeleton and trigger events, read skeleton + do computations that needs to happen before rendering.</summary>
		/// <seealso cref="MeshGenerator.CustomMethodOverrideOrder"/>.
		void LateUpdate ();

		/// <summary>The internal Skeleton of the attached SkeletonRenderer.</summary>
		Skeleton Skeleton { get; }
	}
}
