/*
 * Runs a countdown race between checkpoints. The car touching the trigger moves this checkpoint's
 * parent to a new spot, restarts the clock and pays a time bonus. Running out of time ends the
 * game. Start resets the shared static state on main and schedules two callbacks that refresh the
 * hundredths digits, the blink colour and the rounded airtime score. OnGUI draws the timer, score,
 * distance, pause menu and game-over menu, and also applies penalties, airtime scoring, the score
 * tick and the high-score save.
 */
using UnityEngine;
using System.Collections;

public class checkpoint : MonoBehaviour {
	/// <summary>
	/// Seconds allowed per checkpoint. Each checkpoint in deactivate subtracts 60 and then clamps
	/// to at least 60, so 90 becomes 30 and is raised back to 60, then stays at 60.
	/// </summary>
	private int rundenzeit = 90;
	/// <summary>
	/// Incremented only after the 4 s wait in deactivate. The first trigger therefore runs with 0,
	/// which gives no sound and no bonus.
	/// </summary>
	public int erreichtecheckpoints;
	public Font font1;
	/// <summary>
	/// Airtime counter: it grows by 77 per second while airborne and by 1 per unpaused GUI pass,
	/// and is reset whenever the car is grounded.
	/// </summary>
	public float myTimer = 0.0f;
	/// <summary>
	/// Seconds left in the red penalty display. While it is above zero, new penalties and airtime
	/// both wait.
	/// </summary>
	private float penaltyTimer = 0.0f;
	public string guitexttimer;
	public float posit = 0.0f;
	/// <summary>
	/// Time.time when the current countdown began. A checkpoint resets it, and each penalty moves
	/// it back.
	/// </summary>
	public float startTime = 0.0f;
	public float guiTime = 0.0f;
	public Transform car;
	public AudioClip checksound;
	
	public int fraction = 0;
	public int guiframes = 0;
	public Color colorblink;
	public int coli = 0;
	
	public void Start () {
		main.gameover = 0;
		main.intergezeigt = false;
		if (main.gamemodus == 1) transform.parent.active = false;
		main.levelscore = 0;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		startTime = Time.time;
		posit = transform.parent.position.z;
		
		// InvokeRepeating runs on scaled time, so both callbacks stop while Time.timeScale is 0.
		InvokeRepeating("langsamupdate", 0, 0.15f);
		InvokeRepeating("langsamupdate2", 0, 0.15f);
	}


	public void Update () {
		// Rounded to whole metres and shared through main. OnGUI shows it only above 80.
		main.checkpointdistance = Mathf.Round(Vector3.Distance(transform.position, car.transform.position));
	}

