/*
 * Fills the statistics screen from a StatisticModel and closes it on demand. Start creates the
 * model, loads its data with SetupInformation, takes the StatisticView on the same GameObject,
 * calls its Init, and then draws the general, diagnose/treatment, profit and permanent-effect
 * sections in that order. Each draw step reads values by StatisticType from the model and hands
 * them to the matching view section. The close button handler deactivates the room menu and
 * destroys this GameObject.
 */
using Statistic;
using UnityEngine;
using Dranorel;
using static Dranorel.Apps;
using Dranorel.Event;
using Dranorel.Utility;

public class StatisticsController : DranorelBehaviour 
{
	/// <summary>
	/// Created in Start and kept for the object's lifetime; OnEnable reuses it to reload data.
	/// </summary>
	private StatisticModel _statisticModel;
	private StatisticView _statisticView;

	public GameObject CloseButton;

	/// <summary>
	/// Inspector-set maxima, each passed with the matching boost value to ProgressBarSprite in
	/// DrawPermanentEffects.
	/// </summary>
	public float EffectMaxMoney;
	public float EffectMaxFame;
	public float EffectMaxDiscount;
	public float EffectMaxOpenDay;
	public float EffectMaxPatientTtl;
	public float EffectMaxVipSpawn;

	public override void OnEnable()
	{
		// Unity calls OnEnable before Start on the first enable, while the model is still null, so
		// only later re-enables reload data here, and they do not redraw the labels.
		if (_statisticModel != null)
			_statisticModel.SetupInformation();
	}

	protected override void Start()
	{
		_statisticModel = new StatisticModel();

		_statisticModel.SetupInformation();

		_statisticView = GetComponent<StatisticView>();
		// Init runs before DrawAll because every Draw method reads a menu section from the view.
		_statisticView.Init();

		DrawAll();

		// The handler is registered in Start, which runs once, so re-enabling the object adds no
		// second listener.
		Dispatcher.Listen(Dranorel.Event.Input.OnClick, CloseButton.gameObject, CloseButtonOnClick, true);
	}

	/// <summary>
	/// The call order here fixes the order in which the sections are filled; a new section needs
	/// its own Draw method added to this list.
	/// </summary>
	private void DrawAll()
	{
		DrawGeneral();
		DrawDiagnoseTreatment();
		DrawProfit();
		DrawPermanentEffects();
	}

	private void CloseButtonOnClick(GameObject obj)
	{
		RoomMenu.Deactivate(false);

		// Destroying gameObject removes the whole statistics screen this controller sits on, not
		// only the button.
		Dranorel.DranorelBehaviour.Destroy(gameObject);

		Debug.Log("statistic quit");
	}

	private void DrawGeneral()
	{
		General menu = _statisticView.GeneralMenu;

		// Labels here such as MostReferred and MostTreated share their names with the records
		// SummaryData.UpdateLog writes through Dranorel.Log.
		menu.AssignLabel(StatisticType.DaysPlayed, _statisticModel.GetInformation(StatisticType.DaysPlayed));
		menu.AssignLabel(StatisticType.TotalRooms, _statisticModel.GetInformation(StatisticType.TotalRooms));
		menu.AssignLabel(StatisticType.MostPatientsVisited, _statisticModel.GetInformation(StatisticType.MostPatientsVisited));
		menu.AssignLabel(StatisticType.MostReferred, _statisticModel.GetInformation(StatisticType.MostReferred));
		menu.AssignLabel(StatisticType.MostDiagnosed, _statisticModel.GetInformation(StatisticType.MostDiagnosed));
		menu.AssignLabel(StatisticType.MostTreated, _statisticModel.GetInformation(StatisticType.MostTreated));

		// The Debug.Log lines ask the model again instead of reusing the value just assigned, so
		// each one is an extra GetInformation call.
		Debug.Log("DaysPlayed: " + _statisticModel.GetInformation(StatisticType.DaysPlayed));
	}

