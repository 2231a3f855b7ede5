/*
 * Writes the balloon count and a value derived from it into two of the window's text items,
 * counted back from the list's end.
 */
using UnityEngine;

public class BalloonScoreTable : GUIWindow
{
    public override void SetValues()
    {
        this.guiWindowContent.items[this.guiWindowContent.items.Count - 16].text = StatsManager.Instance.ballons.ToString();
        this.guiWindowContent.items[this.guiWindowContent.items.Count - 4].text = this.GetMedian().ToString();
    }

    private int GetMedian()
    {
        // Example: 10 balloons gives 45 / 7 = 6.43, which rounds to 6.
        int sum = 35 + StatsManager.Instance.ballons;
        return Mathf.RoundToInt(sum / 7f);
    }
}
