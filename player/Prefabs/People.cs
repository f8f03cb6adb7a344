using UnityEngine;

namespace Host
{
	/// <summary>
	/// The characters GameManager spawns from the People pool: each walks with a Motor and shows a Spine skeleton;
	/// patients carry the speech bubble they are tapped on. The pool keeps their world size when it parents them,
	/// so they are sized in world units.
	/// </summary>
	static class People
	{
		static GameObject Person<T>(string name, float speed) where T : IPeople
		{
			GameObject go = Make.Obj(name);
			Make.Box(go, 2f, 4f).center = new Vector3(0f, 2f, 0f);
			go.AddComponent<Motor>().MaxSpeed = speed;
			// The skeleton is drawn facing left; turned about y it faces right, the way characters walk in.
			Make.Skeleton(name + "Skeleton", go).transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			go.AddComponent<T>();
			Make.SetLayer(go, Make.Layer("People"));
			return go;
		}

		public static GameObject Doctor()
		{
			using (Engine.PrefabScope())
			{
				return Person<Doctor>("Doctor", 4f);
			}
		}

		public static GameObject Patient()
		{
			using (Engine.PrefabScope())
			{
				GameObject go = Person<Patient>("Patient", 3f);
				Bubble(go);
				return go;
			}
		}

		public static GameObject Vip()
		{
			using (Engine.PrefabScope())
			{
				GameObject go = Person<Vip>("Vip", 3f);
				Bubble(go);
				Vip vip = go.GetComponent<Vip>();
				vip.SpriteRetroLight1 = Make.Sprite("RetroLight1", go, 6f, 6f).gameObject.At(0f, 2f, 1f);
				vip.SpriteRetroLight2 = Make.Sprite("RetroLight2", go, 6f, 6f).gameObject.At(0f, 2f, 1f);
				vip.LightEulerRotateValue = new Vector3(0f, 0f, 30f);
				return go;
			}
		}

		public static GameObject Nurse()
		{
			using (Engine.PrefabScope())
			{
				return Person<NonPlayablePeople>("Nurse", 3f);
			}
		}

		public static GameObject Worker()
		{
			using (Engine.PrefabScope())
			{
				return Person<ConstructionWorker>("ConstructionWorker", 3f);
			}
		}

		/// <summary>
		/// The bubble above a patient: the disease icon the player taps, with its background and timer.
		/// </summary>
		static void Bubble(GameObject patient)
		{
			UISprite icon = Make.Sprite("Emoticon", patient, 1.2f, 1.2f).At(0f, 5f, -1f);
			Make.Box(icon, 1.6f, 1.6f);
			EmoticonManager bubble = icon.gameObject.AddComponent<EmoticonManager>();
			bubble.SpeechBubbleBackground = Make.Sprite("SpeechBubbleBackground", icon, 2f, 2f).At(0f, 0f, 0.5f);
			bubble.SpeechBubbleForeground = Make.Sprite("SpeechBubbleForeground", icon, 2f, 2f).At(0f, 0f, 0.25f);
		}
	}
}
