/*
 * Computes the signed money or fame change for one earning event, logs it, and lets subclasses
 * show it. EarnFor picks a rule by EarnType, reads modifiers from Configure through _config, and
 * applies the VIP boost and the combo multiplier. It then passes the result to EarningDidChange
 * and DisplayCostingLabel. The combo multiplier grows with each correct treatment and returns to 1
 * on a referral, on a day change, or when reset directly. Its counter is mirrored to Configure and
 * its best run to SummaryData, and the glow shows whether a VIP boost key exists for this earning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dranorel;

namespace Dranorel
{
    [RequireComponent(typeof(UIButton))]
    public abstract class IEarnFactory : DranorelBehaviour
    {
        public UISprite ShootingPoint;
        public abstract string EarnName { get; set; }
        private UIButton _button;
        /// <summary>
        /// Starts at 1, so with no combo the plain amount is paid. Each correct treatment adds
        /// MultiplierBonusIncrement, so with 0.1 three in a row give 1.3.
        /// </summary>
        [HideInInspector] public float MultiplierBonus = 1f;
        public float MultiplierBonusIncrement = 0.1f;
        /// <summary>
        /// Backing store for _comboCounter; write through the property so Configure stays in step.
        /// </summary>
        private int _combo_counter;

        /// <summary>
        /// Pool of floating labels used by CreateUiLabel; a label can be reused once its GameObject
        /// is inactive.
        /// </summary>
        protected List<UILabel> _labelList = new List<UILabel>();
        /// <summary>
        /// Running total kept in Configure under Character.&lt;EarnName&gt;. EarnFor only reads it,
        /// in the RESET case, and never writes it.
        /// </summary>
        public float Current
        {
            get
            {
                return Configure.GetFloat("Character." + EarnName);
            }

            set
            {
                Configure.SetFloat("Character." + EarnName, value);
            }
        }

        /// <summary>
        /// Turns off the collider so clicks stop reaching the button, then lets the subclass react.
        /// </summary>
        private void _disableButton()
        {
            this.GetComponent<Collider>().enabled = false;
            this.DisableButton();
        }
        protected int _comboCounter
        {
            get { return _combo_counter; }
            set
            {
                // Configure is written only when the stored value actually differs.
                if (Configure.GetInt("Log.ComboCounter") != value)
                {
                    Configure.SetInt("Log.ComboCounter", value);
                }
                _combo_counter = value;
            }
        }

        public void ResetBonusMultiplier()
        {
            // Acts only while a combo is running. It then sets the multiplier back to 1, sets the
            // counter to 0 and asks the bonus labels to hide.
            if (_comboCounter > 0)
            {
                Debug.LogWarning("ResetBonusMultiplier!!");
                this.MultiplierBonus = 1f;
                this._comboCounter = 0;
                this.DeactivateBonusMultiplierLabel();
            }
        }

        public float Multiplier
        {
            get { return this.MultiplierBonus; }
            // Every assignment counts as one more combo step, even if the value is unchanged. The
            // longest run seen is kept in SummaryData and logged as BonusMultiplier.
            set
            {
                this.MultiplierBonus = value;
                this._comboCounter++;
                if (this._comboCounter > SummaryData.ComboCounter)
                {
                    SummaryData.ComboCounter = this._comboCounter;
                    Log.CompareGreaterInt("BonusMultiplier", SummaryData.ComboCounter);
                }
            }
        }
        /// <summary>
        /// Scales the amount by the current combo multiplier and records the largest scaled amount
        /// in SummaryData.HighestPaidTreated. For example, 120 with a multiplier of 1.2 returns
        /// 144.
        /// </summary>
        protected virtual float CalculateBonusMultiplier(float costing)
        {
            float payout = costing * this.MultiplierBonus;
            if (payout > SummaryData.HighestPaidTreated)
            {
                SummaryData.HighestPaidTreated = payout;
            }
            return payout;
        }

        public virtual void DisableButton()
        {
        }

        public virtual void EnableButton() { }
        private void _enableButton()
        {
            this.GetComponent<Collider>().enabled = true;
            this.EnableButton();
        }


        public virtual void EarningDidChange(float costing) { }

        /// <summary>
        /// Caches the UIButton and subscribes to the global responsive events, so the collider
        /// follows them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (this._button == null)
            {
                this._button = this.GetComponent<UIButton>();
            }
            Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.ResponsiveDisable,
                                                  new Callback(this._disableButton));
            Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.ResponsiveEnable,
                                                  new Callback(this._enableButton));
        }

        protected override void Start()
        {

            // Only the key's presence is checked, so a stored boost of zero still lights the glow.
            if (Configure.HasKey("Vip.Boost." + this.EarnName))
            {
                ActivateGlowSprite();
            }
            else
            {
                DeactivateGlow();
            }

        }

        protected override void OnDestroy()
        {

            Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.ResponsiveDisable,
                                                  new Callback(this._disableButton));
            Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.ResponsiveEnable,
                                                  new Callback(this._enableButton));

            base.OnDestroy();
        }

        /// <summary>
        /// Reads a modifier from Configure. A key ending in "." has EarnName appended. A magnitude
        /// below 1 is a ratio, so 0.2 on 50 gives 10. A magnitude of 1 or more is a flat amount, so
        /// 5 on 50 gives 5. When the key is missing or zero, _default is returned as a flat value,
        /// not a ratio.
        /// </summary>
        private float _config(string key, float costing, float _default = 0)
        {
            if (key.EndsWith("."))
            {
                key = key + this.EarnName;
            }
            if (Configure.HasKey(key))
            {
                float value = Configure.GetFloat(key);
                if (Mathf.Abs(value) > 0)
                {
                    if (Mathf.Abs(value) < 1)
                    {
                        return value * costing;
                    }
                    else
                    {
                        return value;
                    }
                }
            }
            return _default;
        }
        public float EarnFor(EarnType type, float costing)
        {
            return this.EarnFor(type, costing, 0);
        }
        /// <summary>
        /// Returns the signed amount for one event without changing Current; positive values are
        /// earnings and negative ones spending. Types with no case pass costing through unchanged.
        /// </summary>
        public float EarnFor(EarnType type, float costing, int ref_id)
        {
            switch (type)
            {
                case EarnType.REFER_TO_DOCTOR:

                    // With Cost.Refer at 0.5 and costing 100, refer is 50. A Vip.Boost of 0.2 is
                    // taken on refer and adds 10, giving 60. A referral also ends the combo.
                    float refer = this._config("Cost.Refer.", costing, 0.3f);
                    costing = refer + this._config("Vip.Boost.", refer);
                    this.ResetBonusMultiplier();
                    break;

                case EarnType.CORRECT_DISEASE:
                    Debug.Log("[IEARN_FACTORY] Correct_Disease");

                    // The boost is applied first, then the multiplier: 100 with Vip.Boost 0.2
                    // becomes 120, and a multiplier of 1.2 makes it 144.
                    costing += this._config("Vip.Boost.", costing);
                    costing = CalculateBonusMultiplier(costing);
                    break;

                case EarnType.USE_TREATMENT_ITEMS:
                    {
                        // The incoming amount is replaced, not added to. A ratio key scales it, a
                        // flat key overrides it, and a missing or zero key yields 0.
                        costing = this._config("Cost.Use.Treatment.", costing, 0);
                    }
                    break;


                case EarnType.CORRECT_TREATMENT:
                    costing += this._config("Vip.Boost.", costing);
                    costing = CalculateBonusMultiplier(costing);
                    // Bonus.Correct is measured on the boosted, multiplied amount. For example,
                    // 100 with boost 0.2 and multiplier 1.0 gives 120, and a bonus of 0.5 adds 60
                    // for 180.
                    costing += this._config("Bonus.Correct.", costing);
                    // The multiplier is raised after this payout, so the higher value applies from
                    // the next correct treatment on. The setter also advances the combo counter.
                    this.Multiplier = MultiplierBonus + MultiplierBonusIncrement;
                    this.ActivateBonusMultiplierLabel();
                    Debug.LogWarning("[EARN_FACTORY] CALL ME!!");
                    break;

                case EarnType.TREATMENT_COST:
                    Debug.Log("[IEARN_FACTORY] costing for treatment " + costing + " EarnName: " + this.EarnName);
                    // The result is the Bonus.Treatment value alone, scaled or flat, or 0 when the
                    // key is missing or zero.
                    costing = this._config("Bonus.Treatment.", costing, 0);
                    break;

                /*************************************************
                                 *
                                 *Use Cash To Build Room & Buy Item
                                 *
                                 *************************************************/

                case EarnType.BUY_ROOM:
                    Debug.Log("[IEARN_FACTORY] costing for buying " + costing + " EarnName: " + this.EarnName);
                    // Purchases come out as negative whole numbers whatever sign is passed in:
                    // 12.7 and -12.7 both give -12.
                    costing = 0 - (int)Mathf.Abs(costing);
                    break;
                case EarnType.BUY_ITEMS:
                    Debug.Log("[IEARN_FACTORY] costing for buying " + costing + " EarnName: " + this.EarnName);
                    costing = 0 - (int)Mathf.Abs(costing);
                    break;


                case EarnType.RESET:
                    // Here costing is a target total, and the result is the change needed to reach
                    // it: a target of 500 with Current at 320 gives 180.
                    costing = costing - this.Current;
                    break;

            }
            // Zero goes to the Used branch. The key capitalises EarnName's first letter, so an
            // EarnName of fame logs as Fame.Earned, with the amount truncated toward zero.
            if (costing > 0)
            {
                Log.Increase(char.ToUpper(this.EarnName[0]) + this.EarnName.Substring(1) + ".Earned", (int)costing);
            }
            else
            {
                Log.Increase(char.ToUpper(this.EarnName[0]) + this.EarnName.Substring(1) + ".Used", (int)costing);
            }
            // The subclass hooks run after logging and receive the same final value that is
            // returned.
            this.EarningDidChange(costing);
            this.DisplayCostingLabel(costing);
            return costing;
        }

        public float LabelOffset = 5;
        public UIWidget.Pivot LabelPivot;
        public UIFont fontStyle;
        public virtual void DisplayCostingLabel(float costing)
        {

        }

        /// <summary>
        /// Reuses the first inactive label in the pool, switching it on with the new text, and
        /// creates one under parent only when none is free. The pool only grows.
        /// </summary>
        protected WidgetMotor CreateUiLabel(GameObject parent, string text)
        {

            for (int i = 0; i < _labelList.Count; i++)
            {
                if (!_labelList[i].gameObject.activeSelf)
                {
                    _labelList[i].gameObject.SetActive(true);
                    _labelList[i].text = text;
                    return _labelList[i].gameObject.GetComponent<WidgetMotor>();
                }
            }
            // Only newly created labels receive LabelPivot and fontStyle; a reused label keeps the
            // settings it got when it was created.
            UILabel uiLabel = NGUITools.AddWidget<UILabel>(parent);
            uiLabel.gameObject.AddComponent<WidgetMotor>();
            uiLabel.pivot = LabelPivot;
            uiLabel.font = fontStyle;
            uiLabel.text = text;
            _labelList.Add(uiLabel);
            return uiLabel.gameObject.GetComponent<WidgetMotor>();

        }



        /// <summary>
        /// Any day change ends the running combo.
        /// </summary>
        protected override void UpdateOnDay(int no_of_days_passed)
        {
            this.ResetBonusMultiplier();
        }


        public GameObject GlowSprite;
        public UILabel VipMultiplierLabel;



        /// <summary>
        /// Logs and returns when GlowSprite is unassigned; otherwise shows it if it is hidden.
        /// </summary>
        public void ActivateGlowSprite()
        {
            if (this.GlowSprite == null)
            {
                Debug.Log("GlowSprite not found in " + this.gameObject.name);
                return;
            }
            if (!this.GlowSprite.gameObject.activeSelf)
            {
                this.GlowSprite.gameObject.SetActive(true);
            }
        }

        public void DeactivateGlow()
        {
            if (this.GlowSprite.gameObject.activeSelf)
            {
                this.GlowSprite.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// boost is a fraction, so 0.3 shows as VIP boost +30%. If the label is already shown, this
        /// only warns, then still resets the text and plays the pumping animation again.
        /// </summary>
        public void ActivateVipMultiplierLabel(float boost)
        {
            if ((this.VipMultiplierLabel.gameObject.activeSelf))
            {
                Debug.LogWarning("[IEARN_FACTORY]Vip multiplier is already active");
            }

            this.VipMultiplierLabel.gameObject.SetActive(true);
            float percentary = boost * 100;
            // Seven digits, as the engine's runtime printed a float: 0.3 shows as 30, not 30.000002.
            this.VipMultiplierLabel.text = "VIP boost +" + percentary.ToString("G7") + "%";
            this.VipMultiplierLabel.GetComponent<WidgetMotor>().Pumping(10, 30);
        }

        /// <summary>
        /// Warns when the label is already hidden, but still deactivates it.
        /// </summary>
        public void DeactivateVipMultiplierLabel()
        {
            if (!(this.VipMultiplierLabel.gameObject.activeSelf))
            {
                Debug.LogWarning("[IEARN_FACTORY]Vip multiplier is already inactive");
            }

            this.VipMultiplierLabel.gameObject.SetActive(false);
        }

        protected virtual void VipMultiplierLocalUpdate()
        {

        }

        public virtual void ActivateBonusMultiplierLabel()
        {

        }

        /// <summary>
        /// Broadcasts a deactivate request twice, once for the Fame and once for the Money bonus
        /// multiplier display, each with RequireListener.
        /// </summary>
        public virtual void DeactivateBonusMultiplierLabel()
        {
            Dranorel.Event.NamedDispatcher<BonusMultiplierMotor.BonusMultiplierState, string, BonusMultiplierMotor.Type>.Broadcast(Dranorel.Event.Name.PlayBonusMultiplier,
                                                                                                                              BonusMultiplierMotor.BonusMultiplierState.Deactivate,
                                                                                                                              string.Empty,
                                                                                                                              BonusMultiplierMotor.Type.Fame,
                                                                                                            Dranorel.Event.Type.RequireListener);
            Dranorel.Event.NamedDispatcher<BonusMultiplierMotor.BonusMultiplierState, string, BonusMultiplierMotor.Type>.Broadcast(Dranorel.Event.Name.PlayBonusMultiplier,
                                                                                                                              BonusMultiplierMotor.BonusMultiplierState.Deactivate,
                                                                                                                              string.Empty,
                                                                                                                              BonusMultiplierMotor.Type.Money,
                                                                                                            Dranorel.Event.Type.RequireListener);
        }
    }
}
