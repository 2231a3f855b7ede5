using UnityEngine;

/// <summary>
/// Updates the mm:ss clock on the HUD.
/// </summary>
public class Stats : MonoBehaviour {

    public UIButton vida;
    public UIButton migajas;
    public UIButton reloj;
    public UILabel relojText;

    int elapsedTime = 0;
    int minutos = 0;
    float startTime = 0;
	// Use this for initialization
	void Start () {
        startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
        timer();
        relojText.text = minutos.ToString().PadLeft(2, '0') + ":" + elapsedTime.ToString().PadLeft(2, '0');
	}

    void  timer(){
        // Seconds since the last rollover; at 60 a minute is added and the seconds restart at 0.
        elapsedTime = (int)(Time.time - startTime);
        if (elapsedTime >= 60)
        {
            minutos += 1;
            // The minute is taken off the start, so the fraction past it is kept.
            startTime += 60;
            elapsedTime = 0;
        }

    }
}
