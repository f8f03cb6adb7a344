using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Blank placeholder assets: one atlas naming the sprites the game asks for, a font, silent clips, a skeleton
	/// with the skins and animations the code names. Made once per launch, as assets outside the scene.
	/// </summary>
	static class Art
	{
		static UIAtlas _atlas;
		static UIFont _font;

		public static void Reset()
		{
			_atlas = null;
			_font = null;
		}

		// Every character skeleton shares one skin list: patients pick skins by their index in it.
		static readonly List<string> Skins = new List<string>
		{
			"DoctorMale", "DoctorFemale",
			"MalePatient1", "MalePatient2", "MalePatient3", "FemalePatient1", "FemalePatient2", "FemalePatient3",
			"UniqueMaleAstronaut", "UniqueMaleCowboy", "UniqueMaleClown", "UniqueFemaleBallet", "UniqueFemaleHawaii",
			"NurseFemaleA", "NurseFemaleB", "NurseMaleA", "NurseMaleB", "Security", "Cleaner", "ConstrutionWorker",
			"BgAmbulance", "BgBlueSportCar", "BgBus", "BgFourWheelBlack", "BgFourWheelRed", "BgLightYellowTaxi",
			"BgPurpleMiniCooper", "BgRedSportCar", "BgSilverSportCar", "BgWhiteMiniCooper", "BgYellowTaxi",
			"BgBlueBird", "BgYellowBird", "BgRedBird",
		};

		/// <summary>
		/// The VIP skins are named after the game database's VIPs.
		/// </summary>
		public static void VipSkins()
		{
			foreach (Dictionary<string, object> row in Dranorel.WSql.Exec("SELECT name, gender FROM vips"))
			{
				string skin = (System.Convert.ToInt32(row["gender"]) == 1 ? "VipMale" : "VipFemale") + Dranorel.Utility.WString.Camelize(row["name"] as string);
				if (!Skins.Contains(skin))
				{
					Skins.Add(skin);
				}
			}
		}

		public static void Skeleton(SkeletonAnimation skeleton)
		{
			skeleton.skinNames = new List<string>(Skins);
		}

		public static UIAtlas Atlas
		{
			get
			{
				if (_atlas == null)
				{
					using (Engine.PrefabScope())
					{
						_atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
						_atlas.spriteNames.AddRange(Sprites.Fixed);
					}
				}
				return _atlas;
			}
		}

		public static UIFont Font
		{
			get
			{
				if (_font == null)
				{
					using (Engine.PrefabScope())
					{
						_font = new GameObject("Font").AddComponent<UIFont>();
					}
				}
				return _font;
			}
		}

		public static AudioClip Clip(string name)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			return clip;
		}
	}
}