	private void DrawDiagnoseTreatment()
	{
		DiagnoseAndTreatment menu = _statisticView.DiagnoseAndTreatmentMenu;

		menu.AssignLabel(StatisticType.PatientReferred, _statisticModel.GetInformation(StatisticType.PatientReferred));
		menu.AssignLabel(StatisticType.PatientDiagnosed, _statisticModel.GetInformation(StatisticType.PatientDiagnosed));
		menu.AssignLabel(StatisticType.PatientMisdiagnosed, _statisticModel.GetInformation(StatisticType.PatientMisdiagnosed));
		// Each ratio bar gets the success count first and the failure count second, both cast to
		// int; the same pairing repeats for treated and for the VIP rows below.
		menu.RatioBarSprite(menu.PatientDiagnoseSprite, (int) _statisticModel.GetInformation(StatisticType.PatientDiagnosed), (int) _statisticModel.GetInformation(StatisticType.PatientMisdiagnosed));
		
		menu.AssignLabel(StatisticType.PatientTreated, _statisticModel.GetInformation(StatisticType.PatientTreated));
		menu.AssignLabel(StatisticType.PatientMistreated, _statisticModel.GetInformation(StatisticType.PatientMistreated));
		menu.RatioBarSprite(menu.PatientTreatedSprite, (int) _statisticModel.GetInformation(StatisticType.PatientTreated), (int) _statisticModel.GetInformation(StatisticType.PatientMistreated));

		Debug.Log("PatientTreated: " + _statisticModel.GetInformation(StatisticType.PatientTreated));
		Debug.Log("PatientDiagnosed: " + _statisticModel.GetInformation(StatisticType.PatientDiagnosed));
		Debug.Log("PatientReferred: " + _statisticModel.GetInformation(StatisticType.PatientReferred));
		Debug.Log("PatientMisdiagnosed: " + _statisticModel.GetInformation(StatisticType.PatientMisdiagnosed));
		Debug.Log("PatientMistreated: " + _statisticModel.GetInformation(StatisticType.PatientMistreated));

		menu.AssignLabel(StatisticType.VipReferred, _statisticModel.GetInformation(StatisticType.VipReferred));
		menu.AssignLabel(StatisticType.VipDiagnosed, _statisticModel.GetInformation(StatisticType.VipDiagnosed));
		menu.AssignLabel(StatisticType.VipMisdiagnosed, _statisticModel.GetInformation(StatisticType.VipMisdiagnosed));
		menu.RatioBarSprite(menu.VipDiagnoseSprite, (int) _statisticModel.GetInformation(StatisticType.VipDiagnosed), (int) _statisticModel.GetInformation(StatisticType.VipMisdiagnosed));
		
		menu.AssignLabel(StatisticType.VipTreated, _statisticModel.GetInformation(StatisticType.VipTreated));
		menu.AssignLabel(StatisticType.VipMistreated, _statisticModel.GetInformation(StatisticType.VipMistreated));
		menu.RatioBarSprite(menu.VipTreatedSprite, (int) _statisticModel.GetInformation(StatisticType.VipTreated), (int) _statisticModel.GetInformation(StatisticType.VipMistreated));

		Debug.Log("VipTreated: " + _statisticModel.GetInformation(StatisticType.VipTreated));
		Debug.Log("VipDiagnosed: " + _statisticModel.GetInformation(StatisticType.VipDiagnosed));
		Debug.Log("VipReferred: " + _statisticModel.GetInformation(StatisticType.VipReferred));
		Debug.Log("VipMisdiagnosed: " + _statisticModel.GetInformation(StatisticType.VipMisdiagnosed));
		Debug.Log("VipMistreated: " + _statisticModel.GetInformation(StatisticType.VipMistreated));
	}

