/*
 * Routes achievement events from the game code that detects them to the achievement objects that
 * have subscribed. One shared AchievementEvent holds a public delegate field for each event kind,
 * and achievement objects add their handler methods to these fields. Game code calls the matching
 * ...Event method with an EventArgs subclass that carries the data. Each raise method calls every
 * subscribed handler synchronously, with the hub as sender; when nothing is subscribed, it writes
 * a Unity log line and drops the event. Init clears every field, so it must run before any
 * handlers are added.
 */
using UnityEngine;
using System;

/// <summary>
/// Every delegate has the (sender, args) shape of a standard .NET event, and each takes the
/// EventArgs subclass declared further down that carries its data.
/// </summary>
public delegate void CompleteTargetHeightCheck(object sender, CompleteTargetHeightEventArgs  e);
public delegate void ComboStateAppearNumCheck(object sender, ComboStateAppearNumEventArgs  e);
public delegate void ComboStateAppearCheck(object sender, ComboStateAppearEventArgs  e);
public delegate void NotDieBeforeDeadlineCheck(object sender, NotDieBeforeDeadlineEventArgs  e);
public delegate void NoComboCompleteCheck(object sender, NoComboCompleteEventArgs  e);
public delegate void CompleteAndShareCheck(object sender, CompleteAndShareEventArgs  e);
public delegate void HasTargetLifeNumberCheck(object sender, HasTargetLifeNumberEventArgs e);
public delegate void ComboInStartCheck(object sender, ComboInStartEventArgs e);
public delegate void CompleteWithAnyComboCheck(object sender, CompleteWithAnyComboEventArgs e);
public delegate void TargetAnimalDeathCountCheck(object sender, TargetAnimalDeathCountEventArgs e);
public delegate void LastAnimalCheck(object sender, LastAnimalEventArgs e);
public delegate void TargetAnimalUsedCountCheck(object sender, TargetAnimalUsedCountEventArgs e);
public delegate void BuyBigPresentCheck(object sender, BuyBigPresentEventArgs e);

public class AchievementEvent
{
	/// <summary>
	/// These are plain public delegate fields rather than C# events, so any caller can add a
	/// handler with +=, remove one with -=, overwrite the field or invoke it. A handler added twice
	/// runs twice each time the event is raised.
	/// </summary>
	public CompleteTargetHeightCheck OnCompleteTargetHeightCheck;
	public ComboStateAppearNumCheck OnComboStateAppearNumCheck;
	public ComboStateAppearCheck OnComboStateAppearCheck;
	public NotDieBeforeDeadlineCheck OnNotDieBeforeDeadlineCheck;
	public NoComboCompleteCheck OnNoComboCompleteCheck;
	public CompleteAndShareCheck OnCompleteAndShareCheck;
	public HasTargetLifeNumberCheck OnHasTargetLifeNumberCheck;
	public ComboInStartCheck OnComboInStartCheck;
	public CompleteWithAnyComboCheck OnCompleteWithAnyComboCheck;
	public TargetAnimalDeathCountCheck OnTargetAnimalDeathCountCheck;
	public LastAnimalCheck OnLastAnimalCheck;
	public TargetAnimalUsedCountCheck OnTargetAnimalUsedCountCheck;
	public BuyBigPresentCheck OnBuyBigPresentCheck;

	/// <summary>
	/// The instance is created on the first request, and nothing in this class resets it
	/// afterwards.
	/// </summary>
	private static AchievementEvent _instance = null;
	/// <summary>
	/// Constructs the base AchievementEvent on the first call only, and returns that same instance
	/// on every call.
	/// </summary>
	public static AchievementEvent GetInstance()
	{
		if(_instance == null)
		{
			_instance = new AchievementEvent();
		}
		return _instance;
	}

	/// <summary>
	/// Drops every subscription at once by nulling all thirteen fields, so any handler added before
	/// this call is lost. Call it first, then register the achievements that should be active.
	/// </summary>
	public void Init()
	{
		OnCompleteTargetHeightCheck = null;

		OnComboStateAppearNumCheck = null;

		OnComboStateAppearCheck = null;

		OnNotDieBeforeDeadlineCheck = null;

		OnNoComboCompleteCheck = null;

		OnCompleteAndShareCheck = null;

		OnHasTargetLifeNumberCheck = null;

		OnComboInStartCheck = null;

		OnCompleteWithAnyComboCheck = null;

		OnTargetAnimalDeathCountCheck = null;

		OnLastAnimalCheck = null;

		OnTargetAnimalUsedCountCheck = null;

		OnBuyBigPresentCheck = null;
	}

