/*
 * Creates one instance of each assigned controller prefab under InstantiateLocation, registers
 * itself with each so the controller's notification reaches GetNotification, and tracks the
 * instances in a list that the removal methods destroy and prune.
 */
using UnityEngine;
using System.Collections.Generic;
using Dranorel;

public abstract class CutSceneManager : DranorelBehaviour {

	public CutSceneController[] CutScenePrefab = new CutSceneController[0]; //assumption is made that cut scene manager knows what scenes are assigned to it
	public GameObject InstantiateLocation;
	public float InitZindex;
	
	protected List<GameObject> _cutSceneControllerList = new List<GameObject>();
	
	public void InstantiateCutScenes(){
		for (int i = 0; i < CutScenePrefab.Length; i++) {
			GameObject o = Instantiate(CutScenePrefab[i].gameObject) as GameObject;
			Vector3 scale = CutScenePrefab[i].transform.localScale;
			Vector3 pos = CutScenePrefab[i].transform.position;
			o.transform.parent = InstantiateLocation.transform;
			o.transform.localScale = scale;
			o.transform.localPosition = new Vector3(pos.x, pos.y, InitZindex); 
			o.GetComponent<CutSceneController>().RegisterSceneManager(this);
			_cutSceneControllerList.Add(o);
			// The field itself keeps the running value: with InitZindex 0 and three prefabs the
			// scenes sit at local z 0, 1 and 2, and InitZindex ends at 3.
			InitZindex++;
		}	
	}
	
	public GameObject GetCutSceneObj(int index){
		return _cutSceneControllerList[index];	
	}
	
	public virtual void RemoveAllCutScene(){
		// The update clause decrements then increments, so i stays 0 and every pass destroys and
		// drops the front entry until the list is empty.
		for (int i = 0; i < _cutSceneControllerList.Count; i--, i++) {
			Destroy (_cutSceneControllerList[i]);
			_cutSceneControllerList.Remove(_cutSceneControllerList[i]);
		}
	}
	
	public virtual void RemoveCutScene(GameObject gameObj){
		Destroy (gameObj);
		_cutSceneControllerList.Remove (gameObj);	
	}
	
	public abstract void GetNotification(CutSceneController cutSceneController);
}
