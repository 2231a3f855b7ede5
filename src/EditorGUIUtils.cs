/*
 * Draws a label above a horizontal slider with a text box beside it, and returns either the
 * slider's value or the typed number, whichever the text box holds after this draw.
 */
using UnityEngine;

public class EditorGUIUtils
{
	public static float LabelSlider(string labelName, float value, float min, float max)
	{	
		GUILayout.BeginVertical();

		GUILayout.Label(labelName);
		GUILayout.BeginHorizontal();

		value = GUILayout.HorizontalSlider(value, min, max, GUILayout.MinWidth(50f));
		
		// The box shows the slider value to two decimals, so typing replaces the value only when
		// the text parses; an empty or non-numeric box keeps the slider's value.
		string stringValue = string.Format("{0:0.00}", value);
		
		
		GUI.SetNextControlName("SliderTextfield");
		stringValue = GUILayout.TextField(stringValue, 10, GUILayout.Width(50f));
		
		float parsedValue;
		if (float.TryParse(stringValue, out parsedValue))
		{
			value = parsedValue;
		}
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		return value;
	}
}
