/*
 * Runs the ambulance investment menu by stepping the investment through a price list in fixed
 * increments, with each step opening or closing one garage door in ManiaView and refreshing the
 * labels. Start reads the saved investment and on/off flag from Configure, derives the door index,
 * builds the price list, draws the menu and wires the buttons. The investment is static, so
 * ManiaInvestment and CalculateManiaChance return the last value set by any instance. Closing the
 * menu saves the chance and investment to Configure and destroys the menu object.
 */
using UnityEngine;
using System.Collections.Generic;

using Dranorel;

public class ManiaController : DranorelBehaviour 
{
	
	private ManiaView _maniaView;
	private bool _maniaIsEnable;
	/// <summary>
	/// Index of the highest open door and of the current price in the price list; investment equals
	/// (index + 1) times the increment, e.g. index 2 is 300 with the default increment of 100.
	/// </summary>
	private int _numDoorIndex = 0;
	
	public float InvestmentIncrement     = 100.0f;
	private float _maxInvestmentValue    = 2000.0f;
	private float _minInvestmentValue    = 100.0f;
	public int    MaxAmbulance         = 5;
	/// <summary>
	/// Prices per ambulance count, filled by InitDict: increment 100 and MaxAmbulance 5 give 100,
	/// 200, 300, 400, 500.
	/// </summary>
	public List<int> _priceListAmbulanceDict = new List<int>();

	private static float _currInvestment = 100.0f;

	protected override void Start()
	{
		_maniaView = GetComponent<ManiaView>();
		
		
		_currInvestment = Configure.GetInt("Mania.Investment");
		_maniaIsEnable = Configure.GetBool("Mania.Flag");

		// Investment 300 with increment 100 gives index 2, the third door and the third price.
		_numDoorIndex = ((int)_currInvestment / (int)InvestmentIncrement) - 1;

		InitMenu();		
		LinkButtons();				
	}	

	void InitMenu()
	{
		InitDict();
		
		if(_maniaIsEnable)
		{
			_maniaView.ConfigureButtonColor(_maniaView.AddInvestmentButton, _maniaIsEnable);
			_maniaView.ConfigureButtonColor(_maniaView.ReduceInvestmentButton, _maniaIsEnable);
			UpdateLabel();
		}
		else
		{
			_maniaView.ConfigureButtonColor(_maniaView.AddInvestmentButton, _maniaIsEnable);
			_maniaView.ConfigureButtonColor(_maniaView.ReduceInvestmentButton, _maniaIsEnable);
			ResetLabel();
		}
		InitGarageDoor();
	}
	
	void InitDict()
	{
		// The first price equals the increment, so the lowest investment ReduceInvestment can
		// reach is one increment.
		int accumulatedInvestment = (int)InvestmentIncrement;
		_minInvestmentValue = accumulatedInvestment;
		
		for(int i = 0; i < MaxAmbulance; i++)
		{
			_priceListAmbulanceDict.Add(accumulatedInvestment);
			accumulatedInvestment += (int)InvestmentIncrement;
		}
		
		// The maximum is the last price, MaxAmbulance times the increment, e.g. 500 with the
		// defaults.
		_maxInvestmentValue = _priceListAmbulanceDict[_priceListAmbulanceDict.Count - 1];
	}
	
	void InitGarageDoor()
	{
		if(!_maniaIsEnable)
		{
			return;
		}
		
		 
		// Opens doors 0 through numDoorOpen inclusive; investment 200 opens doors 0 and 1, so
		// GarageDoorList needs at least that many entries.
		int numDoorOpen = ((int)_currInvestment / (int)InvestmentIncrement) - 1;
		for(int i = 0; i <= numDoorOpen; i++)
		{
			_maniaView.GarageDoorSwitch(_maniaView.GarageDoorList[i], true);
		}
	}
	
	void LinkButtons()
	{
		// Close, enable and disable pass true for attachNGUIbtn; the two investment buttons use
		// the default false.
		_maniaView.AssignSpriteFunction(_maniaView.CloseButton, CloseButton, true);
		
		_maniaView.AssignSpriteFunction(_maniaView.EnableButton, EnableMania, true);
		
		_maniaView.AssignSpriteFunction(_maniaView.DisableButton, DisableMania, true);

		_maniaView.AssignSpriteFunction(_maniaView.AddInvestmentButton, AddInvestment);
		
		_maniaView.AssignSpriteFunction(_maniaView.ReduceInvestmentButton, ReduceInvestment);
	}	

	public static float CalculateManiaChance()
	{
		
		// Logarithm base 1000 of investment / 50: 100 gives log1000(2), about 0.10, and 500 gives
		// log1000(10), about 0.33.
		float randomChanceValue = Mathf.Log((_currInvestment / 50), 1000);		
		
		return (randomChanceValue);
	}
	
