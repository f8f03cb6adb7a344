/*
 * Works out where each save profile lives on disk and tracks which profile is active. InitBasePath
 * must run first, because every other method appends a slot folder and a player-name folder to
 * BasePath. A profile is a slot folder (/Profile1/ to /Profile3/) holding one player-name
 * subfolder. The active slot is remembered across sessions in the PlayerPrefs key
 * "PreviousPlayerProfile". GetPreviousProfilePath, SetCurrentPath, CreatePath and DeleteProfile
 * all update CurrentPath and CurrProfileType, and some of them also update Apps.Paths.Public.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

namespace Dranorel
{
	public static class ProfileManager
	{	
		/// <summary>
		/// EMPTY is -1, so PROFILE1..PROFILE3 are 0..2 and TOTAL is 3. Loops use TOTAL as their
		/// bound, and the stored PlayerPrefs int casts straight back to a slot.
		/// </summary>
		public enum ProfileType
		{
			EMPTY = -1,
			PROFILE1,
			PROFILE2,
			PROFILE3,
			TOTAL
		}
		
		/// <summary>
		/// This is either a full profile folder ending in the player-name folder, or only a slot
		/// folder when no name has been created yet.
		/// </summary>
		public static string CurrentPath;
		public static ProfileType CurrProfileType = ProfileType.EMPTY;
		
		public static string BasePath;
		/// <summary>
		/// This guard makes InitBasePath compute BasePath once per run. Later calls return without
		/// touching it.
		/// </summary>
		private static bool _basePathSet = false;
		
		/// <summary>
		/// This restores the active profile at startup. It uses the remembered slot if its player
		/// folder still exists. Otherwise it falls back to the lowest existing slot, and if there
		/// is none it uses the bare Profile1 slot folder.
		/// </summary>
		public static void GetPreviousProfilePath()
		{
			bool prevPlayerProfileExist = PlayerPrefs.HasKey("PreviousPlayerProfile");
			if(prevPlayerProfileExist)
			{
				ProfileType prevUsedProfileType = (ProfileType) PlayerPrefs.GetInt("PreviousPlayerProfile");
				// This resolves to slot plus player-name folder. The Directory.Exists check below
				// therefore fails when only an empty slot folder remains.
				string prevUsedProfilePath = GetFullPath(prevUsedProfileType);
				
				if(Directory.Exists(prevUsedProfilePath))
				{
					CurrentPath = GetFullPath(prevUsedProfileType);
					Apps.Paths.Public = CurrentPath;
					CurrProfileType = prevUsedProfileType;
					Debug.Log("[PROFILE_MANAGER] Set the previous path!");
				}
				else
				{
					ProfileType existingProfileType = GetExistProfileType();
					if(existingProfileType == ProfileType.EMPTY)
					{
						CurrentPath = BasePath + GetPath(ProfileType.PROFILE1);
						CurrProfileType = ProfileType.PROFILE1;
						// The remembered slot points at nothing and no slot exists, so the key is
						// dropped. The next startup then takes the no-key branch.
						PlayerPrefs.DeleteKey("PreviousPlayerProfile");
						Debug.Log("[PROFILE_MANAGER] No profile exist even the PlayerPrefs exist. Will delete the PlayerPrefs key!");
					}
					else
					{
						SetCurrentPath(existingProfileType);
						SaveUsedProfilePath(existingProfileType);
						Debug.Log("[PROFILE_MANAGER] Previous path not found. Will overwrite PlayerPrefs with any existing profile!");
					}
				}
			}
			else
			{
				ProfileType existingProfileType = GetExistProfileType();
				if(existingProfileType == ProfileType.EMPTY)
				{
					CurrentPath = BasePath + GetPath(ProfileType.PROFILE1);
					CurrProfileType = ProfileType.PROFILE1;
					Debug.Log("[PROFILE_MANAGER] No existing profile found!");
				}
				else
				{
					SetCurrentPath(existingProfileType);
					SaveUsedProfilePath(existingProfileType);
					Debug.Log("[PROFILE_MANAGER] PlayerPrefs did not save previousPlayerProfile, redirect to existing profile!");
				}
			}
		}
		
		public static void InitBasePath()
		{
			if(_basePathSet)
			{
				return;
			}
				
			// The path walks up three parent levels from persistentDataPath here and in the loop
			// below. It then picks whichever per-user data folder exists.
			BasePath = Directory.GetParent(Application.persistentDataPath).FullName;
			for(int i = 0;  i < 2; ++i)
			{
				BasePath = Directory.GetParent(BasePath).FullName;
			}
			
			if(Directory.Exists(BasePath + "/Roaming")) //win vista and up
			{
				BasePath += "/Roaming/DranorelGames/DoctorLife/StandardEdition";
			}
			else ///< for win xp
			{
				Debug.Log("My beforeBasePath: " + BasePath);
				BasePath = Directory.GetParent(BasePath).FullName;
				BasePath += "/Application Data/DranorelGames/DoctorLife/StandardEdition";
			}
			
			Debug.Log("BasePath: " + BasePath);
			
			_basePathSet = true;
		}
		
		private static string GetFullPath(ProfileType pathType)
		{
			// For example, PROFILE2 with a player folder named PlayerA gives BasePath +
			// "/Profile2/PlayerA/".
			return BasePath + GetPath(pathType) + GetProfileName(pathType) + "/";
		}
		
		private static ProfileType GetExistProfileType()
		{
			// Slots are checked in order PROFILE1 to PROFILE3. The first slot folder that exists
			// wins, even when it has no player-name folder inside.
			for(int i = 0; i < (int)ProfileType.TOTAL; ++i)
			{
				string path = BasePath + GetPath((ProfileType)i);
				if(Directory.Exists(path))
				{
					return (ProfileType)i;
				}
			}
			
			return ProfileType.EMPTY;
		}
		
		public static List<string> GetAllProfileNames()
		{
			List<string> profileNames = new List<string>();
			for(int i = 0; i < (int)ProfileType.TOTAL; ++i)
			{
				string profileName = GetProfileName((ProfileType)i);
				// Slots without a player folder are skipped. List positions therefore don't match
				// slot numbers when an earlier slot is empty.
				if(profileName != string.Empty)
				{
					profileNames.Add(profileName);
				}
			}
			
			return profileNames;
		}
		
		private static string GetPath(ProfileType type)
		{
			// Types with no folder, EMPTY and TOTAL, yield an empty string, so callers get
			// BasePath itself.
			string path = string.Empty;
			if(type == ProfileType.PROFILE1)
			{
				path = "/Profile1/";
			}
			else if(type == ProfileType.PROFILE2)
			{
				path = "/Profile2/";
			}
			else if(type == ProfileType.PROFILE3)
			{
				path = "/Profile3/";
			}
			return path;
		}
		
		///< Called when player starts a new game or continues an old one
		public static void SetCurrentPath(ProfileType type)
		{
			string path = GetPath(type);
			string profileName = GetProfileName(type);
			// With no player folder yet, only the in-memory path and slot are set.
			// Apps.Paths.Public and PlayerPrefs are left as they were until CreatePath makes the
			// folder.
			if(profileName.Equals(string.Empty))
			{
				CurrentPath = BasePath + path;
				CurrProfileType = type;
				Debug.LogWarning("[PROFILE_MANAGER] Entering new game through profile menu!");
			}
			else
			{
				// This mirrors GetFullPath. It also publishes the path to Apps.Paths.Public and
				// persists the slot.
				CurrentPath = BasePath + path + profileName + "/";
				
				#region Extra init of Paths
				Apps.Paths.Public = CurrentPath;
				#endregion
				
				CurrProfileType = type;
				
				SaveUsedProfilePath(type);
				
				Debug.Log("Success found path!: " + CurrentPath);
			}
		}
		
		///< Called when player created a new profile
		public static void CreatePath(ProfileType type, string playerName)
		{
			string path = string.Empty;
			if(type == ProfileType.PROFILE1)
			{
				path = "/Profile1/" + playerName + "/";
			}
			else if(type == ProfileType.PROFILE2)
			{
				path = "/Profile2/" + playerName + "/";
			}
			else if(type == ProfileType.PROFILE3)
			{
				path = "/Profile3/" + playerName + "/";
			}
			CurrentPath = BasePath + path;
			
			if(!Directory.Exists(CurrentPath))
			{
				Debug.LogWarning("The directory " + CurrentPath + " not found! Will create directory");
				// CreateDirectory also creates the slot folder if it is missing, so a brand-new
				// slot needs no separate step.
				Directory.CreateDirectory(CurrentPath);
			}
			
			#region Extra init of Paths
			Apps.Paths.Public = CurrentPath;
			#endregion
			
			CurrProfileType = type;
			
			SaveUsedProfilePath(type);
			
			Debug.Log("CurrentPath: " + CurrentPath);
		}
		
		public static int GetNumProfiles()
		{
			int numProf = 0;
			// This counts slot folders that exist, whether or not they contain a player folder.
			for(int i = 0; i < (int)ProfileType.TOTAL; ++i)
			{
				string path = BasePath + GetPath((ProfileType)i);
				
				if(Directory.Exists(path))
				{
					numProf++;
				}
			}
			
			return numProf;
		}
		
		public static string GetProfileName(ProfileType type)
		{
			string name = string.Empty;
			string path = BasePath + GetPath(type);
			
			if(Directory.Exists(path))
			{
				// The name is taken from the first subfolder found.
				string[] directories = Directory.GetDirectories(path);
				if(directories.Length == 0)
				{
					return name;
				}
				
				//we could get onlu 1 directory for username
				name = directories[0];
				// Only the part after the last '/' is kept. For example, ".../Profile1/PlayerA"
				// becomes "PlayerA". With no '/', the whole path is returned.
				int index = name.LastIndexOf('/');
				if(index > -1)
				{
					name = name.Substring(index + 1);
				}
				
				return name;
			}
			else
			{
				return name;
			}
		}
		
		public static void DeleteProfile(ProfileType type)
		{
			string path = BasePath + GetPath(type);
			if(Directory.Exists(path))
			{
				Debug.Log("[PROFILE_MANAGER] Directory delete!!!");
				// The remembered slot is read before deleting, so the code can tell whether the
				// active profile is the one being removed.
				int currProfileType = -1;
				if(PlayerPrefs.HasKey("PreviousPlayerProfile"))
				{
					currProfileType = PlayerPrefs.GetInt("PreviousPlayerProfile");
				}
				
				// The recursive delete removes the slot folder together with its player folder and
				// saves.
				Directory.Delete(path, true);
				
				if(currProfileType == -1)
				{
					Debug.Log("[PROFILE_MANAGER] There wasn't any player prefs to begin with!");
					return;
				}
				
				// Deleting a slot other than the remembered one leaves CurrentPath and PlayerPrefs
				// untouched.
				if(currProfileType == (int)type)
				{
					ProfileType redirectProfileType = GetExistProfileType();
					if(redirectProfileType != ProfileType.EMPTY)
					{
						Debug.Log("[PROFILE_MANAGER] Redirect profile after deletion");
						// SetCurrentPath persists the new slot only when that slot has a player
						// folder.
						SetCurrentPath(redirectProfileType);
					}
					else
					{
						Debug.Log("[PROFILE_MANAGER] No profile found after deletion");
						CurrentPath = BasePath + GetPath(ProfileType.PROFILE1);
						CurrProfileType = ProfileType.PROFILE1;
						PlayerPrefs.DeleteKey("PreviousPlayerProfile");
					}
				}
			}
		}
		
		public static void SaveUsedProfilePath(ProfileType type)
		{
			PlayerPrefs.SetInt("PreviousPlayerProfile", (int)type);
			// Save flushes PlayerPrefs to disk immediately, so the choice survives a crash or
			// forced quit.
			PlayerPrefs.Save();
		}
	}

}
