// Stand-in for the Spine runtime (namespace Spine): skeleton data read from a plain-text file, the skeleton
// (skins, bones, slots, tint colour) and the small collection types. Written from what src/ calls.
//
// Skeleton data file (see SkeletonDataAsset): one line per animation
//     name duration [event-name@time[:int]] ...
// e.g. "attack1 0.6 hit@0.3:1 dust@0.5". Blank lines and lines starting with '#' are skipped. An optional line
// "size WIDTH HEIGHT" sets SkeletonData.width/height. Numbers use '.' as decimal point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Spine
{
	// A list that hands out its backing array, as Spine's callers expect.
	public class ExposedList<T> : IEnumerable<T>
	{
		public T[] Items;
		public int Count;

		public ExposedList() : this(4) { }
		public ExposedList(int capacity) { Items = new T[Math.Max(capacity, 1)]; }

		public T this[int index] { get { return Items[index]; } set { Items[index] = value; } }

		public void Add(T item)
		{
			if (Count == Items.Length) Array.Resize(ref Items, Items.Length * 2);
			Items[Count++] = item;
		}

		public void Clear()
		{
			Array.Clear(Items, 0, Count);
			Count = 0;
		}

		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 0; i < Count; i++) yield return Items[i];
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class EventData
	{
		public EventData(string name) { Name = name; }
		public string Name { get; private set; }
		public int Int;
		public float Float;
		public string String;
		public override string ToString() { return Name; }
	}

	public class Event
	{
		public Event(float time, EventData data)
		{
			Time = time;
			Data = data;
			Int = data.Int;
			Float = data.Float;
			String = data.String;
		}
		public EventData Data { get; private set; }
		public float Time { get; private set; }
		public int Int;
		public float Float;
		public string String;
		public override string ToString() { return Data.Name; }
	}

	// The events of one animation at their times; Apply adds those in (lastTime, time].
	public class EventTimeline : Timeline
	{
		public readonly List<Event> Events = new List<Event>();

		public void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha)
		{
			foreach (Event e in Events)
				if (e.Time > lastTime && e.Time <= time)
					firedEvents.Add(e);
		}
	}

	public class Animation
	{
		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
			Timelines = new ExposedList<Timeline>();
			Timelines.Add(EventTimeline);
		}
		public string Name { get; private set; }
		public float Duration;
		public ExposedList<Timeline> Timelines { get; private set; }
		internal readonly EventTimeline EventTimeline = new EventTimeline();

		// Adds to 'events' the events passed from lastTime (exclusive; -1 on a track entry's first step) to time
		// (inclusive), in track time: a looping animation fires its events again in each loop.
		public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events)
		{
			if (!loop || Duration <= 0f)
			{
				foreach (Timeline t in Timelines) t.Apply(skeleton, lastTime, Math.Min(time, Duration), events, 1f);
				return;
			}
			for (int cycle = lastTime < 0f ? 0 : (int)(lastTime / Duration); cycle <= (int)(time / Duration); cycle++)
				foreach (Timeline t in Timelines)
					t.Apply(skeleton, lastTime - cycle * Duration, time - cycle * Duration, events, 1f);
		}

		public override string ToString() { return Name; }
	}

	public class Skin
	{
		public Skin(string name) { Name = name; }
		public string Name { get; private set; }
		public override string ToString() { return Name; }
	}

	public class Bone
	{
		public Bone(string name, Skeleton skeleton) { Name = name; Skeleton = skeleton; SetToSetupPose(); }
		public string Name { get; private set; }
		public Skeleton Skeleton { get; private set; }
		public float x, y, rotation, scaleX, scaleY;

		/// <summary>
		/// Setup pose here is always position 0, rotation 0 and scale 1. Spine takes it from the
		/// bone's data.
		/// </summary>
		public void SetToSetupPose() { x = y = rotation = 0f; scaleX = scaleY = 1f; }
		public override string ToString() { return Name; }
	}

	public class Slot
	{
		public Slot(string name, Bone bone) { Name = name; Bone = bone; SetToSetupPose(); }
		public string Name { get; private set; }
		public Bone Bone { get; private set; }
		public float r, g, b, a;

		public void SetToSetupPose() { r = g = b = a = 1f; }
		public override string ToString() { return Name; }
	}

	public class AtlasPage
	{
		public string name;
		public TextureWrap uWrap = TextureWrap.ClampToEdge, vWrap = TextureWrap.ClampToEdge;
		public object rendererObject;
		public int width, height;
	}

	public class SkeletonData
	{
		public SkeletonData(string name) { Name = name; }
		public string Name { get; private set; }
		public float width, height;
		public readonly ExposedList<Animation> Animations = new ExposedList<Animation>();
		public readonly ExposedList<Skin> Skins = new ExposedList<Skin>();
		public Skin DefaultSkin;

		public Animation FindAnimation(string name)
		{
			foreach (Animation a in Animations) if (a.Name == name) return a;
			return null;
		}

		public Skin FindSkin(string name)
		{
			foreach (Skin s in Skins) if (s.Name == name) return s;
			return null;
		}

		public static SkeletonData Parse(string name, string text)
		{
			SkeletonData data = new SkeletonData(name);
			data.DefaultSkin = new Skin("default");
			data.Skins.Add(data.DefaultSkin);
			foreach (string raw in (text ?? "").Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line[0] == '#') continue;
				string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts[0] == "size" && parts.Length >= 3)
				{
					data.width = Num(parts[1]);
					data.height = Num(parts[2]);
					continue;
				}
				Animation anim = new Animation(parts[0], parts.Length > 1 ? Math.Max(0f, Num(parts[1])) : AnimationState.UnknownAnimationDuration);
				for (int i = 2; i < parts.Length; i++)
				{
					// event-name@time[:int]
					int at = parts[i].LastIndexOf('@');
					if (at <= 0) throw new FormatException("Skeleton data " + name + ": bad event '" + parts[i] + "'");
					string rest = parts[i].Substring(at + 1);
					EventData ed = new EventData(parts[i].Substring(0, at));
					int colon = rest.IndexOf(':');
					if (colon >= 0)
					{
						ed.Int = int.Parse(rest.Substring(colon + 1), CultureInfo.InvariantCulture);
						rest = rest.Substring(0, colon);
					}
					anim.EventTimeline.Events.Add(new Event(Num(rest), ed));
				}
				anim.EventTimeline.Events.Sort((p, q) => p.Time.CompareTo(q.Time));
				data.Animations.Add(anim);
			}
			return data;
		}

		static float Num(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }
	}

	public class Skeleton
	{
		public Skeleton(SkeletonData data)
		{
			this.data = data;
			// Spine leaves skin null until one is set and accepts a null skin. This stub starts on
			// DefaultSkin and turns null into it.
			skin = data.DefaultSkin;
			SetToSetupPose();
		}

		public SkeletonData data;
		public SkeletonData Data { get { return data; } }
		public Skin skin;
		public Skin Skin { get { return skin; } set { SetSkin(value); } }
		public readonly ExposedList<Bone> Bones = new ExposedList<Bone>();
		public readonly ExposedList<Slot> Slots = new ExposedList<Slot>();
		public float r = 1f, g = 1f, b = 1f, a = 1f, x, y;
		public bool flipX, flipY;

		// The data names no skins: any skin name is accepted (and added to the data) so that every skin the game
		// sets exists.
		public void SetSkin(string skinName)
		{
			// Spine's runtime throws ArgumentException for an unknown skin name. Here the name is
			// added instead.
			Skin s = data.FindSkin(skinName);
			if (s == null)
			{
				s = new Skin(skinName);
				data.Skins.Add(s);
			}
			SetSkin(s);
		}

		public void SetSkin(Skin newSkin) { skin = newSkin ?? data.DefaultSkin; }

		// Bones and slots are not in the data: the first look-up of a name creates it in its setup pose.
		public Bone FindBone(string boneName)
		{
			foreach (Bone bone in Bones) if (bone.Name == boneName) return bone;
			// Spine's runtime returns null for an unknown bone, but this stub never does.
			Bone created = new Bone(boneName, this);
			Bones.Add(created);
			return created;
		}

		public Slot FindSlot(string slotName)
		{
			foreach (Slot slot in Slots) if (slot.Name == slotName) return slot;
			// Spine returns null for an unknown slot. Here the new slot hangs on a "root" bone,
			// which is itself created on first use.
			Slot created = new Slot(slotName, FindBone("root"));
			Slots.Add(created);
			return created;
		}

		public void SetToSetupPose()
		{
			SetBonesToSetupPose();
			SetSlotsToSetupPose();
		}

		public void SetBonesToSetupPose() { foreach (Bone bone in Bones) bone.SetToSetupPose(); }
		public void SetSlotsToSetupPose() { foreach (Slot slot in Slots) slot.SetToSetupPose(); }
	}
}
