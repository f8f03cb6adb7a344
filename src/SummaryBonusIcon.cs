/*
 * Drives a summary icon and holds the per-day counters behind the summary. SummaryBonusIcon swaps
 * its UISprite to an atlas sprite whose name is built from a normalized item, disease or room
 * name; when that name is missing it keeps the old sprite and logs a warning. It can make the icon
 * bob either by its own coroutine or by an iTween ping-pong. SummaryData is static shared state
 * whose public counters callers fill. UpdateLog folds them into PlayerPrefs totals and
 * Dranorel.Log records and then flushes, and Reset zeroes them, so calling UpdateLog twice without
 * Reset counts the same day twice and adds two days played.
 */
using UnityEngine;
using System.Collections.Generic;
using Dranorel.Utility;

public class SummaryBonusIcon : MonoBehaviour 
{
	public UISprite ImageSprite;

	public UILabel LabelName;
	public UILabel LabelGenerateNumber;

	// This one for item
	public UISprite ChangeImageSpriteItem (string spriteName, bool makePixelPerfect = true)
	{
		// Items go through LowerCaseJoinWord while diseases and rooms go through Slug with an
		// underscore, so the same input can map to differently formed sprite names.
		spriteName = WString.LowerCaseJoinWord (spriteName);
		Debug.Log ("spriteName: " + spriteName);
			
		string givenName = "item_" + spriteName + "_2731x1536";
		// When the lookup fails the sprite keeps its previous name, yet MakePixelPerfect below
		// still runs on that old sprite.
		UIAtlas.Sprite theSprite = ImageSprite.atlas.GetSprite (givenName);
		if (theSprite != null) 
		{
			Debug.Log ("Sprite name found");
			ImageSprite.spriteName = givenName;
		} 
		else 
		{
			Debug.LogWarning ("Sprite name " + givenName + " does not exists.");
		}

		if (makePixelPerfect)
			ImageSprite.MakePixelPerfect ();

		return ImageSprite;
	}

	public UISprite ChangeImageSpriteItem (string spriteName, float xScale, float yScale)
	{
		spriteName = WString.LowerCaseJoinWord (spriteName);
		Debug.Log ("spriteName: " + spriteName);
			
		string givenName = "item_" + spriteName + "_2731x1536";
		UIAtlas.Sprite theSprite = ImageSprite.atlas.GetSprite (givenName);
		if (theSprite != null) 
		{
			Debug.Log ("Sprite name found");
			ImageSprite.spriteName = givenName;
			// Scale is applied only when the sprite is found, and this overload never calls
			// MakePixelPerfect, so the given scale is the final size.
			ImageSprite.transform.localScale = new Vector3(xScale, yScale, ImageSprite.transform.localScale.z);
		} 
		else 
		{
			Debug.LogWarning ("Sprite name " + givenName + " does not exists.");
		}

		return ImageSprite;
	}
	
	// This one for diseases
	public UISprite ChangeImageSpriteDisease (string spriteName, bool makePixelPerfect = true)
	{
		spriteName = WString.Slug (spriteName, "_");
		Debug.Log ("spriteName: " + spriteName);
			
		// Disease sprite names carry no size suffix, unlike the item and room names.
		string givenName = "icon_disease_" + spriteName;
		UIAtlas.Sprite theSprite = ImageSprite.atlas.GetSprite (givenName);
		if (theSprite != null) 
		{
			Debug.Log ("Sprite name found");
			ImageSprite.spriteName = givenName;
		} 
		else 
		{
			Debug.LogWarning ("Sprite name " + givenName + " does not exists.");
		}

		if (makePixelPerfect)
			ImageSprite.MakePixelPerfect ();
		
		return ImageSprite;
	}
	
