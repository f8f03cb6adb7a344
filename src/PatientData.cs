/*
 * Builds a random patient identity from the game database. The name comes from a gender-matched
 * row, or for a VIP from the vips table, whose row also sets the gender. The disease is a random
 * one with its category, limited by the player's level. Each query takes one row with ORDER BY
 * RANDOM() LIMIT 1. An empty result only logs an error and leaves the earlier field values as they
 * were.
 */
using UnityEngine;
using System.Collections.Generic;
using Dranorel;

public class PatientData {
	public int Gender;
	public int DiseaseId;
	public int DiseaseCategoryId;
	
	public string Name = string.Empty;
	public string DiseaseName;
	public string DiseaseCategoryName;
	
	public bool IsVip;
	
	public	PatientData(int gender, int playerCurrLevel, bool isVip){
		Init (gender, playerCurrLevel, isVip);
	}
	
	
	
	public void Init(int gender, int playerCurrLevel, bool isVip){
		IsVip = isVip;
		if (!IsVip)
			SetRandomNameQuery(gender);
		else
			SetVipName();
		
		SetRandomDiseaseQuery(playerCurrLevel);
	}
	
	/// <summary>
	/// Unlike the three-argument overload, this keeps the current `IsVip` value, so a reused object
	/// stays VIP or not.
	/// </summary>
	public void Init(int gender, int playerCurrLevel){
		if (!IsVip)
			SetRandomNameQuery(gender);
		else
			SetVipName();
		
		SetRandomDiseaseQuery(playerCurrLevel);
	}
		
	/// <summary>
	/// The gender passed to Init is ignored here; `Gender` is replaced by the VIP row's value.
	/// </summary>
	public void SetVipName() {
		string query = "SELECT vips.name, vips.gender FROM vips ORDER BY RANDOM() LIMIT 1";
        List<Dictionary<string, object>> data = WSql.Exec(query);
		if (data.Count > 0) {
            Name = data[0]["name"].ToString();
			Gender = (int)data[0]["gender"];
		} else {
			Debug.LogError("There is no data for the query: " + query);
		}
	}
	
	public void SetRandomNameQuery(int gender){
		string query = "SELECT names.name FROM names WHERE names.gender = "+gender+" ORDER BY RANDOM() LIMIT 1";
        List<Dictionary<string, object>> data = WSql.Exec(query);
        if (data.Count > 0) {
            Name = data[0]["name"].ToString();
			Gender = gender;
        } else {
            Debug.LogError("There is no data for the query: " + query);
        }
	}
	
	public void SetRandomDiseaseQuery(int playerLevel){
		// Picks from diseases whose level_id is at most the given level, e.g. level 3 allows any
		// disease with level_id 3 or lower.
		string query = "SELECT diseases.id, diseases.name, diseases.disease_category_id as category_id, disease_categories.name as category_name FROM diseases LEFT JOIN disease_categories ON diseases.disease_category_id = disease_categories.id WHERE diseases.level_id <= "+playerLevel+" ORDER BY RANDOM() LIMIT 1";
        List<Dictionary<string, object>> data = WSql.Exec(query);
        if (data.Count > 0) {
			DiseaseId = (int)data[0]["id"];
			DiseaseCategoryId = (int)data[0]["category_id"];
            DiseaseName = data[0]["name"].ToString();
            DiseaseCategoryName = data[0]["category_name"].ToString();
        } else {
            Debug.LogError("There is no data for the query: " + query);
        }
	}
}
