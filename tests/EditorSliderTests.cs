/*
 * Drives EditorGUIUtils.LabelSlider through a small MonoBehaviour whose OnGUI stores the returned
 * value each pass, so typed text shows up in its field.
 */
using UnityEngine;
using Xunit;

public class EditorSliderTests : GameTest
{
	class SliderPanel : MonoBehaviour
	{
		public float value = 0.5f;

		void OnGUI()
		{
			value = EditorGUIUtils.LabelSlider("Volumen", value, 0f, 1f);
		}
	}

	[Fact]
	public void TypedNumberSetsTheSliderAndOtherTextKeepsIt()
	{
		SliderPanel panel = new GameObject("Panel").AddComponent<SliderPanel>();
		Host.Focus("SliderTextfield");

		// Four backspaces clear the three characters of "0.5" before the new number is typed.
		Host.Type("\b\b\b\b0.75");
		Host.Frames(1);
		Assert.Equal(0.75f, panel.value);

		Host.Type("abc");
		Host.Frames(1);
		Assert.Equal(0.75f, panel.value);
	}
}
