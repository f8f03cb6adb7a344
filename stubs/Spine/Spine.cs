// Stand-in for the Spine runtime: Skeleton, SkeletonData, Skin and the old two-argument AnimationState; with blank art every animation lasts one second.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		const float Duration = 1f;

		string mName;
		float mTime;

		public void SetAnimation(string animationName, bool loop)
		{
			mName = animationName;
			mTime = 0f;
		}

		// True once the current animation has played through (a looping one, after its first pass).
		public bool IsComplete()
		{
			return mName == null || mTime >= Duration;
		}

		internal void Update(float delta)
		{
			if (mName != null)
			{
				mTime += delta;
			}
		}
	}

	public class Skeleton
	{
		public Skeleton(SkeletonData data)
		{
			Data = data;
			A = 1f;
		}

		public SkeletonData Data { get; private set; }
		public float A { get; set; }

		public void SetSkin(string skinName)
		{
			if (Data.FindSkin(skinName) == null)
			{
				throw new System.ArgumentException("Skin not found: " + skinName);
			}
		}

		public void SetSkin(Skin skin)
		{
		}

		public void SetToSetupPose()
		{
		}

		public void SetSlotsToSetupPose()
		{
		}
	}

	public class SkeletonData
	{
		readonly SkeletonAnimation mOwner;
		readonly List<Skin> mSkins = new List<Skin>();

		internal SkeletonData(SkeletonAnimation owner)
		{
			mOwner = owner;
		}

		// The owner's skin names, kept in their order.
		public List<Skin> Skins
		{
			get
			{
				List<string> names = mOwner.skinNames;
				bool same = names.Count == mSkins.Count;
				for (int i = 0; same && i < names.Count; i++)
				{
					same = mSkins[i].Name == names[i];
				}
				if (!same)
				{
					mSkins.Clear();
					foreach (string name in names)
					{
						mSkins.Add(new Skin(name));
					}
				}
				return mSkins;
			}
		}

		public Skin FindSkin(string skinName)
		{
			foreach (Skin skin in Skins)
			{
				if (skin.Name == skinName)
				{
					return skin;
				}
			}
			return null;
		}
	}

	public class Skin
	{
		public Skin(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