	// This one for room
	public UISprite ChangeImageSpriteRoom (string spriteName, bool makePixelPerfect = true, bool hardScale = false, float scaleValue = 0f)
	{
		spriteName = WString.Slug (spriteName, "_");
		string givenName = "icn_" + spriteName + "_2731x1536";
		UIAtlas.Sprite theSprite = ImageSprite.atlas.GetSprite (givenName);
		if (theSprite != null) 
		{
			Debug.Log ("Sprite name found");
			ImageSprite.spriteName = givenName;
		} 
		else 
		{
			Debug.LogWarning ("Sprite name " + givenName + " does not exists.");
		}

		if (makePixelPerfect)
			ImageSprite.MakePixelPerfect ();

		if (hardScale) {
			// Runs after MakePixelPerfect, so it replaces that size with a uniform x and y of
			// scaleValue; with hardScale true and the default scaleValue of 0, the icon shrinks to
			// nothing.
			ImageSprite.gameObject.transform.localScale = new Vector3(scaleValue, scaleValue, 1f);
		}
		
		return ImageSprite;
	}
	
	public void PushIconDetails (string spriteName, string treatmentName, int numGenerate)
	{
		// Unlike the ChangeImageSprite methods, the name is neither normalized nor checked against
		// the atlas, and a fixed 210 by 210 scale is set.
		ImageSprite.spriteName = "item_" + spriteName + "_2731x1536";
		ImageSprite.transform.localScale = new Vector3 (210, 210, 1);
		LabelName.text = treatmentName;
		LabelGenerateNumber.text = numGenerate.ToString ();
	}

	public void PlayFloatingAnimation (float distance, float speedAnimation)
	{
		StartCoroutine (SummaryFloatingAnimation (distance, speedAnimation));
	}
	
	System.Collections.IEnumerator SummaryFloatingAnimation (float distance, float speed)
	{
		Debug.Log ("Animate floating icon started!");

		bool switchDir = false;
		
		// The icon moves down until y drops below the start minus distance, then up until it rises
		// above the start, each leg at speed units per second. Example: distance 10 and speed 20
		// at 60 frames per second give steps of about 0.33, so each leg takes about 30 frames and
		// may overshoot by up to one step.
		float startGoalTargetY = transform.localPosition.y;
		float goalTargetY = transform.localPosition.y - distance;

		while (gameObject.activeSelf)
		{
			if (switchDir)
			{ 
				transform.Translate (Vector3.up * speed * Time.deltaTime, Space.Self);
				
				if (transform.localPosition.y > startGoalTargetY)
				{
					switchDir = !switchDir;
				}
			}
			else
			{
				transform.Translate (Vector3.down * speed * Time.deltaTime, Space.Self);
				
				if (transform.localPosition.y < goalTargetY)
				{
					switchDir = !switchDir;
				}
			}
			
			yield return null;
		}
		
		Debug.Log ("Animate floating icon ended!");
	}

	public void PlayFloatingAnimation (Vector3 fromPosition, Vector3 direction, float distance, float timeAnimation)
	{
		// Example: from (0,0,0), direction (0,1,0) and distance 5 give a target of (0,5,0);
		// pingPong makes iTween move there and back repeatedly, each leg taking timeAnimation
		// seconds.
		Vector3 goalTargetAnimate = fromPosition + (direction * distance);

		iTween.MoveTo (gameObject, iTween.Hash ("position", goalTargetAnimate, "time", timeAnimation, "looptype", iTween.LoopType.pingPong));
	}
}

public static class SummaryData
{
	public static float MoneyEarn = 0;
	public static float MoneyBonus;
	public static float FameEarn;
	public static float FameBonus;

	public static int PatientDiagnosed;
	public static int PatientTreated;
	public static int PatientReferred;

	public static int PatientMisdiagnosed;
	public static int PatientMistreated;
	
	public static int VipDiagnosed;
	public static int VipTreated;
	public static int VipReferred;

	public static int VipMisdiagnosed;
	public static int VipMistreated;
	
	public static int MostPatientVisited;
	public static int ComboCounter;
	public static float HighestPaidTreated;

	public static void Reset ()
	{
		MoneyEarn = 0;
		MoneyBonus = 0;
		FameEarn = 0;
		FameBonus = 0;

		PatientDiagnosed = 0;
		PatientTreated = 0;
		PatientReferred = 0;

		PatientMisdiagnosed = 0;
		PatientMistreated = 0;

		VipDiagnosed = 0;
		VipTreated = 0;
		VipReferred = 0;

		VipMisdiagnosed = 0;
		VipMistreated = 0;

		MostPatientVisited = 0;
		ComboCounter = 0;
		HighestPaidTreated = 0;
	}

