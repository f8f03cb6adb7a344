// Stand-in for the engine (UnityEngine): Collider, BoxCollider, Renderer, TrailRenderer and ParticleSystem.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		// A disabled collider is not clickable.
		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// World-space box: local size and centre scaled by the transform's lossy scale, rotation ignored.
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 size = Vector3.Scale(LocalSize, scale);
				size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z));
				return new Bounds(transform.position + Vector3.Scale(LocalCenter, scale), size);
			}
		}

		internal virtual Vector3 LocalSize
		{
			get { return Vector3.one; }
		}

		internal virtual Vector3 LocalCenter
		{
			get { return Vector3.zero; }
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField]
		Vector3 m_Size = Vector3.one;
		[SerializeField]
		Vector3 m_Center;

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		internal override Vector3 LocalSize
		{
			get { return m_Size; }
		}

		internal override Vector3 LocalCenter
		{
			get { return m_Center; }
		}
	}

	public class Renderer : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		Material instance;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// This renderer's own copy of its material, made on first use.
		public Material material
		{
			get
			{
				if (instance == null)
				{
					instance = new Material();
				}
				return instance;
			}
		}
	}

	public class TrailRenderer : Renderer
	{
	}

	// Plays from the moment it is made unless playOnAwake is off; time runs on scaled time.
	public class ParticleSystem : Component
	{
		[SerializeField]
		float m_Duration = 5f;
		[SerializeField]
		bool m_PlayOnAwake = true;
		readonly float createdAt = Time.time;
		bool controlled;
		bool playing;
		float startedAt;

		public float duration
		{
			get { return m_Duration; }
			set { m_Duration = value; }
		}

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		bool Running
		{
			get { return controlled ? playing : m_PlayOnAwake; }
		}

		float Elapsed
		{
			get { return Time.time - (controlled ? startedAt : createdAt); }
		}

		// Seconds into the current cycle.
		public float time
		{
			get
			{
				if (!Running)
				{
					return 0f;
				}
				return Math.Min(Elapsed, m_Duration);
			}
		}

		public bool isPlaying
		{
			get { return Running && Elapsed < m_Duration; }
		}

		public bool IsAlive()
		{
			return isPlaying;
		}

		public void Play()
		{
			if (isPlaying)
			{
				return;
			}
			controlled = true;
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			controlled = true;
			playing = false;
		}

		public void Clear()
		{
		}
	}
}
