/*
 * Shows the player's money on a label and spawns a floating label for each earning, acting as the
 * Money earning of IEarnFactory. Start shows the balance, hooks the tutorial and shows the VIP
 * multiplier label when a money boost is configured.
 */
using UnityEngine;
using Dranorel;


public class MoneyManager : IEarnFactory
{
	public UILabel MoneyLabel;
	public float LabelSpeed;

	public void OnClick()
	{
		// Casting truncates toward zero, so 12.9 reads as 12.
		Dranorel.Apps.Feed.DisplayFeed("Current money " + (int)(Current), Feeder.Type.INFORMATION);
        SfxManager.PlaySfx(SfxManager.SfxName.sfx_ui_feederclick, false);
	}

	/// <summary>
	/// Display the current money.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		MoneyLabel.text = string.Empty + (int)Current;
        
        Dranorel.Apps app_root = Dranorel.Apps.Instance;
        if (app_root.IsTutorialActivate())
        {
            app_root.GetTutorial.MoneyManagerSetup(this);
        }

        if (Dranorel.Configure.HasKey("Vip.Boost.Money"))
        {
            float multiplier = Dranorel.Configure.GetFloat("Vip.Boost.Money");
            ActivateVipMultiplierLabel(multiplier);
        }
	}

	#region IEarnFactory inherited Members

	public override string EarnName { get { return "Money"; } set { } }

	protected override float CalculateBonusMultiplier(float costing)
	{
		var multipliedCosting = base.CalculateBonusMultiplier(costing);
		// Only the extra from the multiplier goes into the summary; e.g. 100 multiplied to 120
		// adds 20.
		var bonus = multipliedCosting - costing;
		SummaryData.MoneyBonus += bonus;

		return multipliedCosting;
	}

	public override void EarningDidChange(float cost)
	{
		Current += cost;
		MoneyLabel.text = string.Empty + (int)Current;
	}

	public override void DisplayCostingLabel(float costing)
	{
		string costingString = string.Empty + (int)costing;

		Vector3 newLabelPos = Vector3.zero;
		newLabelPos = transform.position + (Vector3.right * LabelOffset);

		// The label spawns LabelOffset to the right, rises 4 units, then is reset and deactivated
		// on arrival.
		Vector3 newLabelGoal = newLabelPos + (Vector3.up * 4f);

		// Create a label
		WidgetMotor newLabel = CreateUiLabel(this.gameObject, costingString);
		newLabel.gameObject.transform.position = newLabelPos;
		newLabel.MaxSpeed = LabelSpeed;

		newLabel.MoveTo(newLabelGoal, true);
		// Every 0.1 seconds alpha drops by 0.05 until it reaches 0.02.
		newLabel.FadeOut(0.1f, 0.05f, 0.02f);

	}

    public override void ActivateBonusMultiplierLabel()
    {
        // Each combo step adds ten percent; a counter of 3 gives " Combo x3 (+30%)".
        int comboPercent = _comboCounter * 10;
        string newLabelText = string.Format(" Combo x{0} (+{1}%)", _comboCounter, comboPercent);

        Dranorel.Event.NamedDispatcher<BonusMultiplierMotor.BonusMultiplierState, string, BonusMultiplierMotor.Type>.Broadcast(
            Dranorel.Event.Name.PlayBonusMultiplier,
            BonusMultiplierMotor.BonusMultiplierState.Activate,
            newLabelText,
            BonusMultiplierMotor.Type.Money, Dranorel.Event.Type.RequireListener);
    }

	#endregion
}