	public static void UpdateLog ()
	{
		Debug.Log ("SummaryData UpdateLog");
		// PlayerPrefs.GetInt returns 0 for a missing key, so the first call starts each total from
		// zero.
		int beforeTreated = PlayerPrefs.GetInt ("treated");
		int beforeDiagnosed = PlayerPrefs.GetInt ("diagnosed");
		int beforeReferred = PlayerPrefs.GetInt ("referred");
		int beforeMistreated = PlayerPrefs.GetInt ("mistreated");
		int beforeMisdiagnosed = PlayerPrefs.GetInt ("misdiagnosed");
		int beforeHighestCombo = PlayerPrefs.GetInt ("highestCombo");
		int beforeVIPTreated = PlayerPrefs.GetInt ("VIPTreated");
		int beforeDaysPlayed = PlayerPrefs.GetInt ("daysPlayed");

		PlayerPrefs.SetInt ("treated", beforeTreated + PatientTreated);
		PlayerPrefs.SetInt ("diagnosed", beforeDiagnosed + PatientDiagnosed);
		PlayerPrefs.SetInt ("referred", beforeReferred + PatientReferred);
		PlayerPrefs.SetInt ("mistreated", beforeMistreated + PatientMistreated);
		PlayerPrefs.SetInt ("misdiagnosed", beforeMisdiagnosed + PatientMisdiagnosed);
		// highestCombo keeps the larger of the stored and current combo instead of adding them.
		PlayerPrefs.SetInt ("highestCombo", beforeHighestCombo > ComboCounter ? beforeHighestCombo : ComboCounter);
		PlayerPrefs.SetInt ("VIPTreated", beforeVIPTreated + VipTreated);
		PlayerPrefs.SetInt ("daysPlayed", beforeDaysPlayed + 1);

		Dranorel.Log.CompareGreaterInt ("MostPatientVisited", MostPatientVisited);
		Dranorel.Log.CompareGreaterInt ("MostReferred", PatientReferred);
		Dranorel.Log.CompareGreaterInt ("MostDiagnosed", PatientDiagnosed);
		Dranorel.Log.CompareGreaterInt ("MostTreated", PatientTreated);

		Dranorel.Log.Increase ("PatientsDiagnosed.Diagnosed", PatientDiagnosed);
		Dranorel.Log.Increase ("PatientsTreated.Treated", PatientTreated);
		Dranorel.Log.Increase ("PatientsReferred.Referred", PatientReferred);

		Dranorel.Log.Increase ("PatientsMisdiagnosed.Misdiagnosed", PatientMisdiagnosed);
		Dranorel.Log.Increase ("PatientsMistreated.Mistreated", PatientMistreated);

		Dranorel.Log.Increase ("VIPTreated.VIP", VipTreated);
		Dranorel.Log.Increase ("VIPDiagnosed.VIP", VipDiagnosed);
		Dranorel.Log.Increase ("VIPReferred.VIP", VipReferred);
		
		Dranorel.Log.Increase ("VIPMisdiagnosed.VIP", VipMisdiagnosed);
		Dranorel.Log.Increase ("VIPMistreated.VIP", VipMistreated);

		Dranorel.Log.CompareGreaterInt ("HighestBonusEarned", (int)MoneyBonus);
		Dranorel.Log.CompareGreaterInt ("BiggestCombo", ComboCounter);
		Dranorel.Log.CompareGreaterInt ("HighestPayingTreated", (int)HighestPaidTreated);
		// The daily best money is earnings plus bonus truncated to int, so 120.7 + 30.5 = 151.2 is
		// recorded as 151; fame is combined the same way.
		Dranorel.Log.CompareGreaterInt ("HighestMoneyDaily", (int)(MoneyEarn + MoneyBonus));
		Dranorel.Log.CompareGreaterInt ("HighestFameDaily", (int)(FameEarn + FameBonus));

		// Flush is called once, after all the PlayerPrefs and Dranorel.Log writes above.
		Dranorel.Configure.Flush ();
	}
}
