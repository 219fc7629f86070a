/*
 * Builds quality-log events for the GA queue. Every NewEvent overload and NewErrorEvent pass their
 * arguments to CreateNewEvent. It fills a Hashtable keyed by server field names with the event ID,
 * the level, an optional message and optional x, y and z coordinates scaled by the heatmap grid
 * size. Overloads without a position pass nulls, so those fields are left out. Only NewErrorEvent
 * sets the stack flag passed to GA_Queue.AddItem.
 */
using System;
using UnityEngine;
using System.Collections;

public class GA_Quality
{	
	public void NewEvent(string eventName, string message, Vector3 trackPosition)
	{
		CreateNewEvent(eventName, message, trackPosition.x, trackPosition.y, trackPosition.z, false);
	}

	public void NewEvent(string eventName, string message, float x, float y, float z)
	{
		CreateNewEvent(eventName, message, x, y, z, false);
	}
	
	public void NewEvent(string eventName, string message)
	{
		CreateNewEvent(eventName, message, null, null, null, false);
	}
	
	public void NewEvent(string eventName)
	{
		CreateNewEvent(eventName, null, null, null, null, false);
	}
	
	public void NewEvent(string eventName, Vector3 trackPosition)
	{
		CreateNewEvent(eventName, null, trackPosition.x, trackPosition.y, trackPosition.z, false);
	}
	
	public void NewEvent(string eventName, float x, float y, float z)
	{
		CreateNewEvent(eventName, null, x, y, z, false);
	}

	public void NewErrorEvent(string eventName, string message, float x, float y, float z)
	{
		CreateNewEvent(eventName, message, x, y, z, true);
	}

	#region Private
	
	/// <summary>
	/// The nullable coordinates let the overloads without a position omit the x, y and z fields.
	/// </summary>
	private void CreateNewEvent(string eventName, string message, float? x, float? y, float? z, bool stack)
	{
		Hashtable eventFields = new Hashtable();
		eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID], eventName);
		// The custom area is used unless it equals the empty string, in which case the loaded
		// scene's name is used.
		eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Level], GA.SettingsGA.CustomArea.Equals(string.Empty) ? Application.loadedLevelName : GA.SettingsGA.CustomArea);
		
		// An empty message is treated like null and is not sent.
		if (message != null && message.Length > 0)
		{
			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Message], message);
		}
		
		if (x != null)
		{
			// Each coordinate is multiplied by its grid axis before it becomes text; for example,
			// x of 3 with a grid x of 2 gives "6".
			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.X], (x * GA.SettingsGA.HeatmapGridSize.x).ToString());
		}
		if (y != null)
		{
			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Y], (y * GA.SettingsGA.HeatmapGridSize.y).ToString());
		}
		if (z != null)
		{
			eventFields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Z], (z * GA.SettingsGA.HeatmapGridSize.z).ToString());
		}
		
		// The stack flag is passed through unchanged and is true only when the call comes from
		// NewErrorEvent.
		GA_Queue.AddItem(eventFields, GA_Submit.CategoryType.GA_Log, stack);
	}
	
	#endregion	
}
