/*
 * Binds the statistics screen's UI widgets to StatisticType keys and provides helpers that write
 * label text, swap icons and fill sprites with ratios or percentages. Each of the four
 * serializable groups registers its own widgets in its own dictionary from its Init, so a key
 * resolves only in the group that registered it. StatisticView.Init ties these together. It shifts
 * the view by LocalTransformOffset, measures the background for the printer indicator and hooks
 * dragging on the content to move that indicator. It then runs each group's Init, aligns the
 * printer panel to the right screen edge and clips the statistic panel against it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Statistic;

namespace Statistic 
{
    public class StatisticViewBase 
    {
        /// <summary>
        /// Per-group map from statistic key to the widget that shows it; AssignWidget fills it and
        /// AssignLabel reads it.
        /// </summary>
        protected Dictionary<StatisticType, GameObject> _widgetDictionary = new Dictionary<StatisticType, GameObject>();
        
        public virtual void AssignWidget(StatisticType type, GameObject widget) 
        {
            // First registration wins: a repeated key keeps its original widget and only logs an
            // error, so calling a group's Init twice logs one error per key.
            if(!_widgetDictionary.ContainsKey(type)) 
            {
                _widgetDictionary[type] = widget;
            }else
            {
                Debug.LogError("The key exist! " + type);
            }
        }
        
        public void AssignLabel(StatisticType type, System.Object data) 
        {
            // Needs the key registered and a UILabel on its widget; an unknown key throws
            // KeyNotFoundException and null data throws on ToString, which matters because
            // StatisticModel.GetInformation returns null for missing keys.
            _widgetDictionary[type].GetComponent<UILabel>().text = data.ToString();
        }
        
        // can use item's name to assign icon Image
        public void AssignItemIconImage(GameObject targetSprite, string imageName)
        {
            Debug.Log("Statistic AssignItemIconImage was called!");
            // Only logs and returns when the target has no SummaryBonusIcon; otherwise the item
            // image is applied at 205 by 205.
            SummaryBonusIcon icon = targetSprite.GetComponent<SummaryBonusIcon>();
            if (icon == null)
            {
                Debug.Log("statistic icon is null");
                return;
            }
            icon.ChangeImageSpriteItem(imageName, 205f,205f);
        }
        
        public void AssignDiseaseIconImage(GameObject targetSprite, string imageName)
        {
            Debug.Log("Statistic AssignDiseaseIconImage was called!");
            SummaryBonusIcon icon = targetSprite.GetComponent<SummaryBonusIcon>();
            if (icon == null)
            {
                Debug.Log("statistic icon is null");
                return;
            }
            icon.ChangeImageSpriteDisease(imageName, false);
        }
        
        public void RatioBarSprite(UISprite targetSprite, int operandA, int operandB) 
        {
            targetSprite.fillDirection = UISprite.FillDirection.Horizontal;
            // Fill is operandA's share of the sum, e.g. 10 and 30 give 0.25; the ints widen to
            // float for CalculateRatio.
            targetSprite.fillAmount = CalculateRatio(operandA, operandB);
        }
        
        // Used to display permanent boost percentage
        // currValue = current perm boost
        // maxValue = maximum perm boost
        public void ProgressBarSprite(UISprite targetSprite, float currValue, float maxValue)
        {
            targetSprite.fillDirection = UISprite.FillDirection.Horizontal;
            // Fill is currValue / maxValue, e.g. 15 of 60 gives 0.25; CalculatePercentage handles
            // a maximum of 0.
            targetSprite.fillAmount = CalculatePercentage(currValue, maxValue);
        }
        
        public void PieChartSprite(UISprite targetSprite, int operandA, int operandB) 
        {
            // Same ratio as RatioBarSprite drawn as a full-circle radial fill, so 1 and 3 cover a
            // quarter of the circle.
            targetSprite.fillDirection = UISprite.FillDirection.Radial360;
            targetSprite.fillAmount = CalculateRatio(operandA, operandB);
        }
        
        /// <summary>
        /// With a maximum of 0 the current value divides itself, so a nonzero value gives a full
        /// bar and 0 an empty one.
        /// </summary>
        private float CalculatePercentage(float currValue, float maxValue) 
        {
            if(maxValue == 0) 
            {
                Debug.LogWarning("Calculate percentage maxValue is 0, division by 0 will occur. Currvalue is assigned to maxValue instead");
                maxValue = currValue;
            }
            
            // The second check covers both values being 0 and returns 0 instead of the NaN that 0
            // / 0 would give.
            return maxValue == 0 ? 0 : currValue / maxValue;
        }
        
        
        // Calculate ratio of two elements. 
        // op1 = operand1
        // op2 = operand2
        // Example: if op1 = 10, op2 = 20, ratio will be 10/(10+20) = 0.33
        private float CalculateRatio(float operandA, float operandB)
        {
            // Equal operands return 0.5 without dividing, which covers 0 and 0 with their zero
            // sum; unequal ones divide, e.g. 0 and 7 give 0, and 7 and 0 give 1.
            if(operandA == operandB) 
            {
                return 0.5f;
            }
            
            return operandA / (operandA + operandB);
        }
        
    }
    
    [Serializable]
    public class General: StatisticViewBase
    {
        public UILabel DaysPlayed;
        public UILabel TotalRooms;
        public UILabel MostPatientsVisited;
        public UILabel MostReferred;
        public UILabel MostDiagnosed;
        public UILabel MostTreated;
        
        public void Init()
        {
            AssignWidget(StatisticType.DaysPlayed, DaysPlayed.gameObject);
            AssignWidget(StatisticType.TotalRooms, TotalRooms.gameObject);
            AssignWidget(StatisticType.MostPatientsVisited, MostPatientsVisited.gameObject);
            AssignWidget(StatisticType.MostReferred, MostReferred.gameObject);
            AssignWidget(StatisticType.MostDiagnosed, MostDiagnosed.gameObject);
            AssignWidget(StatisticType.MostTreated, MostTreated.gameObject);
        }
        
    }
    
    [Serializable]
    public class DiagnoseAndTreatment: StatisticViewBase
    {
        /// <summary>
        /// Counts for ordinary and VIP patients; the four sprites below are not registered by Init
        /// and are left for the sprite helpers.
        /// </summary>
        public UILabel PatientReferred, PatientDiagnose, PatientMisdiagnose;
        public UILabel PatientTreated, PatientMistreated;
        public UILabel VipReferred, VipDiagnose, VipMisdiagnose;
        public UILabel VipTreated, VipMistreated;
        
        public UISprite PatientDiagnoseSprite;
        public UISprite PatientTreatedSprite;
        public UISprite VipDiagnoseSprite;
        public UISprite VipTreatedSprite;
        
        public void Init()
        {
            AssignWidget(StatisticType.PatientReferred, PatientReferred.gameObject);
            AssignWidget(StatisticType.PatientDiagnosed, PatientDiagnose.gameObject);
            AssignWidget(StatisticType.PatientMisdiagnosed, PatientMisdiagnose.gameObject);
            AssignWidget(StatisticType.PatientTreated, PatientTreated.gameObject);
            AssignWidget(StatisticType.PatientMistreated, PatientMistreated.gameObject);
            
            AssignWidget(StatisticType.VipReferred, VipReferred.gameObject);
            AssignWidget(StatisticType.VipDiagnosed, VipDiagnose.gameObject);
            AssignWidget(StatisticType.VipMisdiagnosed, VipMisdiagnose.gameObject);
            AssignWidget(StatisticType.VipTreated, VipTreated.gameObject);
            AssignWidget(StatisticType.VipMistreated, VipMistreated.gameObject);
        }
        
    }
    
    
    [Serializable]
    public class Profit: StatisticViewBase
    {
        public UILabel BonusEarned;
        public UILabel BiggestCombo;        
        public UILabel PayingTreated;
        public UILabel MoneyEarned, HighestMoneyDaily;
        public void Init()
        {
            AssignWidget(StatisticType.HighestBonusEarned, BonusEarned.gameObject);
            AssignWidget(StatisticType.BiggestCombo, BiggestCombo.gameObject);
            AssignWidget(StatisticType.HighestPayingTreated, PayingTreated.gameObject);
            AssignWidget(StatisticType.MoneyEarned, MoneyEarned.gameObject);
            AssignWidget(StatisticType.HighestMoneyDaily, HighestMoneyDaily.gameObject);
        }
        
    }
    
    
    
    [Serializable]
    public class PermanentEffects: StatisticViewBase
    {
        public UISprite MoneyBoost;
        /// <summary>
        /// These are sprites, so Init registers the sprites' game objects under the Effect keys.
        /// </summary>
        public UISprite FameBoost, DiscountBoost, OpenDayBoost, PatientTtlBoost, VipSpawnDayBoost;
        
        public void Init()
        {
            AssignWidget(StatisticType.EffectMoneyBoost, MoneyBoost.gameObject);
            AssignWidget(StatisticType.EffectFameBoost, FameBoost.gameObject);
            AssignWidget(StatisticType.EffectDiscountBoost, DiscountBoost.gameObject);
            AssignWidget(StatisticType.EffectOpenDayBoost, OpenDayBoost.gameObject);
            AssignWidget(StatisticType.EffectPatientTtlBoost, PatientTtlBoost.gameObject);
            AssignWidget(StatisticType.EffectVipSpawnBoost,VipSpawnDayBoost.gameObject);
        }
    }

    public class StatisticView : MonoBehaviour 
    {

        //Used to assign information 
        public Vector3 LocalTransformOffset = Vector3.zero;

        public Statistic.General GeneralMenu;
        public Statistic.DiagnoseAndTreatment DiagnoseAndTreatmentMenu;
        public Statistic.Profit ProfitMenu;
        public Statistic.PermanentEffects PermanentEffectsMenu;
        
        public GameObject ContentObj;//parent data content panel object

        public GameObject PrinterIndicator;//moveable printer indicator object

        public UISprite BackgroundSprite;//background panel where the printer will stop moving

        private Bounds _printerMovementBounds;//background panel bounded box. indicator stopper
        
        private Vector3 _printerIndicatorDir = Vector3.down;//Its default direction

        public float IndicatorSpeed = 10f;//speed of the moveable indication
        
        public GameObject PrinterPanel;//printer panel
        
        public UIPanel StatisticPanel;//Statistic panel

        #region printer_movement
        private void InitPrinterMovementBounds()
        {
            // World-space bounds of the background widget, computed once in Init; later moves or
            // resizes of the background do not change them.
            _printerMovementBounds = NGUIMath.CalculateAbsoluteWidgetBounds(BackgroundSprite.transform);
            Debug.Log("boundminY: " + _printerMovementBounds.min.y);
            Debug.Log("boundMaxY: " + _printerMovementBounds.max.y);
        }
        
        public void MovePrinterIndicator(Vector2 dragDelta)
        {
               
            var maxY = _printerMovementBounds.max.y;
            var minY = _printerMovementBounds.min.y;
            // Base speed plus the horizontal drag size, scaled by frame time: IndicatorSpeed 10,
            // drag x of -5 and deltaTime 0.02 give (10 + 5) * 0.02 = 0.3 world units per drag
            // event; vertical drag adds nothing.
            var speed = (IndicatorSpeed + Mathf.Abs(dragDelta.x)) * Time.deltaTime;
            
            // Direction flips only once the indicator has passed a bound, so it can overshoot by
            // up to one step before turning; between the bounds it keeps the direction stored from
            // the last call.
            if(PrinterIndicator.transform.position.y > maxY) 
            {
                _printerIndicatorDir = Vector3.down;
            }else if(PrinterIndicator.transform.position.y < minY)
            {
                _printerIndicatorDir = Vector3.up;
            }
            
            PrinterIndicator.transform.Translate(_printerIndicatorDir * speed, Space.World);
        }
        
        #endregion
        public void Init()
        {
            // Init is meant to run once: each call adds the offset again, subscribes another drag
            // handler and registers every widget again.
            transform.localPosition += LocalTransformOffset;
            
            // Measured after the offset is applied so the bounds match the view's shifted
            // position.
            InitPrinterMovementBounds();
            
            UIEventListener.Get(ContentObj).onDrag += AnimatePrinterIndicator;

            GeneralMenu.Init();
            DiagnoseAndTreatmentMenu.Init();
            ProfitMenu.Init();
            PermanentEffectsMenu.Init();
            
            // Runs last so the clip range is computed from the printer panel's final position.
            AdjustPanelPrinter();
        }
        
        void AnimatePrinterIndicator(GameObject go, Vector2 delta)
        {
            MovePrinterIndicator(delta);
        }
        
        void AdjustPanelPrinter()
        {
            // World position of the UI camera's top-right viewport corner; only its x is used.
            var screenTop = CameraCollection.Ui.ViewportToWorldPoint(new Vector3(1,1,0));
            var printerInfo = NGUIMath.CalculateAbsoluteWidgetBounds(PrinterPanel.transform);
          

            // Puts the printer panel's pivot at the right edge minus half its half-width, e.g.
            // edge x 2 and a width of 1 (extents 0.5) give x 1.75; y and z are kept.
            PrinterPanel.transform.position = new Vector3(screenTop.x - (printerInfo.extents.x * 0.5f), PrinterPanel.transform.position.y, PrinterPanel.transform.position.z);
            float rightBounding = PrinterPanel.transform.localPosition.x - 500;
            // Sets the clip region's center x, the first clipRange component in NGUI, to 500 units
            // less than the printer panel's local x, keeping the other three components.
            StatisticPanel.clipRange = new Vector4(rightBounding, StatisticPanel.clipRange.y, StatisticPanel.clipRange.z, StatisticPanel.clipRange.w);
        }
    }
}
