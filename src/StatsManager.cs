/*
 * Holds the player's save state in a nested GameProgress object and mirrors it onto UI labels,
 * life sprites and particles through property setters such as lifes, crumbles and score. One
 * instance persists across scene loads: Instance creates it from a platform-specific prefab on
 * first access, and Awake also registers any instance that starts on its own. Progress moves to
 * and from the hosting web page as XML. RestoreGameProgress calls the page's GetInitialInfo,
 * SetSave deserializes a save string and refreshes the UI, and SaveGameProgress serializes and
 * sends it back, including on quit. While a key object is held, Update and OnGUI drag it with the
 * mouse and try it on clicked KeyLock colliders.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class StatsManager : MonoBehaviour {

    private const bool SERVER_VERSION = true;
	
    public bool continueGame;

    /// <summary>
    /// Everything saved between sessions. XmlSerializer writes its public fields, so a new field
    /// here becomes part of the save XML, and an old save that lacks the field keeps this
    /// initializer's value.
    /// </summary>
    public class GameProgress {
        public int lifes = 4;
        public int crumbles;
        public int maxCrunbles = 119;
        public int crumblesLeft;
        public int score;
		public string previousLevelName;
        /// <summary>
        /// Fixed slot counts: store products use indexes 0-14 and key objects 0-6. An index outside
        /// these throws IndexOutOfRangeException in the accessors below.
        /// </summary>
        public bool[] takenStoreProducts = new bool[15];
        public bool[] takenKeyObjects = new bool[7]; 
		public string currentLevelName = "Cocina";
        public List<int> solvedKeyLocks = new List<int>();
        public List<string> windowsShown = new List<string>();
        public List<string> answeredQuestions = new List<string>();
        public List<bool[]> collectibleSpawners = new List<bool[]>();
        /// <summary>
        /// crumbleSpawnerNames and collectedCrumbles are parallel lists: the array at index i of
        /// collectedCrumbles belongs to the spawner named at index i. SetTakenCrumblesStateFor
        /// keeps them aligned.
        /// </summary>
        public List<string> crumbleSpawnerNames = new List<string>();
        public List<bool[]> collectedCrumbles = new List<bool[]>();
        /// <summary>
        /// Copied from the static GameDificult on each save; SetSave writes its name into
        /// PlayerPrefs.
        /// </summary>
        public Dificult currentDificult;
	}

    /// <summary>
    /// Set by Awake, and lazily by Instance when nothing has registered yet.
    /// </summary>
    private static StatsManager _instance;

    private string UTF8ByteArrayToString(byte[] characters) {     
            System.Text.UTF8Encoding encoding =  new System.Text.UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString); 
    }
 
    private byte[] StringToUTF8ByteArray(string pXmlString) {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;  
    }
 
    // Here we serialize our GameProgress object of myData
    private string SerializeObject(object pObject) {
            // Writes the XML into an in-memory buffer as UTF-8, then decodes those bytes back into
            // a string that ExternalCall can pass to the page.
            string XmlizedString = null;
            MemoryStream memoryStream = new MemoryStream();
            // The serializer is always built for GameProgress, so pObject must be a GameProgress.
            XmlSerializer xs = new XmlSerializer(typeof(GameProgress));
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
            xs.Serialize(xmlTextWriter, pObject);
            memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
            XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
            return XmlizedString;
    }
    
    // Here we deserialize it back into its original form
    private object DeserializeObject(string pXmlizedString) {
            XmlSerializer xs = new XmlSerializer(typeof(GameProgress));
            // Re-encodes the string as UTF-8 bytes so that XmlReader can read it from a stream.
            MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are refused and no resolver is set, so the reader loads no external entities or
            // documents.
            settings.ProhibitDtd = true;
            settings.XmlResolver = null;
            using (XmlReader xmlReader = XmlReader.Create(memoryStream, settings)) {
                // Malformed XML makes Deserialize throw InvalidOperationException; callers cast
                // the returned object to GameProgress.
                return xs.Deserialize(xmlReader);
            }
    }

    public static StatsManager Instance {
        get {
            // With no instance, clones a prefab from Resources: the Android one on Android and the
            // other one everywhere else. The clone's Awake already sets _instance, and the line
            // below then takes the first active StatsManager in the clone's hierarchy.
            if(_instance == null) {
                GameObject instance;
				if ( Application.platform == RuntimePlatform.Android ) {
                    instance = Instantiate(Resources.Load("Prefabs/UI Android")) as GameObject;
                } else {
                    instance = Instantiate(Resources.Load("Prefabs/UI")) as GameObject;
                }
				
                _instance = instance.GetComponentInChildren<StatsManager>();
            }

            return _instance;
        }
    }   


    public void SaveScore() {
        
        // Tells the page the game ended, passing the current score and the loaded scene's build
        // index; the zeros fill the other arguments.
        Application.ExternalCall("GameEnded", 0, 0, gameProgress.score, Application.loadedLevel, 0);
        
    }
	
	public void SaveGameProgress() {
        // GameDificult is static and is not part of GameProgress until it is copied here, so the
        // save records the difficulty in effect at save time.
        gameProgress.currentDificult = GameDificult;
        string gpStr = StateToString();

        // Sends the XML and the score to the page's setGameInfo function, together with the fixed
        // tag string.
        Application.ExternalCall("setGameInfo",gpStr,gameProgress.score, "cambioEscena");
        }
	
	public void RestoreGameProgress() {
        // Marks the session as started, then calls the page's GetInitialInfo with this
        // GameObject's name and the names of the SetSave, SetID and SetUser methods.
        SessionStart=true;
        Application.ExternalCall("GetInitialInfo", name, "SetSave", "SetID", "SetUser");
        Debug.Log(""+gameProgress.crumbles+" " + gameProgress.lifes+" "+gameProgress.score);
	}
	
	public void SetCurrentLevelName(string name) {
		gameProgress.currentLevelName = name;
	}
	
	public void ResetGameProgress() {
		// Replacing the whole object resets lifes, score, level names and every list to the
		// GameProgress initializers; the loops then clear both item arrays.
		gameProgress = new GameProgress();
        for (int i = 0; i < Instance.gameProgress.takenStoreProducts.Length; i++) {
            gameProgress.takenStoreProducts[i] = false;
        }
        for (int i = 0; i < Instance.gameProgress.takenKeyObjects.Length; i++) {
            gameProgress.takenKeyObjects[i] = false;
        }
        // Wipes every PlayerPrefs key, including the difficulty written by SetSave.
        PlayerPrefs.DeleteAll();
        // Pushes the fresh values through the setters so the labels and life sprites match them.
        UpdateGUI();
	}

    public void ResetInventory() { 
        // Marks every store product and key object as taken by setting all of their slots to true.
        for (int i = 0; i < Instance.gameProgress.takenStoreProducts.Length; i++) {
            gameProgress.takenStoreProducts[i] = true;
        }
        for (int i = 0; i < Instance.gameProgress.takenKeyObjects.Length; i++) {
            gameProgress.takenKeyObjects[i] = true;
        }
        
    }
	
	public string CurrentLevelName() {
		return gameProgress.currentLevelName;
	}
	
	public void SetPreviousLevelName(string name) {
		gameProgress.previousLevelName = name;
	}
	
	public string PreviousLevelName() {
		return gameProgress.previousLevelName;
	}
		
	private string id = string.Empty;

	/// <summary>
	/// The setter stores the value and shows the first min(value, 4) of the four life sprites. With
	/// 2 lives, sprites 0 and 1 show and sprites 2 and 3 hide; zero or less hides all of them.
	/// lifeButtons needs at least four entries.
	/// </summary>
	public int lifes {
        get {
			return gameProgress.lifes;
        }
        set {
			gameProgress.lifes = value;
            for (int i = 0; i < 4; i++) {
                if (gameProgress.lifes > i) 
                    lifeButtons[i].gameObject.SetActive(true);
                else 
                    lifeButtons[i].gameObject.SetActive(false);
            }
        }
    }
	
    /// <summary>
    /// The setter also derives outOfCrumbles (true at zero or below) and crumblesLeft = maxCrunbles
    /// - value, floored at zero, then shows both. A value of 20 gives 119 - 20 = 99 and the label
    /// 20/99; a value of 130 gives -11, floored to 130/0.
    /// </summary>
    public int crumbles {
        get {
			return gameProgress.crumbles;
        }
        set {
			gameProgress.crumbles = value;
			outOfCrumbles = value <= 0;
			gameProgress.crumblesLeft = gameProgress.maxCrunbles - value;
			if (gameProgress.crumblesLeft < 0) {
				gameProgress.crumblesLeft = 0;
			}
				crumblesText.text = gameProgress.crumbles + "/" + gameProgress.crumblesLeft;	
        }
    }
	
    /// <summary>
    /// Only a changed value schedules AddScore 1.25 seconds later to play the particles. UpdateGUI
    /// reassigns the same score, so it refreshes the label with no effect.
    /// </summary>
    public int score {
        get {
			return gameProgress.score;
        }
        set {
		
            if (gameProgress.score != value) {
                Invoke("AddScore", 1.25f);
            }
			gameProgress.score = value;
            scoreText.text = gameProgress.score + "";
        }
    }

    public UILabel crumblesText;
    public UILabel scoreText;
    public UILabel timerText;
    public ParticleSystem ScoreParticles;

    /// <summary>
    /// Called by name through Invoke from the score setter.
    /// </summary>
    void AddScore() {
        ScoreParticles.Play();
    }

    public UISprite[] lifeButtons;
	
	public Inventory inventory;
    
    public bool SessionStart;
    
    /// <summary>
    /// Takes elapsed seconds and shows what is left of a 300-second countdown as mm:ss. For
    /// example, 75.4 gives (int)224.6 = 224, which is 3 minutes 44 seconds, shown as 03:44. A
    /// negative value clears the label.
    /// </summary>
    public float time {
        set {
            if(value >= 0) {
                int secondsLeft = (int)(300-value);
                
                int minutes =  secondsLeft / 60;
                int seconds = secondsLeft % 60;
                
                timerText.text = minutes.ToString().PadLeft(2,'0') + ":" + seconds.ToString().PadLeft(2,'0');
            } else {
                timerText.text = string.Empty;
            }
        }
    }
    
    /// <summary>
    /// Kept in step by the crumbles setter.
    /// </summary>
    [HideInInspector]
    public bool outOfCrumbles;
    
    public GameObject topBarCrumble;
    public GameObject topBarDart;
    
    /// <summary>
    /// Static fields belong to the class, so they keep their values when another StatsManager
    /// becomes the instance.
    /// </summary>
    public static string nextLevelName;
    public static Dificult GameDificult;
    
    /// <summary>
    /// Medio has the value zero, so an unset Dificult, including GameDificult before any
    /// assignment, is Medio.
    /// </summary>
    public enum Dificult{Medio, Facil, Dificil};
    
    public void AddToWindowsShownList(string windowName) {
        // Adds only names not already present, so each window appears once; Contains is a linear
        // search.
        if (!gameProgress.windowsShown.Contains(windowName)) {
            gameProgress.windowsShown.Add(windowName);
        }
    }
    
    public bool WindowsShownListContains(string windowName) {
        return gameProgress.windowsShown.Contains(windowName);
    }
    
    public void AddToAnsweredQuestionsList(string windowName) {
        // Stores each question name once, in the same way as the windows list.
        if (!gameProgress.answeredQuestions.Contains(windowName)) {
            gameProgress.answeredQuestions.Add(windowName);
        }
    }
    
    public bool AnsweredQuestionsListContains(string windowName) {
        return gameProgress.answeredQuestions.Contains(windowName);
    }
    
    public bool TakenStoreProductState(int index) {
        return gameProgress.takenStoreProducts[index];
    }
    
    public void SetTakenStoreProductState(int index, bool takenState) {
        // -1 is ignored, so callers can pass a no-slot index; any other index outside 0-14 throws.
        if (index  == -1) return;
        gameProgress.takenStoreProducts[index] = takenState;
    }
    
    public bool EnoughStoreProductsTaken() {
        int count = 0;
        for (int i = 0; i < gameProgress.takenStoreProducts.Length; i++) {
            if (gameProgress.takenStoreProducts[i]) count++;
        }
        // True once at least three store products are taken.
        return count > 2;
    }
    
    public bool TakenKeyObjectState(int index) {
        return gameProgress.takenKeyObjects[index];
    }
    
    public void SetTakenKeyObjectState(int index, bool takenState) {
        gameProgress.takenKeyObjects[index] = takenState;
    }
    
    public void AddToSolvedKeyLocksList(int index) {
        // Each lock index is stored once, whatever order the locks are solved in.
        if (!gameProgress.solvedKeyLocks.Contains(index)) {
            gameProgress.solvedKeyLocks.Add(index);
        }
    }
    
    public bool SolvedKeyLocksListContains(int index) {
        return gameProgress.solvedKeyLocks.Contains(index);
    }
        
    public void SetTakenCrumblesStateFor(string spawnerName, bool[] takenCrublesState) {
        // Overwrites the entry for a known spawner; otherwise it appends the name and the array
        // together, so both lists keep the same length and order. The array reference is stored as
        // it is, so later edits to that array by the caller change the saved state.
        if (gameProgress.crumbleSpawnerNames.Contains(spawnerName)) {
            gameProgress.collectedCrumbles[gameProgress.crumbleSpawnerNames.IndexOf(spawnerName)] = takenCrublesState;
        }
        else {
            gameProgress.crumbleSpawnerNames.Add(spawnerName);
            gameProgress.collectedCrumbles.Add(takenCrublesState);
        }
    }
    
    public bool[] TakenCrumblesStatesFor(string spawnerName) {
        if (gameProgress.crumbleSpawnerNames.Contains(spawnerName)) {
            return gameProgress.collectedCrumbles[gameProgress.crumbleSpawnerNames.IndexOf(spawnerName)];
        }
        // A spawner that was never recorded gets null, so callers must handle that case.
        return null;
    }
    
    public int maxDarts {
        set {
            // Writes the number alone into the crumbles label; CountCrumbles later reassigns
            // crumbles to restore the count/left format.
            crumblesText.text = value + "";
        }
    }
    
    float startTime;
    
    public int timeLeft {
        get {
            // Whole seconds left of 300 since Awake recorded startTime. Time.time follows
            // timeScale, so this stops while paused. With startTime 10 and Time.time 70.5, it
            // gives (int)(300 - 60.5) = 239.
            return (int)(300 - (Time.time - startTime));
        }
    }
    
    /// <summary>
    /// NonSerialized keeps these runtime counts out of Unity serialization, so the Inspector
    /// neither shows nor stores them.
    /// </summary>
    [System.NonSerialized]
    public int darts;
    
    [System.NonSerialized]
    public int ballons;
    
    [System.NonSerialized]
    public int toboganCrumbles;
    
    public void CountDarts() {
        // Shows the dart counter in the top bar and hides the crumble counter.
        topBarDart.SetActive(true);
        topBarCrumble.SetActive(false);
    }
    
    public void CountCrumbles() {
        topBarDart.SetActive(false);
        topBarCrumble.SetActive(true);
        // Self-assignment runs the setter again, rewriting the label in case maxDarts replaced it.
        crumbles = crumbles;
    }
    
    public void Play() {
        Time.timeScale = 1; 
    }
    
    public void Pause() {
        // A time scale of zero freezes Time.time, scaled movement, Invoke timers and timeLeft,
        // while Update and OnGUI keep running.
        Time.timeScale = 0;
    }
    
    public void SetSave(string saved){
        // A malformed string throws here, before any later step, so PlayerPrefs, the UI and
        // continueGame stay unchanged.
        RestoreStateFromString(saved);
        // Stores the restored difficulty's name under the Dificult PlayerPrefs key.
        PlayerPrefs.SetString("Dificult", gameProgress.currentDificult.ToString());
        UpdateGUI();
        continueGame = true;
    }
    
    public void SetID(string id) {
        this.id = id;
    }
    public void SetUser(string user) {
    }

    /// <summary>
    /// RestoreStateFromString and ResetGameProgress replace this whole object, so code must read
    /// through this field rather than keep an older reference.
    /// </summary>
    public StatsManager.GameProgress gameProgress = new StatsManager.GameProgress();

    void RestoreStateFromString(string gameProgressString) {
        // Swaps in the deserialized object; nothing from the previous one is merged.
        gameProgress = ((GameProgress) DeserializeObject(gameProgressString));

    }
    
    string StateToString() {
        return SerializeObject(gameProgress);
    }
    
    void Awake() {
        // Stops the particles so that they play only when a score change triggers AddScore.
        ScoreParticles.Stop();
        _instance = this;
        // Keeps the whole UI root, not just this object, alive through scene loads.
        DontDestroyOnLoad(gameObject.transform.root.gameObject);

        // Starting point for timeLeft.
        startTime = Time.time;
            RestoreGameProgress();
        Invoke("UpdateGUI", 0);
        
        // The clips are static, so they load from Resources once and are shared with any later
        // instance.
        if (okBeep == null) {    
            okBeep = Resources.Load("Sounds/OK Beep", typeof(AudioClip)) as AudioClip;
        }
        if (wrongBeep == null) {
            wrongBeep = Resources.Load("Sounds/Wrong Beep", typeof(AudioClip)) as AudioClip;
        }
        Debug.Log(nextLevelName);
	}

    static AudioClip okBeep;
    static AudioClip wrongBeep;

    void UpdateGUI() {
        // Reassigns each value to itself so that the setters rewrite the labels and life sprites;
        // score plays no particles because its value is unchanged.
        crumbles = gameProgress.crumbles;
        lifes = gameProgress.lifes;
        score = gameProgress.score;
    }
	
	void OnApplicationQuit() {
		// Sends the current progress to the page as the application quits.
		SaveGameProgress();
	}
	
	/// <summary>
	/// Index into inventory.keyObjects of the key object being dragged, or -1 when none is held.
	/// </summary>
	[System.NonSerialized]
	public int currentKeyObject = -1;
	
	void Update() {
		// Only a left-button press while a key is held casts a ray from the main camera through
		// the cursor, reaching up to 100 units.
		if (Input.GetMouseButtonDown(0) && currentKeyObject > -1) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100)) {
				KeyLock keyLock = hit.collider.gameObject.GetComponent<KeyLock>();
				if (keyLock != null) {
					// Success drops the held key. A wrong key, a miss, or a collider without
					// KeyLock leaves it held; only a wrong key plays the error beep.
					if (keyLock.UseKeyWIthID(currentKeyObject)) {
                        currentKeyObject = -1;
						AudioSource.PlayClipAtPoint(okBeep, Vector3.zero);
					} else {
                        AudioSource.PlayClipAtPoint(wrongBeep, Vector3.zero);
                    }
				} 
			}			
		}
	}
	
	void OnGUI() {
        GUI.color = Color.white;
		// Draws the held key's texture at its own size, centred on the cursor in GUI coordinates,
		// which start at the top left. A 64x64 texture at (200,150) gets the rect (168,118,64,64).
		if (currentKeyObject > -1 ) {
			Vector2 pos = Event.current.mousePosition;
			float width = inventory.keyObjects[currentKeyObject].width;
			float height = inventory.keyObjects[currentKeyObject].height;
			Rect rect = new Rect(pos.x - width/2, pos.y - height/2, width, height);
			GUI.color = Color.white;
			GUI.DrawTexture(rect, inventory.keyObjects[currentKeyObject]);
        }
		
	}

    public void AwakeScript() {
    }

    List<string> debugStrings = new List<string>();
    Vector2 scroll;
}
