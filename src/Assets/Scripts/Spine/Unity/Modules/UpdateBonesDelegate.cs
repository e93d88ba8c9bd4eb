using UnityEngine;

namespace Spine.Unity {
	/// <summary> Unity update signature used by Spine's ISkeletonAnimation interface and AnimatedSkeletonComponentRenderer.</summary>
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animatedSkeletonComponent);
}
