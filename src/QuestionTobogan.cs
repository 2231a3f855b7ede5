/*
 * A Message dialog that shows how many crumbs were eaten on the slide and asks for a number in one
 * text field per answers entry. Pressing Return checks the typed text against the crumb count
 * expressed as a rounded percentage of 40. A match awards crumbs and score, schedules Disable and
 * the optional method, and marks the dialog answered so Enable no longer reopens it. A check or
 * cross texture is drawn over each field in a color that fades on every GUI pass.
 */
using UnityEngine;

public class QuestionTobogan : Message 
{
    public string[] answers;
    public int points;
    public int crumblePoints;
    [System.NonSerialized]
    private string[] inputStr;
    private Rect[] inputRects;
    
    public Texture checkTexture;
    public Texture crossTexture;
    
    public AudioClip okAudioClip;
    public AudioClip errorAudioClip;
    
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke;
    
    private bool answered;
    private Texture currentTexture;
    
    private Color effectColor = Color.clear;
    
    void Start()
    {
    	// inputStr and inputRects are sized from answers so that DoGUI can index all three with
    	// the same i.
    	inputStr = new string[answers.Length];
    	inputRects = new Rect[inputStr.Length];
    	
    	for(int i = 0; i < inputStr.Length; i++)
    	{
    	    inputStr[i] = string.Empty;
    	}
    	
    	currentTexture = checkTexture;
    }
    
    public override void Enable()
    {
        // Once the right answer has been given, the dialog stays closed.
        if(answered) return;
        
        base.Enable();
    }
    
    public override void DoGUI()
    {
        // When no control has focus, keyboard focus goes to the first field so that Return reaches
        // it.
        if(GUI.GetNameOfFocusedControl() == string.Empty)
        	GUI.FocusControl("TextField0");
        
        GUILayout.BeginVertical();
        GUILayout.Label(textLines[0]);
        
        GUILayout.Label("tu te comiste " + StatsManager.Instance.toboganCrumbles);
        GUILayout.Label(string.Empty);
        GUILayout.Label(textLines[2]);
        GUILayout.Label(smallTextLines[0], "smallLabel");
        
       	// The expected answer; for example, 30 crumbs gives round(30 / 40 * 100) = 75.
       	int p = (int)Mathf.Round((StatsManager.Instance.toboganCrumbles / 40f)*100f);
        
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        for(int i = 0; i < answers.Length; i++)
        {
            GUI.SetNextControlName("TextField" + i);
            inputStr[i] = GUILayout.TextField(inputStr[i], GUILayout.Width(170f), GUILayout.Height(50f));
            inputRects[i] = GUILayoutUtility.GetLastRect();
                        
            // This check sits inside the loop, so with several fields the same Return event is
            // evaluated against each field in turn.
            if(Event.current.isKey && Event.current.keyCode == KeyCode.Return && !answered)
            {
            	if(inputStr[i] == p.ToString())
            	{
            		currentTexture = checkTexture;
            		effectColor = Color.white;
            		AudioSource.PlayClipAtPoint(okAudioClip, transform.position);
            		// Disable runs after 0.75 s and the configured method after 1 s; answered
            		// stops later Return presses from scoring again.
            		Invoke("Disable", 0.75f);
            		StatsManager.Instance.crumbles += crumblePoints;
            		StatsManager.Instance.score += points;
            		if(scriptWithMethodToInvoke != null)
            		    scriptWithMethodToInvoke.Invoke(methodToInvoke, 1f);
            		answered = true;
            	}
            	else
            	{
            		AudioSource.PlayClipAtPoint(errorAudioClip, transform.position);
            		currentTexture = crossTexture;
            		effectColor = Color.red;
            	}
            }         
            
            GUI.color = effectColor;
            Rect effectRect = new Rect(inputRects[i].x + inputRects[i].width * 0.25f, inputRects[i].y - inputRects[i].height * 0.25f,
                                       inputRects[i].width * 0.5f, inputRects[i].height * 1.5f);
            GUI.DrawTexture(effectRect, currentTexture);
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        
        
        GUILayout.EndVertical();
        
        // Alpha falls by 0.5 per second, so a white or red flash fades out over about two seconds.
        effectColor.a -= Time.deltaTime * 0.5f;
    }
}