	public static float ManiaInvestment
	{
		get 
		{
			return _currInvestment;
		}
	}
	
	void UpdateLabel()
	{
		// Integer division, so investment 300 with increment 100 shows 3 ambulances.
		int ambulanceOperating = ((int) _currInvestment) / (int)InvestmentIncrement;
		
		_maniaView.AssignLabelText(_maniaView.OperatingAmbulanceLabel, ambulanceOperating.ToString());
		_maniaView.AssignLabelText(_maniaView.OperatingCostLabel, ("$ " + _currInvestment.ToString()));
	}
	
	void ResetLabel()
	{
		_maniaView.AssignLabelText(_maniaView.OperatingAmbulanceLabel, "0");
		_maniaView.AssignLabelText(_maniaView.OperatingCostLabel, "$ 0");
	}
	
	void UpdateGarageDoorAdd()
	{	

		//check if the current state is still below max limit
		if((_numDoorIndex + 1) < _priceListAmbulanceDict.Count)
		{
			Debug.Log("Adding!!!");
			_numDoorIndex += 1;
			// The investment is taken from the price list rather than added to, so it always
			// matches a list entry; at the last index (500 in the default list) the add is
			// skipped.
			_currInvestment = _priceListAmbulanceDict[_numDoorIndex];
			_maniaView.GarageDoorSwitch(_maniaView.GarageDoorList[_numDoorIndex], true);
		}
	}
	
	void UpdateGarageDoorReduce()
	{
		
		//check if it still have at least 1 investment
		if((_numDoorIndex  - 1)>= 0)
		{
			Debug.Log("Reduce!!!");
			
			// The current door closes before the index drops, and the index never goes below 0, so
			// door 0 stays open and the investment stays at least the first price.
			_maniaView.GarageDoorSwitch(_maniaView.GarageDoorList[_numDoorIndex], false);
			_numDoorIndex -= 1;
			_currInvestment = _priceListAmbulanceDict[_numDoorIndex];
		}
	}
	
	void DeinitGarageDoors()
	{
		// Closes one door per price entry, covering every door InitGarageDoor or AddInvestment
		// could have opened.
		for(int i = 0; i < _priceListAmbulanceDict.Count; i++)
		{
			_maniaView.GarageDoorSwitch(_maniaView.GarageDoorList[i], false);
		}
	}

	//local method
	void AddInvestment(GameObject gameobj)
	{
		if(!_maniaIsEnable)
		{
			return;
		}
		
		// While mania is disabled both investment buttons do nothing, and ConfigureButtonColor
		// shows them in the disabled colour.
		UpdateGarageDoorAdd();
		UpdateLabel();
	}
	
	//local method
	void ReduceInvestment(GameObject gameobj)
	{
		if(!_maniaIsEnable)
		{
			return;
		}
		
		UpdateGarageDoorReduce();
		UpdateLabel();
	}	

	//local method
	void CloseButton(GameObject gameobj)
	{

		// The chance is computed from the current investment and saved alongside it before the
		// menu object is destroyed.
		Configure.SetFloat("Mania.Chance", CalculateManiaChance());
		Configure.SetInt("Mania.Investment", (int)_currInvestment);
		Configure.Flush();
		
		Apps.RoomMenu.Deactivate();		
		Destroy(this.gameObject);
		Debug.Log("Mania menu quit");
	}
	
	//local method
	void EnableMania(GameObject gameobj)
	{	
		if(!_maniaIsEnable)
		{
			// Re-enabling reopens doors up to the stored investment, since DisableMania closed
			// them all but left the investment and door index unchanged.
			_maniaIsEnable = true;
			
			_maniaView.ConfigureButtonColor(_maniaView.AddInvestmentButton, _maniaIsEnable);
			_maniaView.ConfigureButtonColor(_maniaView.ReduceInvestmentButton, _maniaIsEnable);
			
			Configure.SetBool("Mania.Flag", _maniaIsEnable);
			InitGarageDoor();
			UpdateLabel();
		}
	}	
	
	//local method
	void DisableMania(GameObject gameObj)
	{		
		if(_maniaIsEnable)
		{
			_maniaIsEnable = false;
			
			_maniaView.ConfigureButtonColor(_maniaView.AddInvestmentButton, _maniaIsEnable);
			_maniaView.ConfigureButtonColor(_maniaView.ReduceInvestmentButton, _maniaIsEnable);
			
			Configure.SetBool("Mania.Flag", _maniaIsEnable);
			DeinitGarageDoors();
			ResetLabel();
		}
	}	
}
