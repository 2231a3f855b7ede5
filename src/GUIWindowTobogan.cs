/*
 * Before each show, fills item 1 with crumbles eaten and item 6 with that count as a percentage of
 * 40; 30 gives 75.
 */
using UnityEngine;

public class GUIWindowTobogan : GUIWindow {
	public override void SetValues() {
		guiWindowContent.items[1].text = "tu te comiste " + StatsManager.Instance.toboganCrumbles;
		int crumblePercent = (int)Mathf.Round((StatsManager.Instance.toboganCrumbles / 40f) * 100);
		guiWindowContent.items[6].text = crumblePercent.ToString();
	}
}
