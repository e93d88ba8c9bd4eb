// Stand-in for Spine's Unity runtime (namespace Spine.Unity): SkeletonDataAsset, SkeletonRenderer and
// SkeletonAnimation. Written from what src/ calls; implements the Spine.Unity interfaces that src/ holds.
//
// A SkeletonDataAsset is the plain-text file Resources/<path>.skeleton (format: see SkeletonData.cs), which
// Resources.Load(path) gives (with or without a type), e.g. Resources/Spine/Hero/hero_SkeletonData.skeleton for
// "Spine/Hero/hero_SkeletonData". A prefab names it in SkeletonAnimation's field `skeletonDataAsset`. An asset
// without a file (a blank one), or no asset: every animation lasts 1 s with no events.
using System.IO;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonDataAsset : Object
	{
		public const string FileExtension = ".skeleton";

		SkeletonData data;

		[ResourceLoader(FileExtension)]
		static Object Load(string file)
		{
			SkeletonDataAsset asset = new SkeletonDataAsset();
			string name = Path.GetFileNameWithoutExtension(file);
			asset.name = name;
			asset.data = SkeletonData.Parse(name, File.ReadAllText(file));
			return asset;
		}

		public SkeletonData GetSkeletonData(bool quiet)
		{
			// With no skeleton file, Spine's asset logs an error and returns null. This stub only
			// warns and caches empty data, so it never returns null.
			if (data == null)
			{
				if (!quiet) Debug.LogWarning("Spine: no skeleton data file for '" + name + "'");
				data = SkeletonData.Parse(name, "");
			}
			return data;
		}
	}

	public class SkeletonRenderer : MonoBehaviour, ISkeletonComponent
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName = "default";
		[System.NonSerialized] public bool valid;

		[System.NonSerialized] Skeleton _skeleton;

		public Skeleton skeleton
		{
			get { if (!valid) Initialize(false); return _skeleton; }
			set { _skeleton = value; }
		}
		public Skeleton Skeleton { get { return skeleton; } }
		public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

		// Builds the skeleton from the data asset (again when overwrite is true), with initialSkinName.
		public virtual void Initialize(bool overwrite)
		{
			if (valid && !overwrite) return;
			valid = true;
			SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;
			_skeleton = new Skeleton(data ?? new SkeletonData(""));
			if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") _skeleton.SetSkin(initialSkinName);
		}

		public virtual void Awake() { Initialize(false); }

		// Nothing is drawn.
		public virtual void LateUpdate() { }
	}

	public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation, IAnimationStateComponent
	{
		public bool loop;
		public float timeScale = 1f;
		// The animation started by Initialize (track 0, with `loop`).
		[SerializeField] string _animationName;

		[System.NonSerialized] Spine.AnimationState _state;

		public Spine.AnimationState state { get { if (!valid) Initialize(false); return _state; } }
		public Spine.AnimationState AnimationState { get { return state; } }

		public event UpdateBonesDelegate UpdateLocal;
		public event UpdateBonesDelegate UpdateWorld;
		public event UpdateBonesDelegate UpdateComplete;

		// The animation on track 0. Setting a name other than the one playing starts it with `loop` (setting the
		// playing one changes nothing); null or "" clears the track.
		public string AnimationName
		{
			get
			{
				TrackEntry entry = valid ? _state.GetCurrent(0) : null;
				return entry != null ? entry.Animation.Name : _animationName;
			}
			set
			{
				if (valid && value == AnimationName && _state.GetCurrent(0) != null) return;
				_animationName = value;
				if (!valid) return;
				if (string.IsNullOrEmpty(value)) _state.ClearTrack(0);
				else _state.SetAnimation(0, value, loop);
			}
		}

		// A new skeleton and a new AnimationState (handlers added to the old state are not carried over).
		public override void Initialize(bool overwrite)
		{
			if (valid && !overwrite) return;
			base.Initialize(true);
			_state = new Spine.AnimationState(skeleton.Data);
			if (!string.IsNullOrEmpty(_animationName)) _state.SetAnimation(0, _animationName, loop);
		}

		// One frame of animation: Time.deltaTime * timeScale.
		public virtual void Update()
		{
			state.Update(Time.deltaTime * timeScale);
			_state.Apply(skeleton);
			if (UpdateLocal != null) UpdateLocal(this);
			if (UpdateWorld != null) UpdateWorld(this);
			if (UpdateComplete != null) UpdateComplete(this);
		}
	}
}
