using UnityEngine;

/// <summary>
/// Window of text lines, followed by smaller lines.
/// </summary>
public class Message : BaseWindow
{
	public string[] textLines;
	public string[] smallTextLines;

	public override void DoGUI()
	{
		foreach (string line in textLines)
		{
			GUILayout.Label(line);
		}
		foreach (string line in smallTextLines)
		{
			GUILayout.Label(line, "smallLabel");
		}
	}
}
