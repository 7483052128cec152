// Stand-in for Spine (spine-unity runtime): SkeletonDataAsset, SkeletonAnimation and the AnimationState/Skeleton it builds; no animation is played.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Animation
	{
		public string Name { get; private set; }
		public Animation(string name) { Name = name; }
	}

	public class TrackEntry
	{
		public Animation Animation { get; internal set; }
	}

	public class AnimationState
	{
		readonly List<TrackEntry> tracks = new List<TrackEntry>();
		internal object owner;   // the component that built it (a copied component must build its own)

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry { Animation = new Animation(animationName) };
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex) { return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null; }
	}

	public class Skin
	{
		public string Name { get; private set; }
		public Skin(string name) { Name = name; }
	}

	public class Skeleton
	{
		public Skin Skin { get; private set; }
		public void SetSkin(string skinName) { Skin = new Skin(skinName); }
	}
}

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject { }

	public class SkeletonAnimation : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public Spine.AnimationState state;
		public Spine.Skeleton skeleton;

		void Awake() { Initialize(false); }

		// Builds a fresh state and skeleton from the data asset (again only when overwrite is set).
		public void Initialize(bool overwrite)
		{
			if (!overwrite && state != null && ReferenceEquals(state.owner, this)) return;
			if (skeletonDataAsset == null) { state = null; skeleton = null; return; }
			state = new Spine.AnimationState { owner = this };
			skeleton = new Spine.Skeleton();
		}
	}
}