	/// <summary>
	/// Every raise method follows this pattern: read the field once, then invoke it with this as
	/// sender. Handlers run in the order they were added. A handler that unsubscribes itself does
	/// not disturb the call in progress, because the invocation list already read cannot change.
	/// </summary>
	public virtual void CompleteTargetHeightEvent(CompleteTargetHeightEventArgs e)
	{
		// Invoking a null delegate would throw a NullReferenceException; this check turns an event
		// with no subscribers into a log line instead.
		if(OnCompleteTargetHeightCheck != null)
			OnCompleteTargetHeightCheck(this, e); 
		else
			Debug.Log ("CompleteTargetHeightEvent Not Registered");
	}

	public virtual void ComboStateAppearNumEvent(ComboStateAppearNumEventArgs e)
	{
		if(OnComboStateAppearNumCheck != null)
			OnComboStateAppearNumCheck(this, e); 
		else
			Debug.Log ("ComboStateAppearNumEvent Not Registered");
	}

	public virtual void ComboStateAppearEvent(ComboStateAppearEventArgs e)
	{
		if(OnComboStateAppearCheck != null)
			OnComboStateAppearCheck(this, e); 
		else
			Debug.Log ("ComboStateAppearEvent Not Registered");
		
	}

	public virtual void NotDieBeforeDeadlineEvent(NotDieBeforeDeadlineEventArgs e)
	{
		if(OnNotDieBeforeDeadlineCheck != null)
			OnNotDieBeforeDeadlineCheck(this, e); 
		else
			Debug.Log ("NotDieBeforeDeadlineEvent Not Registered");
	}

	public virtual void NoComboCompleteEvent(NoComboCompleteEventArgs e)
	{
		if(OnNoComboCompleteCheck != null)
			OnNoComboCompleteCheck(this, e); 
		else
			Debug.Log ("NoComboCompleteEvent Not Registered");
	}

	public virtual void CompleteAndShareEvent(CompleteAndShareEventArgs e)
	{
		if(OnCompleteAndShareCheck != null)
			OnCompleteAndShareCheck(this, e); 
		else
			Debug.Log ("CompleteAndShareEvent Not Registered");
	}

	public virtual void HasTargetLifeNumberEvent(HasTargetLifeNumberEventArgs e)
	{
		if(OnHasTargetLifeNumberCheck != null)
			OnHasTargetLifeNumberCheck(this, e); 
		else
			Debug.Log ("HasTargetLifeNumberEvent Not Registered");
	}

	public virtual void ComboInStartEvent(ComboInStartEventArgs e)
	{
		if(OnComboInStartCheck != null)
			OnComboInStartCheck(this, e); 
		else
			Debug.Log ("OnComboInStartEvent Not Registered");
	}

	public virtual void CompleteWithAnyComboEvent(CompleteWithAnyComboEventArgs e)
	{
		if(OnCompleteWithAnyComboCheck != null)
			OnCompleteWithAnyComboCheck(this, e); 
		else
			Debug.Log ("CompleteWithAnyComboEvent Not Registered");
	}

	public virtual void TargetAnimalDeathCountEvent(TargetAnimalDeathCountEventArgs e)
	{
		if(OnTargetAnimalDeathCountCheck != null)
			OnTargetAnimalDeathCountCheck(this, e); 
		else
			Debug.Log ("TargetAnimalDeathCountEvent Not Registered");
	}

	public virtual void LastAnimalEvent(LastAnimalEventArgs e)
	{
		if(OnLastAnimalCheck != null)
			OnLastAnimalCheck(this, e); 
		else
			Debug.Log ("LastAnimalEvent Not Registered");
	}

	public virtual void TargetAnimalUsedCountEvent(TargetAnimalUsedCountEventArgs e)
	{
		if(OnTargetAnimalUsedCountCheck != null)
			OnTargetAnimalUsedCountCheck(this, e); 
		else
			Debug.Log ("TargetAnimalUsedCountEvent Not Registered");
	}

	public virtual void BuyBigPresentEvent(BuyBigPresentEventArgs e)
	{
		if(OnBuyBigPresentCheck != null)
			OnBuyBigPresentCheck(this, e); 
		else
			Debug.Log ("BuyBigPresentEvent Not Registered");
	}

}

