/*
 * VIP patient. It builds its data through PatientData with the VIP flag and picks a skeleton skin
 * from gender and name. It spins two light objects each frame. After a correct treatment it reads
 * the VIP's fame and money values and stores them as boost multipliers in Configure.
 */
using Dranorel;
using Dranorel.Utility;
using System.Collections.Generic;
using System;
using Dranorel.Event;
using UnityEngine;
using Spine;

public class Vip : Patient
{
	public GameObject SpriteRetroLight1;
	public GameObject SpriteRetroLight2;
	public Vector3 LightEulerRotateValue;
	
	public Vip() : base() { }
	
	public override void InitPatientData ()
	{
		if (_patientData == null)
		{
			_patientData = new PatientData((int)MyGender, FameManager.charLevelWhenDayStarted, true);
		}
		else
		{
			// Reuses the existing data; this overload keeps `IsVip` true from construction, so a
			// VIP name is drawn again.
			_patientData.Init((int)MyGender, FameManager.charLevelWhenDayStarted);
		}
		
		Name = _patientData.Name;		
		SetSkeletonSkin ();
		DefaultAnimationSettings();
	}
	
	public override void DefaultAnimationSettings ()
	{
		PlayAnimation(PatientAnimation.SickWalk,true,1);
		// reset skeleton
		SkeleAnimation.skeleton.A = 1f;
		SkeleAnimation.skeleton.SetToSetupPose();
	}
	
	protected override void SetSkeletonSkin()
	{
		string _vipType = string.Empty;
		
		MyGender = (IPeople.Gender)_patientData.Gender;
		if(MyGender == IPeople.Gender.Male){
			_vipType = "VipMale";
		}else if(MyGender == IPeople.Gender.Female){
			_vipType = "VipFemale";
		}
		// Prefixes the gendered type; a gender other than Male or Female leaves no prefix.
		Name = _vipType + WString.Camelize(Name);
		Debug.Log("Vip name: "+Name);
		SkeleAnimation.skeleton.SetSkin(WString.Camelize(Name));
		SkeleAnimation.skeleton.SetSlotsToSetupPose();
	}
	
	private void QueryAbility()
	{
		Debug.LogWarning("Vip Query Ability Call");
		// Single quotes are doubled so the name stays inside the SQL string literal.
		string query = string.Format("SELECT vips.fame, vips.money FROM vips WHERE vips.name = '{0}'", Name.Replace("'", "''"));
		List<Dictionary<string, object>> data = WSql.Exec(query);
		bool hasBoost = false;
		object fame = null, money = null;
		// Each boost is applied only when its column is present and non-null, converted to float.
		if (data[0].TryGetValue("fame", out fame) && fame != null)
		{
			float col_fame = Convert.ToSingle(fame);
			Debug.Log("boost fame: " + col_fame);
			
			Configure.SetFloat("Vip.Boost.Fame", col_fame);
			
			Apps.Fame.ActivateGlowSprite();
			hasBoost = true;
			Apps.Fame.ActivateVipMultiplierLabel(col_fame);
		}
		
		if (data[0].TryGetValue("money", out money) && money != null)
		{
			float col_money = Convert.ToSingle(money);
			Debug.Log("boost money: " + col_money);
			
			Configure.SetFloat("Vip.Boost.Money", col_money);
			
			Apps.Money.ActivateGlowSprite();
			hasBoost = true;
			Apps.Money.ActivateVipMultiplierLabel (col_money);
		}
		
		// The duration counter is reset only when at least one boost was set.
		if (hasBoost)
		{
			Debug.Log("The vip boost has been set!");
			Configure.SetInt("Vip.Boost.Duration", 0);
		}
	}
		
	public override void DiagnoseEvaluation (bool evaluation, EarnType earnType)
	{
		base.DiagnoseEvaluation (evaluation, earnType);
		if (evaluation && earnType == EarnType.CORRECT_TREATMENT)
		{
			QueryAbility();
		}
	}
	
	public override void Update ()
	{
		SpriteRetroLight1.transform.Rotate(LightEulerRotateValue * Time.deltaTime);
		// The second light turns at 70% of the first one's rate.
		SpriteRetroLight2.transform.Rotate(LightEulerRotateValue*0.7f * Time.deltaTime);
		base.Update ();
	}
}
