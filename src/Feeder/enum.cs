/*
 * Declares the enums shared across the game's namespaces, plus DranorelObject, a plain holder for
 * class, method and argument strings. Members carry no explicit values, so each one's number is
 * its position from zero; inserting or reordering members changes the numbers stored or compared
 * elsewhere. Dranorel.Event.Name keys the named dispatcher that DranorelBehaviour subscribes to.
 */
using System;

public enum DIRECTION {
	UP,
	DOWN,
	LEFT,
	RIGHT
};

/// <summary>
/// None is 0, so an unset MenuType field defaults to None.
/// </summary>
public enum MenuType
{
	None,
	Buildings,
	Options,
	Diagnosis,
	Restock,
	Summary,
	LevelUp,
	Unlock,
	Quest,
	Award,
	IAP
}

public enum StatisticType {
	DaysPlayed,
	TotalRooms,
	MostPatientsVisited,
	MostReferred,
	MostDiagnosed,
	MostTreated,
	PatientReferred,
	PatientDiagnosed,
	PatientMisdiagnosed,
	PatientTreated,
	PatientMistreated,
	VipReferred,
	VipDiagnosed,
	VipMisdiagnosed,
	VipTreated,
	VipMistreated,
	HighestBonusEarned,
	BiggestCombo,
	HighestPayingTreated,
	MoneyEarned,
	HighestMoneyDaily,
	FavouriteTreatmentBought,
	FavouriteTreatmentUsed,
	DiseaseMostTreated,
	EffectMoneyBoost,
	EffectFameBoost,
	EffectDiscountBoost,
	EffectOpenDayBoost,
	EffectPatientTtlBoost,
	EffectVipSpawnBoost
};
/// <summary>
/// All three fields are strings and are null in a default-constructed value.
/// </summary>
public struct DranorelObject
{
	public string Class;
	public string Method;
	public string Argument;
};

namespace Feeder {
	/// <summary>
	/// INFORMATION is 0 and is the default value of a Feeder.Type field.
	/// </summary>
	public enum Type {
		INFORMATION,
		QUEST,
		WARNING,
		MISC,
		VIP
	}
}

namespace Dranorel {
	public enum EarnType {
		REFER_TO_DOCTOR,
		CORRECT_DISEASE,
		USE_TREATMENT_ITEMS,
		TREATMENT_COST,
		CORRECT_TREATMENT,
		CORRECT_TREATMENT_COMPULSARY,
		BUY_ROOM,
		BUY_ITEMS,
		RESET,
		CHEAT,
		GENERIC // use of this if not has proper/cost
	};

}
namespace Quest {
	/// <summary>
	/// Incomplete is 0, so a default Status value reads as Incomplete.
	/// </summary>
	public enum Status
	{
		Incomplete,
		Complete
	}
}

namespace Game.Data {
	/// <summary>
	/// Enum.ToString() yields each identifier exactly as written, including its lowercase spelling.
	/// </summary>
	public enum TableName {
		achievements,
		disease_categories,
		disease_symptoms,
		disease_treatments,
		diseases,
		feeds,
		levels,
		names,
		poeples,
		quest_types,
		quests,
		room_abilities,
		room_ability_types,
		room_categories,
		rooms,
		symptoms,
		treatments,
		vips
	}
}

namespace Dranorel {
	/// <summary>
	/// Inside namespace Dranorel, a bare Type means this enum, not System.Type. Inside
	/// Dranorel.Event it means Event.Type.
	/// </summary>
	public enum Type {
		String,
		Integer,
		Boolean,
		Float
	}
}

namespace Dranorel.Find.Condition {
	/// <summary>
	/// Only EqualTo, Greatest and Lowest lack an And or Or prefix; the rest pair a comparison with
	/// one of those two joiners.
	/// </summary>
	public enum Is
	{
		EqualTo,
		Greatest,
		Lowest,
		AndEqual,
		AndDifferent,
		AndGreater,
		AndSmaller,
		AndAtMost,
		AndAtLeast,
		OrEqual,
		OrDifferent,
		OrGreater,
		OrSmaller,
		OrAtMost,
		OrAtLeast
	}
}

namespace Dranorel.Event {
		public enum Name {
		MenuActivated,
		MenuDeactivated,
		MenuChange,
		ResponsiveEnable,
		ResponsiveDisable,
		GameStateChanged,
		GameStateChangeBetween,
		DayTicked,
		/// <summary>
		/// Every DranorelBehaviour listens for TickTicked, DayTicked and UpdateOnTimer.
		/// </summary>
		TickTicked,
		UpdateOnTimer,
		ScreenResized,
		CameraUpdatePosition,
		RoomNew,
		DisplayFeed,
		CheckLevelUp,
		LeveledUp,
		PlayBonusMultiplier,
		MoneyEarnDidChange,
		FameEarnDidChange,
		NewLogUpdate,
		CheckAwardFufill,
		NewRoomWorking,
		UpdateMaxRoadLength
	}
	
	public enum Type {
		Generic,
		RequireListener
	}
	public enum Input {OnHover, OnPress, OnClick, OnTap, OnDoubleClick, OnDoubleTap, OnDrag}
	public enum GameObjectType {Generic, OnHoverIsOver, OnHoverMoveOut, OnPressIsDown, OnPressIsUp,OnClick, OnDoubleClick, OnSelectSelected, OnSelectNotSelected}
}
