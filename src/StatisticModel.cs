/*
 * Collects the numbers for the statistics screen into a cache keyed by StatisticType: counters and
 * records come from Log, permanent bonuses from Configure, and the room total from Rooms.
 * SetupInformation fills or overwrites the cache and must run before GetInformation, which returns
 * null for any key that is not cached. It also finds three favourite names. For each of three
 * Configure key prefixes it picks the key with the highest count and stores that key with the
 * prefix removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Dranorel;
using Find = Dranorel.Find;

/*  For time being, Plugin doesn't support System.Data.DataTable, SQLite.IDataReader
    But Data must be implemented as a Dictionary!
    */
    public class StatisticModel: Object {
    private Dictionary<StatisticType, object> _dataCache = new Dictionary<StatisticType, object>();
    
    
    public object GetInformation(StatisticType key) 
    {
        // An empty cache only logs here; the key check below then returns null.
        if(_dataCache.Count <= 0)
        {
            Debug.LogError("Statistic information is not setup. Must call SetupInformation() before getting!");
        }
        
        if(!_dataCache.ContainsKey(key))
        {
            Debug.LogError("no " + key + " key found");
            return null;
        }
        
        return _dataCache[key];
    }
    
    public void SetupInformation() 
    {    
        Debug.Log("Setup statistic!");
        _dataCache[StatisticType.DaysPlayed] = Log.Get("DaysOpen.Days", 0);
        _dataCache[StatisticType.TotalRooms] = Rooms.WorkingRoomCount; //I was given field total building from room module
            
        _dataCache[StatisticType.MostPatientsVisited] = Log.Get("MostPatientVisited", 0);
        _dataCache[StatisticType.MostReferred] = Log.Get("MostReferred", 0);
        _dataCache[StatisticType.MostDiagnosed] = Log.Get("MostDiagnosed", 0);
        _dataCache[StatisticType.MostTreated] = Log.Get("MostTreated", 0);
        
        _dataCache[StatisticType.PatientReferred] = Log.Get("PatientsReferred.Referred", 0);
        _dataCache[StatisticType.PatientDiagnosed] = Log.Get("PatientsDiagnosed.Diagnosed", 0);
        _dataCache[StatisticType.PatientMisdiagnosed] = Log.Get("PatientsMisdiagnosed.Misdiagnosed", 0);
        _dataCache[StatisticType.PatientTreated] = Log.Get("PatientsTreated.Treated", 0);
        _dataCache[StatisticType.PatientMistreated] = Log.Get("PatientsMistreated.Mistreated", 0);
        _dataCache[StatisticType.VipReferred] = Log.Get("VIPReferred.VIP", 0);
        _dataCache[StatisticType.VipDiagnosed] = Log.Get("VIPDiagnosed.VIP", 0);
        _dataCache[StatisticType.VipMisdiagnosed] = Log.Get("VIPMisdiagnosed.VIP", 0);
        _dataCache[StatisticType.VipTreated] = Log.Get("VIPTreated.VIP", 0);
        _dataCache[StatisticType.VipMistreated] = Log.Get("VIPMistreated.VIP", 0);
        
        
        _dataCache[StatisticType.HighestBonusEarned] = Log.Get("HighestBonusEarned", 0);
        _dataCache[StatisticType.BiggestCombo] = Log.Get("BiggestCombo", 0);
        _dataCache[StatisticType.HighestPayingTreated] = Log.Get("HighestPayingTreated", 0);
        _dataCache[StatisticType.MoneyEarned] = Log.Get("Money.Earned", 0);
        _dataCache[StatisticType.HighestMoneyDaily] = Log.Get("HighestMoneyDaily", 0);
        
        
        _dataCache[StatisticType.EffectMoneyBoost] = Configure.Get("Bonus.Correct.Money", 0);
        _dataCache[StatisticType.EffectFameBoost] = Configure.Get("Bonus.Correct.Fame", 0);
        _dataCache[StatisticType.EffectDiscountBoost] = Configure.Get("Bonus.Buying.Money", 0);
        _dataCache[StatisticType.EffectOpenDayBoost] = Configure.Get("Timer.Extra", 0);
        _dataCache[StatisticType.EffectPatientTtlBoost] = Configure.Get("Bonus.Patient.Time", 0);
        _dataCache[StatisticType.EffectVipSpawnBoost] = Configure.GetInt("Vip.NumVipRoom");
            
        
        // Each result is enumerated as string keys with object values, and the values are cast to
        // int below, so each must be a boxed int.
        var favTreatmentBought = Configure.FindKeys("Log.TreatmentItemPurchase", Find.Condition.Is.EqualTo);
        var favTreatmentUsed = Configure.FindKeys("Log.TreatmentItemUseCorrect", Find.Condition.Is.EqualTo);
        var diseaseMostTreated = Configure.FindKeys("Log.DiseaseTreatmentCorrect", Find.Condition.Is.EqualTo);
       
        // Starting at -1 with a <= test means the first entry with a count of 0 or more is taken
        // and a tie goes to the later entry in enumeration order: counts A 3, B 5, C 5 pick C.
        int maxValue = -1;
        string resultName = "";
        foreach(KeyValuePair<string, object> val in favTreatmentBought) 
        {
            if(maxValue <= (int)val.Value) 
            {   
                resultName = val.Key;
                maxValue = (int)val.Value;
            }
        }
            
        // Strips the prefix with its dot, e.g. "Log.TreatmentItemPurchase.X" becomes "X"; with no
        // entries the cached name is an empty string.
        resultName = resultName.Replace("Log.TreatmentItemPurchase.", string.Empty);
        _dataCache[StatisticType.FavouriteTreatmentBought] = resultName;


        // Same highest-count search over the treatment items used correctly.
        maxValue = -1;
        resultName = string.Empty;
        foreach (KeyValuePair<string, object> val in favTreatmentUsed) 
        {
            if (maxValue <= (int)val.Value) 
            {
                resultName = val.Key;
                maxValue = (int)val.Value;
            }
        }
            
        resultName = resultName.Replace("Log.TreatmentItemUseCorrect.", string.Empty);
        _dataCache[StatisticType.FavouriteTreatmentUsed] = resultName;
            
        
        // Same search over the diseases treated correctly; the log line fires on every new or tied
        // maximum.
        maxValue = -1;
        resultName = string.Empty;
        foreach (KeyValuePair<string, object> val in diseaseMostTreated) 
        {
            if (maxValue <= (int)val.Value) 
            {
                Debug.Log("Lowest value!");
                resultName = val.Key;
                maxValue = (int)val.Value;
            }
        }
            
        resultName = resultName.Replace("Log.DiseaseTreatmentCorrect.", string.Empty);
        _dataCache[StatisticType.DiseaseMostTreated] = resultName;
        
        //Clean data after processing.
        maxValue = -1;
        resultName = "";
    }
        
}
