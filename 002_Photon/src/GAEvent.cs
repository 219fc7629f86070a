/*
 * An analytics event: category, action, label and value, as the analytics wrappers send them.
 * Each kind sets its category and names its actions.
 */
public class GAEvent
{
	public string category;
	/// <summary>
	/// Typed object so that a subclass's ActionType enum value or a plain string fits; ToString
	/// prints an enum by its name.
	/// </summary>
	public object action;
	public string label;
	public int value;

	public override string ToString()
	{
		// Category "Click", action Tavern, no label and value 0 give "Click.Tavern"; label "x" and
		// value 3 give "Click.Tavern x 3". A value of 0 is never printed.
		return category + "." + action + (label != null ? " " + label : "") + (value != 0 ? " " + value : "");
	}
}

public class GAClick : GAEvent
{
	public enum ActionType
	{
		Settings,
		Tavern,
		QuestScreen,
	}

	public GAClick()
	{
		// The field is public, so an object initializer can still overwrite this category
		// afterwards.
		category = "Click";
	}
}

public class GAVideoQuest : GAEvent
{
	public enum ActionType
	{
		VideoClick,
	}

	public GAVideoQuest()
	{
		category = "Video";
	}
}

public class GACurrencuSpending : GAEvent
{
	public enum ActionType
	{
		Trophies,
	}

	public GACurrencuSpending()
	{
		category = "Spending";
	}
}

public class GAGamePlayGeneral : GAEvent
{
	public enum ActionType
	{
		Social,
		DiceGame,
	}

	public GAGamePlayGeneral()
	{
		category = "GamePlay";
	}
}

public class GATutorial : GAEvent
{
	public enum ActionType
	{
		Tutorial,
	}

	public GATutorial()
	{
		category = "Tutorial";
	}
}

public class GAFacebookEvent : GAEvent
{
	public enum ActionType
	{
		fb_mobile_purchase,
	}

	public GAFacebookEvent()
	{
		category = "Facebook";
	}
}