/// <summary>
/// Holds the data for one succeeded achievement: its id, a message and an icon name.
/// </summary>
public class AchieveSuccessMessageInfo
{
	public string message;
	public string iconName;
	public int achieveId;

	/// <summary>
	/// Passes to Init with no icon name supplied by the caller.
	/// </summary>
	public AchieveSuccessMessageInfo(string msg, int aid)
	{
		Init (msg, "", aid);
	}
	private void Init(string msg, string iconname, int aid)
	{
		message = msg;
		iconName = iconname;
		achieveId = aid;
	}
}

/// <summary>
/// Each args class exposes readonly fields that are set once in its constructor, so no handler can
/// change the values that later handlers see.
/// </summary>
public class CompleteTargetHeightEventArgs : EventArgs
{
	/// <summary>
	/// CompleteTargetHeightAchievement compares this with &gt;=, so a height equal to the target
	/// counts as reached.
	/// </summary>
	public readonly float Height;
	public CompleteTargetHeightEventArgs(float height)
	{
		Height = height;
	}
}

public class ComboStateAppearNumEventArgs : EventArgs
{
	/// <summary>
	/// This value is tested for equality against an achievement's target combo state before
	/// anything is counted.
	/// </summary>
	public readonly int comboState;
	public ComboStateAppearNumEventArgs(int state)
	{
		comboState = state;
	}
}

public class ComboStateAppearEventArgs : EventArgs
{
	public readonly int comboState;
	public ComboStateAppearEventArgs(int state)
	{
		comboState = state;
	}
}

public class NotDieBeforeDeadlineEventArgs : EventArgs
{
	public readonly float _Height;
	public readonly int _deadAnimalNum;
	public NotDieBeforeDeadlineEventArgs(float height, int deadAnimalNum)
	{
		_Height = height;
		_deadAnimalNum = deadAnimalNum;
	}
}

public class NoComboCompleteEventArgs : EventArgs
{
	public readonly int _comboNum;
	public NoComboCompleteEventArgs(int comboNum)
	{
		_comboNum = comboNum;
	}
}

public class CompleteAndShareEventArgs : EventArgs
{
	public readonly bool _isSucceed;
	public CompleteAndShareEventArgs(bool isSucceed)
	{
		_isSucceed = isSucceed;
	}
}

public class HasTargetLifeNumberEventArgs : EventArgs
{
	public readonly int _lifeNum;
	public HasTargetLifeNumberEventArgs(int lifeNum)
	{
		_lifeNum = lifeNum;
	}
}

public class ComboInStartEventArgs : EventArgs
{
	public readonly int _comboState;
	public readonly int _animalUsedNum;
	public ComboInStartEventArgs(int comboNum, int animalUsedNum)
	{
		_comboState = comboNum;
		_animalUsedNum = animalUsedNum;
	}
}

public class CompleteWithAnyComboEventArgs : EventArgs
{
	public readonly int _comboState;
	public CompleteWithAnyComboEventArgs(int comboState)
	{
		_comboState = comboState;
	}
}

public class TargetAnimalDeathCountEventArgs : EventArgs
{
	public readonly int _deathNum;
	/// <summary>
	/// Holds a value of the ChapterManager.AnimalSpecies enum, which a handler can use to filter
	/// events by species.
	/// </summary>
	public readonly ChapterManager.AnimalSpecies _specie;
	public TargetAnimalDeathCountEventArgs(int deathNum, ChapterManager.AnimalSpecies specie)
	{
		_deathNum = deathNum;
		_specie = specie;
	}
}

public class LastAnimalEventArgs : EventArgs
{
	public readonly ChapterManager.AnimalSpecies _specie;
	public LastAnimalEventArgs(ChapterManager.AnimalSpecies specie)
	{
		_specie = specie;
	}
}

public class TargetAnimalUsedCountEventArgs : EventArgs
{
	public readonly int _usedNum;
	public readonly ChapterManager.AnimalSpecies _specie;
	public TargetAnimalUsedCountEventArgs(int _usedNum,ChapterManager.AnimalSpecies specie)
	{
		// The parameter has the same name as the field, so this. is needed to reach the field.
		// Without it, the parameter would be assigned to itself and the field would keep its
		// default of 0.
		this._usedNum = _usedNum;
		_specie = specie;
	}
}

public class BuyBigPresentEventArgs : EventArgs
{
	public readonly bool _isPurchased;
	public BuyBigPresentEventArgs(bool isPurchased)
	{
		_isPurchased = isPurchased;
	}
}