	public void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Player") {
			startTime = Time.time;
			// StartCoroutine runs deactivate at once up to its first wait, so rundenzeit is
			// lowered before the next timer reading. The bonus uses guiTime from the last GUI pass
			// before this reset.
			StartCoroutine(deactivate());
		}
	}

	public int greenscore = 0;

	public void langsamupdate () {
		// Hundredths digits of the remaining time, e.g. 90 - 12.345 = 77.655, times 100 is 7765.5,
		// mod 100 is 65.5, giving 65. The result turns negative once time runs out.
		fraction = (int)(((rundenzeit - (Time.time - startTime)) * 100) % 100);
		
		coli++;
		// Alternates on every 0.15 s call, so the colour flips red and white every 0.15 s.
		if (coli % 2 == 0) colorblink = Color.red;
		else colorblink = Color.white;
	}
	
	public void langsamupdate2 () {
		greenscore = Mathf.RoundToInt(myTimer);
	}

	
	public string checkpointtext = "";
	public Texture b1;
	public Texture b1b;
	
	/// <summary>
	/// IMGUI can call this several times per frame, so counters advanced here step per GUI event,
	/// not per frame.
	/// </summary>
	public void OnGUI () {
		if (pause == 1){
			if (GUI.Button (new Rect (Screen.width*0.4f,Screen.height*0.3f,Screen.width*0.2f,Screen.height*0.1f), "Resume")) {
				 AudioListener.volume = 1;
				 pause = 0;
				Time.timeScale = 1;
			}
			
			// Restart is offered only after 10 s since the level loaded.
			if (Time.timeSinceLevelLoad > 10) if (GUI.Button (new Rect (Screen.width*0.4f,Screen.height*0.4f,Screen.width*0.2f,Screen.height*0.1f), "Restart")) {
				 AudioListener.volume = 1;
				Application.LoadLevel ("Environment");
			}
			
			if (GUI.Button (new Rect (Screen.width*0.4f,Screen.height*0.5f,Screen.width*0.2f,Screen.height*0.1f), "Menu")) {
				 AudioListener.volume = 1;
				Application.LoadLevel ("mainmenu");
			}
			// Muted on every paused pass. Each button restores volume before acting.
			AudioListener.volume = 0;
		} else {
			AudioListener.volume = 1;
		guiTime = (rundenzeit - (Time.time - startTime));
		int minutes = (int) (guiTime / 60);
		// e.g. guiTime 75.4 gives minutes 1 and seconds 15, shown as 01:15 followed by the
		// fraction digits.
		int seconds = (int) (guiTime % 60);
		string	timedisplay = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, fraction);
		
		GUI.skin.label.font = font1;
		GUI.skin.label.normal.textColor = Color.white;
		GUI.skin.label.fontSize = Mathf.RoundToInt((Screen.width*0.03f));
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		GUI.skin.label.normal.textColor = Color.black;
		// A black copy offset by 3 px, drawn first, acts as a shadow under the white score.
		GUI.Label(new Rect(Screen.width*0.07f+3,3,Screen.width, Screen.height), main.levelscore.ToString());
		GUI.skin.label.normal.textColor = Color.white;
		GUI.Label(new Rect(Screen.width*0.07f,0,Screen.width, Screen.height), main.levelscore.ToString());
		
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		GUI.skin.label.normal.textColor = Color.black;
		
		// A flagged penalty moves startTime back 5 s per checkpoint reached, e.g. 3 checkpoints
		// cost 15 s. It also opens a 5 s window. A flag raised during that window stays set and is
		// applied once the window ends.
		if (main.zeitverlust == 1 && penaltyTimer <= 0) {
			penaltyTimer = 5;
			main.zeitverlust = 0;
			startTime -= 5 * erreichtecheckpoints;
		}
		
		// The countdown uses Time.deltaTime per GUI pass. While it runs, the main timer label
		// below is drawn red and no shadow is drawn.
		if (penaltyTimer >= 0) {
			penaltyTimer -= Time.deltaTime;
			
			GUI.skin.label.normal.textColor = Color.red;
		} else {
		if (guiTime <= 0) {
			timedisplay = "Game Over!";
			main.gameover = 1;
		}
		GUI.Label(new Rect(3,3,Screen.width, Screen.height), timedisplay);
		if (guiTime < 15) GUI.skin.label.normal.textColor = colorblink;
		else GUI.skin.label.normal.textColor = Color.white;
		}
		
		if (guiTime <= 0) {
			timedisplay = "Game Over!";
			main.gameover = 1;
		}
		GUI.Label(new Rect(0,0,Screen.width, Screen.height), timedisplay	);
		
		// Game over freezes time with timeScale 0. The score is saved to the highscore key only if
		// it beats the stored value.
		if (main.gameover == 1) {
			Time.timeScale = 0;
			timedisplay = "Game Over!";
			
			if (main.levelscore > PlayerPrefs.GetInt("highscore")) PlayerPrefs.SetInt("highscore",main.levelscore);
			
			GUI.skin.button.normal.background = (Texture2D)b1;
			GUI.skin.button.hover.background = (Texture2D)b1b;
			GUI.skin.button.active.background = (Texture2D)b1b;
			GUI.skin.button.font = font1;
			GUI.skin.button.normal.textColor = Color.white;
			GUI.skin.button.hover.textColor = Color.black;
			GUI.skin.button.fontSize = Mathf.RoundToInt((	Screen.width*0.03f));
			if (GUI.Button (new Rect (Screen.width*0.4f,Screen.height*0.4f,Screen.width*0.2f,Screen.height*0.2f), "Menu")) {
				 AudioListener.volume = 1;
				Application.LoadLevel ("menu");
			}
			
			GUI.skin.label.font = font1;
			GUI.skin.label.normal.textColor = Color.white;
			GUI.skin.label.fontSize = Mathf.RoundToInt((Screen.width*0.05f));
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			
			GUI.Label(new Rect(0,Screen.height*0.65f,Screen.width, Screen.height*0.1f), ("Score: " + main.levelscore));
		
		AudioListener.volume = 0;
		}
		
		// Black copies 1 px above and 3 px below the yellow text form its outline.
		if (main.checkpointdistance > 80) {
			GUI.skin.label.normal.textColor = Color.black;
			GUI.skin.label.fontSize = Mathf.RoundToInt((Screen.width*0.02f));
		GUI.Label(new Rect(3,Screen.height*0.05f-1, Screen.width, Screen.height), "Distance: " + main.checkpointdistance + " meters");
		GUI.Label(new Rect(3,Screen.height*0.05f+3, Screen.width, Screen.height), "Distance: " + main.checkpointdistance + " meters");
		GUI.skin.label.normal.textColor = Color.yellow;
		GUI.Label(new Rect(3,Screen.height*0.05f, Screen.width, Screen.height), "Distance: " + main.checkpointdistance + " meters");
		}
		
		
		// Airborne time with no penalty adds 77 per second, shown as "+greenscore" once past 100.
		// On landing, a value above 100 is rounded into levelscore, e.g. 2 s airborne adds about
		// 154 plus the per-pass increments.
		if (main.isGrounded == 0 && penaltyTimer <= 0) {	
				myTimer += Time.deltaTime*77;
				
				if (myTimer > 100) {
					GUI.color = new Color(1,1,1,0.75f);
				GUI.skin.label.fontSize = Mathf.RoundToInt((Screen.width*0.13f));
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				GUI.skin.label.normal.textColor = Color.green;
		GUI.Label(new Rect(0,0,Screen.width, Screen.height*0.6f), "+" + greenscore.ToString());
		}} else {
			if (myTimer > 100) main.levelscore = (int)(main.levelscore + Mathf.Round(myTimer));
			myTimer = 0;
		}
		
		if (Time.timeScale == 1) {
			myTimer += 1;
			// levelscore gains 1 every 20th unpaused GUI pass.
			if (++guiframes % 20 == 0) main.levelscore++;
		}
			
			GUI.color = new Color(1,1,1,0.75f);
				GUI.skin.label.fontSize = Mathf.RoundToInt((Screen.width*0.06f));
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				GUI.skin.label.normal.textColor = Color.green;
		// Shows the bonus text that deactivate sets and clears 4 s later.
		GUI.Label(new Rect(0,0,Screen.width, Screen.height*0.6f), checkpointtext);
		}
		
	}
	
	public void activate() {
		
	}
	
	public Transform explosion;
	
	public int pause = 0;
	
	public IEnumerator deactivate () {
		Instantiate(explosion, transform.parent.position, Quaternion.identity);
		// Moves the checkpoint 600 units along z, or 1200 from the third checkpoint on. It goes
		// backwards in about 20% of cases.
		if (erreichtecheckpoints > 0) transform.parent.position = new Vector3(transform.parent.position.x, transform.parent.position.y, transform.parent.position.z + 600*randomSign()*distanceFactor());
		else transform.parent.position = new Vector3(transform.parent.position.x, transform.parent.position.y, transform.parent.position.z + 600*randomSign()*distanceFactor());
		
		print(900*randomSign()*distanceFactor());
		
		// Random.Range with ints excludes the upper bound, so one of eight fixed x positions is
		// picked.
		int checkcarposrnd = Random.Range(1,9);
		float checkcarpos = 0;
		if (checkcarposrnd == 1) checkcarpos = 608.2f;
		if (checkcarposrnd == 2) checkcarpos = 605.33f;
		if (checkcarposrnd == 3) checkcarpos = 468.53f;
		if (checkcarposrnd == 4) checkcarpos = 465.66f;
		if (checkcarposrnd == 5) checkcarpos = 420.8f;
		if (checkcarposrnd == 6) checkcarpos = 417.81f;
		if (checkcarposrnd == 7) checkcarpos = 413.56f;
		if (checkcarposrnd == 8) checkcarpos = 410.90f;
		transform.parent.position = new Vector3(checkcarpos, transform.parent.position.y, transform.parent.position.z);
		if (erreichtecheckpoints > 0) audio.PlayOneShot(checksound, 0.85f*2);
		if (rundenzeit > 60) rundenzeit -= 60;
		if (rundenzeit < 60) rundenzeit = 60;
		if (erreichtecheckpoints > 0) {
			var xscore = (int)guiTime;
			// e.g. 25 s left at checkpoint 2: 25*10*2 + 2*100 = 700 points.
			var cxscore = Mathf.RoundToInt((xscore*10*erreichtecheckpoints)+(erreichtecheckpoints * 100));
			checkpointtext = "Car " + erreichtecheckpoints + ": +" + cxscore + " Time Bonus";
			
			main.levelscore += cxscore;
		}
			
			yield return new WaitForSeconds(4);
			checkpointtext = "";
		erreichtecheckpoints++;
	}

	public int randomSign() {
		// Random.value lies in [0,1], so 1 is returned with probability 0.8.
		if (Random.value >= 0.2f) { 
			return 1;
			}
		else { 
			return -1;
			}
	}
	
	public int distanceFactor ()
	{
		if (erreichtecheckpoints >= 3)
		{
			return 2;
		}
		
		else
		{
			return 1;
		}
	}
}
