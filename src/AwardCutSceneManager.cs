/*
 * Runs the award cut scene. Music switches to day, and the medal and its light start hidden until
 * a controller calls SpawnMedal. Each finished controller reports through GetNotification. Once
 * the last one is removed, AnimateMedal moves the medal to the ribbon for the logged award level,
 * waits for the move, and invokes the medal. DestroySelf then restores night music, re-enables
 * input by broadcast, and picks the next game state.
 */
using UnityEngine;
using System.Collections;
using Dranorel;
using Dranorel.Event;

public class AwardCutSceneManager : CutSceneManager {

    public GameObject MedalSprite;
    public UISprite RetroLight;

    protected override void Start()
    {
        BgmManager.PlayBgm(BgmManager.BgmName.bgm_day);
        MedalSprite.SetActive(false);
        RetroLight.gameObject.SetActive(false);
    }

    public void SpawnMedal()
    {
        MedalSprite.SetActive(true);
        RetroLight.gameObject.SetActive(true);
		Vector3 RotationDegrees = new Vector3(0, 0, -360);
		// A -360 degree z turn over 2.5 seconds with linear easing and looping spins the light
		// steadily at 144 degrees per second.
		iTween.RotateAdd(RetroLight.gameObject, iTween.Hash("amount", RotationDegrees, "time", 2.5F, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
    }
	
	public override void GetNotification(CutSceneController cutSceneController)
	{
		RemoveCutScene(cutSceneController.gameObject);
		
		if (_cutSceneControllerList.Count <= 0)
		{
            StartCoroutine(AnimateMedal());
		}
	}

    IEnumerator AnimateMedal()
    {
        int medalRank = Log.GetInt("Award.Level");
        Vector3 goal = Apps.Medal.GetMedalRibbonPos(medalRank);
        iTween.MoveTo(MedalSprite, goal, 2);

        // iTween keeps a component on the object while a tween runs, so polling each frame until
        // it is gone waits out the two-second move.
        while (MedalSprite.gameObject.GetComponent<iTween>() != null)
        {
            yield return null;
        }

        Apps.Medal.InvokeMedal();

        //finish spawning medal
        DestroySelf();
    }

    private void DestroySelf()
    {
		BgmManager.PlayBgm(BgmManager.BgmName.bgm_night);
        Debug.Log("Bye bye: " + gameObject.name);
        
        NamedDispatcher.Broadcast(Name.ResponsiveEnable, Dranorel.Event.Type.RequireListener);

        // Unity defers Destroy to the end of the frame, so CheckForFinalAward below still runs.
        Dranorel.DranorelBehaviour.Destroy(gameObject);

        CheckForFinalAward();
    }

    private void CheckForFinalAward()
    {
        int medalRank = Log.GetInt("Award.Level");
        // For example, level 4 returns to BUILDING_PHASE, while level 5 or higher spawns the
        // ending cut scene manager.
        if (medalRank >= 5) // we at the last award level
        {
            GameObject endingCutSceneMgrPrefab = Dranorel.Resources.Load("Prefabs/Cutscenes/EndingCutSceneMgr");
            GameObject GoEndingCutSceneManager = (GameObject)Instantiate(endingCutSceneMgrPrefab, Vector3.zero, Quaternion.identity);
            EndingCutSceneManager endingCutSceneMgrScript = GoEndingCutSceneManager.GetComponent<EndingCutSceneManager>();

            endingCutSceneMgrScript.InstantiateLocation = Apps.Panel.UICenter.gameObject;
            endingCutSceneMgrScript.InstantiateCutScenes(); // make sure to call this after setting the instant location, and before adding any cut scene

            Games.State.Current = Games.State.Type.ENDING_COMIC_PHASE;
        }
        else
        {
            Games.State.Current = Games.State.Type.BUILDING_PHASE;
        }
    }
}
