/*
 * A Message dialog that draws a table of points, rows by columns, and asks two numeric questions.
 * Enable overwrites the last table cell with the balloon count before showing the dialog. On
 * Return the focused field is checked: the first against a fixed value, the second against the
 * rounded mean from GetMedian. Once both answers are right, the dialog closes and the configured
 * method runs after half a second. Start hides the object when its name is already in the
 * answered-questions list.
 */
using UnityEngine;

public class ScoreTable : Message 
{
    public string[] rowNames;
    public string[] columnNames;
    /// <summary>
    /// Read row by row: rowNames.Length times columnNames.Length cells are drawn, so the array must
    /// be at least that long. Its last element is replaced by the balloon count.
    /// </summary>
    public int[] points;
    public int columnWidth;
    public string[] question1text;
    public string[] question2text;

    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke;

    public AudioClip okAudioClip;
    public AudioClip errorAudioClip;
    
    private bool ok1, ok2;
    private string answer1 = string.Empty, answer2 = string.Empty;
    private Color color1 = Color.clear, color2 = Color.clear;

    void Start()
    {
        if(StatsManager.Instance.AnsweredQuestionsListContains(gameObject.name))
            gameObject.SetActive(false);
    }
    
    public override void Enable()
    {
        // This runs on every Enable, so both the table and GetMedian reflect the current balloon
        // count.
        points[points.Length - 1] = StatsManager.Instance.ballons;
        base.Enable();
    }
    
	public override void DoGUI()
	{
	    base.DoGUI();
	    
	    // i runs through points across all rows in row-major order. With 2 columns, the first row
	    // shows points[0] and points[1], and the second row shows points[2] and points[3].
	    int i = 0;
	    GUILayout.BeginHorizontal();
	    GUILayout.FlexibleSpace();
		// Leaves an empty corner cell above the row-name column so that the headers line up with
		// the values.
		GUILayout.Space(columnWidth);
		foreach(string cn in columnNames)
		{
			GUILayout.Label(cn, "tableLabelCenter", GUILayout.Width(columnWidth));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginVertical();
		foreach(string rn in rowNames)
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(rn, "tableLabelRight", GUILayout.Width(columnWidth));
			for(int c = 0; c < columnNames.Length; c++)
			{
			    GUILayout.Label(points[i] + string.Empty, "tableLabelRight", GUILayout.Width(columnWidth));
			    i++;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndVertical();
		
		GUILayout.Space(20);
		
		GUILayout.BeginHorizontal();
		foreach(string s in question1text)
		{
			GUILayout.Label(s, "smallLabel");
		}
		GUI.SetNextControlName("Textfield0");
		answer1 = GUILayout.TextField(answer1, GUILayout.Width(170f), GUILayout.Height(50f));
		
		// The marker is the field's last quarter; a 170-wide field gives a 42.5-wide marker
		// starting at x + 127.5.
		Rect okRect1 = GUILayoutUtility.GetLastRect();
		okRect1.width = okRect1.width * 0.25f;
		okRect1.x = okRect1.x + okRect1.width * 3;
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		// question2text must hold at least two lines; only the first two are shown.
		GUILayout.Label(question2text[0], "smallLabel");
		GUILayout.Label(question2text[1], "smallLabel");
		GUILayout.EndVertical();
		
		GUI.SetNextControlName("Textfield1");
		answer2 = GUILayout.TextField(answer2, GUILayout.Width(170f), GUILayout.Height(50f));
		
		Rect okRect2 = GUILayoutUtility.GetLastRect();
		okRect2.width = okRect2.width * 0.25f;
		okRect2.x = okRect2.x + okRect2.width * 3;
		
		GUILayout.EndHorizontal();
		
		Event e = Event.current;
	    // Once both answers are right, Return is not evaluated again, so the close and the method
	    // are scheduled once.
	    if(e.isKey && e.keyCode == KeyCode.Return && !(ok1 && ok2))
	    {
	        // Only the focused field is graded, so each answer is checked by pressing Return while
	        // that field has focus.
	        if(GUI.GetNameOfFocusedControl() == "Textfield0")
	        {
	            color1 = Color.white;
	            if(answer1 == "6")
	            {
	            	AudioSource.PlayClipAtPoint(okAudioClip, Vector3.zero);
	            	ok1 = true;
	            }
	            else
	            {
	            	AudioSource.PlayClipAtPoint(errorAudioClip, Vector3.zero);
	            	ok1 = false;
	            }
	        }
	        
	        if(GUI.GetNameOfFocusedControl() == "Textfield1")
	        {
	            color2 = Color.white;
	            if(answer2 == GetMedian().ToString())
	            {
	              	AudioSource.PlayClipAtPoint(okAudioClip, Vector3.zero);
	              	ok2 = true;
	            }
	            else
	            {
	            	AudioSource.PlayClipAtPoint(errorAudioClip, Vector3.zero);
	            	ok2 = false;
	            }
	        }
	        
	        if(ok1 && ok2)
	        {
	            Invoke("Disable", 0.5f);
	            // scriptWithMethodToInvoke must be assigned, because it is used here without a
	            // null check.
	            scriptWithMethodToInvoke.Invoke(methodToInvoke, 0.5f);
	        }
	    }
	    
	    // The marker of a wrong or unchecked answer fades out, while a right one keeps its color,
	    // so its ok marker stays visible.
	    if(!ok1)
	        color1 = Color.Lerp(color1,new Color(1f,1f,1f,0f),Time.deltaTime * 1.5f);
	    
	    if(!ok2)
	        color2 = Color.Lerp(color2,new Color(1f,1f,1f,0f),Time.deltaTime * 1.5f);
	    
	    GUI.color = color1;
	    GUI.Label(okRect1, string.Empty, ok1 ? "ok" : "wrong");
	    GUI.color = color2;
	    GUI.Label(okRect2, string.Empty, ok2 ? "ok" : "wrong");
	    
	    // Focus goes to the first field when nothing is focused, so typing works at once.
	    if(GUI.GetNameOfFocusedControl() == string.Empty)
	        GUI.FocusControl("Textfield0");
	}
	
	/// <summary>
	/// Despite the name this is the rounded mean of the cells shown, the balloon count being the
	/// last one: e.g. points {4,8} with 8 balloons gives round(12/2)=6.
	/// </summary>
	int GetMedian()
	{
	    int sum = 0;
	    for(int i = 0; i < points.Length; i++)
	    {
	        sum += points[i];
	    }
	    return (int)Mathf.Round((float)sum / points.Length);
	}
}
