/*
 * Keeps, for each configured menu type, a duplicate-free set of integer ids and saves it through
 * Configure. Awake loads each stored id list and last-commit fame level. It then fills the
 * per-index dictionaries and sets the static instance. Every static method finds a type's index by
 * its position in the `type` array, and that index must line up with `ObserveKey`, `LastLvlKey`
 * and `Lists`. AddID marks a type as having entries. CommitById and Commit remove ids, save the
 * level and delete the stored list once it is empty.
 */
using Dranorel;
using Dranorel.Event;
using System.Collections.Generic;
using Dranorel.Utility;
using UnityEngine;

/// <summary>
/// Set of ints kept as a list; adding an id already present is refused, so each id appears at most
/// once.
/// </summary>
public class ObserveList {
	private List<int> _newitems = new List<int>();
	
	public void Clear(){
		_newitems.Clear();
	}
	
	public bool RemoveById(int i){
		if(!_newitems.Contains(i))
			return false;
		
		_newitems.Remove(i);
		return true;
	}
	
	public bool Adds(int i){
		if(_newitems.Contains(i))
			return false;
		_newitems.Add(i);
		
		return true;
	}
	
	public bool Exists(int i){
		if(_newitems.Count > 0)
			return _newitems.Contains(i);
		return false;
	}
	
	/// <summary>
	/// Returns the backing list itself, so callers such as Save write the live contents.
	/// </summary>
	public List<int> Items{
		get{
			return _newitems;
		}
	}
}

public class FolderMenuManager : DranorelBehaviour
{
	public enum Types
	{
		Rooms,
		Items,
		RoomCategory
	}
	
	/// <summary>
	/// The position of each entry here is the index into `Lists`, `ObserveKey` and `LastLvlKey`.
	/// </summary>
	public Types[] 	type;

	private List<Types> typeList;
    public ObserveList[] Lists;
	public string[]  ObserveKey;
	public string[]  LastLvlKey;
	protected static FolderMenuManager _instance;
	
	/// <summary>
	/// Fame level captured in Awake, returned by LastCommitLevel when a type has no configured
	/// index or no stored level.
	/// </summary>
	private int LstLookup;
	private static Dictionary<int, int> _lastCommitLevel = new Dictionary<int, int>();
	private static Dictionary<int, bool> _exists = new Dictionary<int, bool>();
	
	public static void Clear( Types typ ){
		if(_instance.typeList.Contains(typ)){
			int i = _instance.typeList.IndexOf(typ);
			_instance.Lists[i].Clear();
		}
	}
	/// <summary>
	/// `_exists` turns true only when the id was newly added; a duplicate id changes nothing.
	/// </summary>
	public static void AddID( Types typ, int id ){
		if(_instance.typeList.Contains(typ)){
			int i = _instance.typeList.IndexOf(typ);
			if(_instance.Lists[i].Adds(id)){
				if(_exists.ContainsKey(i)){
					_exists[i] = true;
				}else{
					_exists.Add(i, true);
				}
			}
		}
	}

	/// <summary>
	/// For example, with `type` = {Rooms, Items} and a stored level 3 at index 1, Items returns 3,
	/// while RoomCategory falls back to `LstLookup`.
	/// </summary>
	public static int LastCommitLevel( Types typ ){
		if(_instance.typeList.Contains(typ)){
			int i = _instance.typeList.IndexOf(typ);
			
			if(_lastCommitLevel.ContainsKey(i))
				return _lastCommitLevel[i];
		}

		return _instance.LstLookup;
	}

	public static bool ExistsById( Types typ, int id){
		if(_instance.typeList.Contains(typ)){
			int i = _instance.typeList.IndexOf(typ);

			return _instance.Lists[i].Exists(id);
		}
		return false; 
	}

	public static bool Exists(Types typ){
		if(_instance.typeList.Contains(typ)){
			int i = _instance.typeList.IndexOf(typ);

			
			if(_exists.ContainsKey(i)){
				return _exists[i];
			}
		}
		return false;
	}
	
	public static void Save( Types typ ){
		if(_instance.typeList.Contains(typ)){
			int index = _instance.typeList.IndexOf(typ);
			string lastLevelKey = _instance.LastLvlKey[index];
			ObserveList observeList = _instance.Lists[index];
			Configure.SetArray<int>(_instance.ObserveKey[index], observeList.Items);
			
		    if(_lastCommitLevel.ContainsKey(index)){
				Configure.SetInt(lastLevelKey, FameManager.Level);
				_lastCommitLevel[index] = FameManager.Level;
			}else{
				Configure.SetInt(lastLevelKey, FameManager.Level);
				_lastCommitLevel.Add(index, FameManager.Level);
			}
		}
	}
	
	/// <summary>
	/// Saves only when the id was actually removed. An empty list is flagged as not existing and
	/// its stored array deleted, even if the id was absent.
	/// </summary>
	public static void CommitById( Types typ, int id ){
		if(_instance.typeList.Contains(typ)){
			int index = _instance.typeList.IndexOf(typ);
			string key = _instance.ObserveKey[index];
			
			ObserveList observeList = _instance.Lists[index];
			// remove
			if(observeList.RemoveById(id)){
				Save(typ);
			}

			if(observeList.Items.Count <= 0)
			{
				if(_exists.ContainsKey(index))
				{
					_exists[index] = false;
				}
				Configure.DeleteKey(key);
			}
		}
	}
	
	/// <summary>
	/// Save first writes the emptied list and the current level, then the list key is deleted,
	/// leaving only the level stored.
	/// </summary>
	public static void Commit( Types typ ){
		if(_instance.typeList.Contains(typ)){
			int index = _instance.typeList.IndexOf(typ);
			string key = _instance.ObserveKey[index];
			
			// clear
			_instance.Lists[index].Clear();
			
			Save(typ);
			
			if(_exists.ContainsKey(index)){
				_exists[index] = false;
			}
			
			Configure.DeleteKey(key);
		}
	}

	#region Behaviour Functions
	protected override void Awake ()
	{
		base.Awake ();
		
		Debug.Log("[FOLDEMENUMANAGER] AWAKEN!!!");
		
		List<ObserveList> tmpList = new List<ObserveList>();

		for(int i=0; i < ObserveKey.Length; i++){
			// A missing or non-list preference yields a null cast, which leaves this type with an
			// empty list.
			List<object> ItemList = Configure.Prefs[ObserveKey[i]]as List<object>;
				
			ObserveList obsvelist = new ObserveList();
			
			if(ItemList != null)
			{
				if(ItemList.Count > 0)
				{
					foreach(object id in ItemList){
						obsvelist.Adds(Convertor.ToInt(id));
					}
					// has items then this exists
					_exists.Add(i, true);
				}
			}
			// load level if none then get current level
			_lastCommitLevel.Add(i, Configure.GetInt(LastLvlKey[i], FameManager.Level));
			// push
			tmpList.Add(obsvelist);
		}
		
		Lists = new ObserveList[tmpList.Count];
		
		// copy it
		tmpList.CopyTo(Lists);
				
		// convert list
		typeList = new List<Types>(type);
		_instance = this;
		LstLookup = FameManager.Level;
	}
	
	/// <summary>
	/// The dictionaries are static and Awake fills them with Add, which throws on an existing key,
	/// so they are emptied here for the next instance.
	/// </summary>
	protected override void OnDestroy ()
	{
		_instance = null;
		_lastCommitLevel.Clear();
		_exists.Clear();
	}
	#endregion
}