	private void DrawProfit()
	{
		Profit menu = _statisticView.ProfitMenu;

		menu.AssignLabel(StatisticType.HighestBonusEarned, _statisticModel.GetInformation(StatisticType.HighestBonusEarned));
		menu.AssignLabel(StatisticType.BiggestCombo, _statisticModel.GetInformation(StatisticType.BiggestCombo));
		menu.AssignLabel(StatisticType.HighestPayingTreated, _statisticModel.GetInformation(StatisticType.HighestPayingTreated));
		menu.AssignLabel(StatisticType.MoneyEarned, _statisticModel.GetInformation(StatisticType.MoneyEarned));
		menu.AssignLabel(StatisticType.HighestMoneyDaily, (int)_statisticModel.GetInformation(StatisticType.HighestMoneyDaily));

		Debug.Log("HighestBonusEarned: " + _statisticModel.GetInformation(StatisticType.HighestBonusEarned));
		Debug.Log("BiggestCombo: " + _statisticModel.GetInformation(StatisticType.BiggestCombo));
		Debug.Log("HighestPayingTreated: " + _statisticModel.GetInformation(StatisticType.HighestPayingTreated));
		Debug.Log("MoneyEarned: " + _statisticModel.GetInformation(StatisticType.MoneyEarned));
		Debug.Log("HighestMoneyDaily: " + _statisticModel.GetInformation(StatisticType.HighestMoneyDaily));
	}

	private void DrawPermanentEffects()
	{
		PermanentEffects menu = _statisticView.PermanentEffectsMenu;

		Debug.Log("MoneyBoost: " + _statisticModel.GetInformation(StatisticType.EffectMoneyBoost));
		// Convertor.ToFloat turns the stored value into a float so it can be drawn against
		// EffectMaxMoney; the five blocks below follow the same read, convert and draw pattern.
		var _moneyBoost = Convertor.ToFloat(_statisticModel.GetInformation(StatisticType.EffectMoneyBoost));
		menu.ProgressBarSprite(menu.MoneyBoost, _moneyBoost, EffectMaxMoney);

		Debug.Log("FameBoost: " + _statisticModel.GetInformation(StatisticType.EffectFameBoost));
		var _fameBoost = Convertor.ToFloat(_statisticModel.GetInformation(StatisticType.EffectFameBoost));
		menu.ProgressBarSprite(menu.FameBoost, _fameBoost, EffectMaxFame);

		Debug.Log("DiscountBoost: " + _statisticModel.GetInformation(StatisticType.EffectDiscountBoost));
		var _discountBoost = Convertor.ToFloat(_statisticModel.GetInformation(StatisticType.EffectDiscountBoost));
		menu.ProgressBarSprite(menu.DiscountBoost, _discountBoost, EffectMaxDiscount);

		Debug.Log("OpenDayBoost: " + _statisticModel.GetInformation(StatisticType.EffectOpenDayBoost));
		var _openDayBoost = Convertor.ToFloat(_statisticModel.GetInformation(StatisticType.EffectOpenDayBoost));
		menu.ProgressBarSprite(menu.OpenDayBoost, _openDayBoost, EffectMaxOpenDay);

		Debug.Log("PatientTtlBoost: " + _statisticModel.GetInformation(StatisticType.EffectPatientTtlBoost));
		var _patientTtlBoost = Convertor.ToFloat(_statisticModel.GetInformation(StatisticType.EffectPatientTtlBoost));
		menu.ProgressBarSprite(menu.PatientTtlBoost, _patientTtlBoost, EffectMaxPatientTtl);

		Debug.Log("VipSpawnTimeBoost: " + _statisticModel.GetInformation(StatisticType.EffectVipSpawnBoost));
		var _vipSpawnBoost = Convertor.ToFloat(_statisticModel.GetInformation(StatisticType.EffectVipSpawnBoost));
		menu.ProgressBarSprite(menu.VipSpawnDayBoost, _vipSpawnBoost, EffectMaxVipSpawn);
	}
}
