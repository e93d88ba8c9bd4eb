// Stand-in for the Spine runtime (namespace Spine): AnimationState plays animations on tracks over the time it is
// given (SkeletonAnimation gives it Time.deltaTime * timeScale each frame) and raises Start, Event, Complete and
// End, on itself and on the TrackEntry. Written from what src/ calls.
using System.Collections.Generic;
using System.Text;

namespace Spine
{
	public delegate void TrackDelegate(AnimationState state, int trackIndex);
	public delegate void TrackEventDelegate(AnimationState state, int trackIndex, Event e);
	public delegate void TrackCompleteDelegate(AnimationState state, int trackIndex, int loopCount);

	public class TrackEntry
	{
		internal TrackEntry next;
		internal bool started;

		public Animation Animation { get; internal set; }
		public bool Loop { get; set; }
		public float Time { get; set; }
		public float LastTime { get; internal set; }
		public float TimeScale { get; set; }
		// Track time of the previous entry at which this queued entry starts.
		public float Delay { get; set; }
		public TrackEntry Next { get { return next; } }

		public event TrackDelegate Start;
		public event TrackDelegate End;
		public event TrackEventDelegate Event;
		public event TrackCompleteDelegate Complete;

		internal void OnStart(AnimationState s, int i) { if (Start != null) Start(s, i); }
		internal void OnEnd(AnimationState s, int i) { if (End != null) End(s, i); }
		internal void OnEvent(AnimationState s, int i, Spine.Event e) { if (Event != null) Event(s, i, e); }
		internal void OnComplete(AnimationState s, int i, int n) { if (Complete != null) Complete(s, i, n); }

		public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
	}

	public class AnimationState
	{
		public const float UnknownAnimationDuration = 1f;

		readonly SkeletonData data;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();
		readonly ExposedList<Spine.Event> fired = new ExposedList<Spine.Event>();

		/// <summary>
		/// Spine's AnimationState is built from AnimationStateData, which holds the mix durations,
		/// and throws on null; this one takes SkeletonData, gives an empty one for null and never
		/// mixes.
		/// </summary>
		public AnimationState(SkeletonData data)
		{
			this.data = data ?? new SkeletonData("");
			TimeScale = 1f;
		}

		public SkeletonData Data { get { return data; } }
		public float TimeScale { get; set; }

		public event TrackDelegate Start;
		public event TrackDelegate End;
		public event TrackEventDelegate Event;
		public event TrackCompleteDelegate Complete;

		// An animation that the data does not have lasts UnknownAnimationDuration with no events.
		Animation Find(string name)
		{
			return data.FindAnimation(name) ?? new Animation(name, UnknownAnimationDuration);
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			// A name the data lacks gives a one-second placeholder here, while Spine's
			// SetAnimation and AddAnimation by name throw an ArgumentException for it.
			return SetAnimation(trackIndex, Find(animationName), loop);
		}

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			TrackEntry entry = NewEntry(animation, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			return AddAnimation(trackIndex, Find(animationName), loop, delay);
		}

		// Queues the animation after the track's last entry; delay <= 0 counts from the end of that entry.
		public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
		{
			TrackEntry entry = NewEntry(animation, loop);
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
			{
				SetCurrent(trackIndex, entry);
				return entry;
			}
			while (last.next != null) last = last.next;
			entry.Delay = delay <= 0f ? last.Animation.Duration + delay : delay;
			last.next = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			TrackEntry current = GetCurrent(trackIndex);
			if (current == null) return;
			tracks[trackIndex] = null;
			current.next = null;
			FireEnd(trackIndex, current);
		}

		public void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
			tracks.Clear();
		}

		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
				if (tracks[i] != null) Advance(i, tracks[i], delta);
		}

		// Poses are not computed; kept for the callers' Update/Apply order.
		public void Apply(Skeleton skeleton) { }

		void Advance(int index, TrackEntry entry, float delta)
		{
			float last = entry.started ? entry.Time : -1f;
			entry.LastTime = entry.Time;
			entry.Time += delta * entry.TimeScale;
			entry.started = true;
			float time = entry.Time, duration = entry.Animation.Duration;

			fired.Clear();
			entry.Animation.Apply(null, last, time, entry.Loop, fired);
			Spine.Event[] events = new Spine.Event[fired.Count];
			System.Array.Copy(fired.Items, events, fired.Count);
			foreach (Spine.Event e in events)
			{
				entry.OnEvent(this, index, e);
				if (Event != null) Event(this, index, e);
				if (GetCurrent(index) != entry) return; // a handler started another animation
			}

			float from = System.Math.Max(last, 0f);
			bool complete;
			int loops;
			if (entry.Loop && duration > 0f)
			{
				loops = (int)(time / duration);
				complete = loops > (int)(from / duration);
			}
			else
			{
				loops = 1;
				complete = last < duration && time >= duration;
			}
			if (complete)
			{
				entry.OnComplete(this, index, loops);
				if (Complete != null) Complete(this, index, loops);
				if (GetCurrent(index) != entry) return;
			}

			TrackEntry next = entry.next;
			if (next != null && time >= next.Delay)
			{
				float rest = entry.TimeScale != 0f ? (time - next.Delay) / entry.TimeScale : 0f;
				// The switch to the queued entry is instant here, with no crossfade such as Spine
				// makes when a mix duration is set between the two animations.
				SetCurrent(index, next);
				if (GetCurrent(index) == next) Advance(index, next, rest);
			}
		}

		TrackEntry NewEntry(Animation animation, bool loop)
		{
			TrackEntry entry = new TrackEntry();
			entry.Animation = animation ?? new Animation("", UnknownAnimationDuration);
			entry.Loop = loop;
			entry.TimeScale = 1f;
			return entry;
		}

		void SetCurrent(int index, TrackEntry entry)
		{
			while (tracks.Count <= index) tracks.Add(null);
			TrackEntry old = tracks[index];
			if (old != null && old != entry)
			{
				old.next = null;
				FireEnd(index, old);
			}
			tracks[index] = entry;
			entry.OnStart(this, index);
			if (Start != null) Start(this, index);
		}

		void FireEnd(int index, TrackEntry entry)
		{
			entry.OnEnd(this, index);
			if (End != null) End(this, index);
		}

		// The names of the animations playing on the tracks, e.g. "attack1" (what the game's listeners switch on).
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (TrackEntry t in tracks)
			{
				if (t == null) continue;
				if (sb.Length > 0) sb.Append(", ");
				sb.Append(t.Animation.Name);
			}
			return sb.ToString();
		}
	}
}
