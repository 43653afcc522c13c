/*
 * Holds the spawn, difficulty and statistics state that level scripts share, and spawns pooled
 * enemies, while subclasses override ManageEnemies to decide waves. Start finds the GameManager,
 * counts civilians, clears the static enemy transform list and looks up scene objects;
 * Respawn-tagged spawns are gathered two seconds later. Death and escape events from RelayEvents
 * update the counters and call back into ManageEnemies. The GameManager's game over is raised when
 * escapes reach maxEscapes or civilian deaths reach civs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public abstract class LEVELCNTRL : MonoBehaviour{

	public bool isCity;

	public int levelNmbr;

	/// <summary>
	/// Group spawn locations: SetSpawnPoint chooses one and CreateEnemy then spawns around it.
	/// </summary>
	public GameObject[] grouplocs;
	protected GameObject[] _locs;


	protected int maxEnemies = 4;
	protected int enemyType = -1;
	/// <summary>
	/// These are squared distances, compared with sqrMagnitude, so 900 is 30 units and 6000 about
	/// 77 units.
	/// </summary>
	protected int minSpawnDistanceSqr = 900;
	protected int minGroupSpawnDistSqr = 900;
	protected int maxSpawnDistanceSqr = 6000;
	protected int maxGroupSpawnDistSqr = 6000;

	public GameObject wpSet;

	protected UnityEngine.UI.Text killsTxt; 

	protected UnityEngine.UI.Text civEscNumb;

	[HideInInspector]
	public int kills;
	[HideInInspector]
	public int guyKills;
	[HideInInspector]
	public int girlKills;

	[HideInInspector]
	public int ammoProb = 9;

	[HideInInspector]
	public int finalStage = 10;
	[HideInInspector]
	public int phaseFinal;
	[HideInInspector]
	public int waveFinal;

	protected float speedMin = 1;
	protected float speedMax = 2;

	protected float panicSpeedMin = 1;
	protected float panicSpeedMax = 2;

	protected float minIdle = 3;
	protected float maxIdle = 7;

	protected float healthMultiplier = 1;
	protected float damageMultiplier = 1;
	protected float sightRangeMin = 400;
	protected float sightRangeMax = 900;

	[HideInInspector]
	public int maxEscapes;
	protected int escapeProb = 99999;
	protected int fightProb = 2;
	protected int huntProb = 2;

	protected float retaliationRad = 100;

	[HideInInspector]
	public int escaped;

	[HideInInspector]
	public int civs;
	[HideInInspector]
	public int civDied;

	public bool giveAmmo = true;
	public bool giveGrens = true;

	protected float incr = 0.5f;

	protected int i;
	protected int[] sign;

	/// <summary>
	/// The two previous random spawn indices, which CreateEnemy tries not to repeat.
	/// </summary>
	protected int lastLoc;
	protected int secLastLoc;

	[HideInInspector]
	public int shotsFired;
	[HideInInspector]
	public int shotsMissed;
	[HideInInspector]
	public int shotsHit;
	[HideInInspector]
	public int enemiesMax;

	protected int spawnLoc;

	public int stage;
	public int phase;
	public int wave;

	public int enemiesNumb;
	protected int maxEnemyTypes;

	public Transform player;

	protected int newLoc;

	protected int toEndStage;

	protected UnityEngine.UI.Text stagetxt;
	protected UnityEngine.UI.Text round;

	protected GameManager gm;

	protected AIScript.curGun weapon = AIScript.curGun.none;

	[HideInInspector]
	public int hitHead;
    [HideInInspector]
    public int guyHitHead;
    [HideInInspector]
    public int girlHitHead;
	[HideInInspector]
	public int hitLArm;
	[HideInInspector]
	public int hitRArm;
	[HideInInspector]
	public int hitAbs;
	[HideInInspector]
	public int hitLLeg;
	[HideInInspector]
	public int hitRLeg;

	protected bool speedAdj;

	protected GameObject canvas;

	public List<GameObject>enemiesList;

	/// <summary>
	/// Static, so it survives between controller instances; Start clears it before a level spawns
	/// anything.
	/// </summary>
	public static List<Transform>enmiesTrans = new List<Transform>();

	public Transform[] friends;
	public Transform friend;

	bool spawnPointSet = false;

	[HideInInspector]
	public float getPlayerMult = 2;
	[HideInInspector]
	public float getFriendMult = 1.5f;

	protected float startTime;
	Vector3 vec;

	public int currentWP;

	public int giveAmmoDeaths = 8;

	public GameObject[]weapons;

	public GameObject waveObj;
	[HideInInspector]
	public TextMeshProUGUI waveTxt;

	[HideInInspector]
	public int enemyDeaths;

	protected int killsTarget;

	protected TextMeshProUGUI killStats;

	protected int totEnemiesNumb;

	protected int[] moneyGivers;

	public static int moneyProb;
	public static int moneyAmount;

    public virtual void Start (){

		Invoke("GetSpawns", 2f);

		gm = GetComponent<GameManager>();

		// One less than the manager's target count: with 5 targets civs is 4, so CivDiedEvent ends
		// the game on the fourth civilian death.
		civs = gm.GetComponent<CivilianMngr>()._targets.Count-1;

		if(friends.Length > 0)
			friend = friends[0].GetComponent<Transform>();

		suitableLocs = new List<int>();

		waveTxt = waveObj.GetComponent<TextMeshProUGUI>();
		waveObj.SetActive(false);

		enmiesTrans.Clear();

		rm = GameObject.Find("ROADMANAGER");
		rm_left = GameObject.Find("ROADMANAGER_LEFT");
		rm_right = GameObject.Find("ROADMANAGER_RIGHT");
		rm_walk = GameObject.Find("ROADMANAGER_WALK");

		Invoke("ShowLevel",0.1f);

		// GameObject.Find only sees active objects, so Arrow must be active when Start runs; it is
		// hidden right away.
		arrow = GameObject.Find("Arrow");
		arrow.SetActive(false);
	}

	public void ShowLevel(){
		waveTxt.text = "Level " + PlayerPrefs.GetInt("curLevel");
		waveObj.SetActive(true);
	}

	protected virtual void ActivateRM(){
	}

	void GetSpawns(){
		_locs = GameObject.FindGameObjectsWithTag("Respawn");
	}
	
	void OnEnable(){
		RelayEvents.EnemyRemoved += CheckForEvents;
		RelayEvents.CivilianDied += CivDiedEvent;
	}

	void OnDisable(){
		RelayEvents.EnemyRemoved -= CheckForEvents;
		RelayEvents.CivilianDied -= CivDiedEvent;
	}

	/// <summary>
	/// Scans the scene for active objects on layer 16 and returns null, not an empty array, when
	/// none match.
	/// </summary>
	private GameObject[] GetStaticObjects(){
		GameObject[] objects= GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		List<GameObject>locs = new List<GameObject>();
		int allCount = objects.Length;
		for(int i = 0;i < allCount;i++){
			if(objects[i].layer == 16){
				locs.Add(objects[i]);
			}
		}
		if(locs.Count == 0){
						
			return null;
		}
		return locs.ToArray();
	}


  
    protected virtual void CheckForEvents (RelayEvents.CurrentEvent currEvent, Transform t,int killer){
        if (currEvent == RelayEvents.CurrentEvent.EnemyDied){
			kills++;
	        enemiesNumb--;

	        // Removed from both the instance list and the static transform list so the two stay in
	        // step.
	        enemiesList.Remove(t.gameObject);
	        enmiesTrans.Remove(t);

	  		enemyDeaths++;

	        ManageEnemies();

        }
		else if (currEvent == RelayEvents.CurrentEvent.CiviliansEscaped){

	        enemiesNumb--;
	        enemiesList.Remove(t.gameObject);
	        enmiesTrans.Remove(t);

			escaped++;

			// Escapes reaching maxEscapes end the game; with maxEscapes 0, as OfficeAssault uses,
			// the first escape does.
			if (escaped >= maxEscapes){
				gm.GameOver();
			}
			else if (enemiesNumb == 0 && phase == 0){
				// An escape that empties a phase-0 wave shows the stage text after 2 seconds and
				// starts the next wave after 5; otherwise ManageEnemies runs without delay.
				Invoke("DisplayNextStage",2f);
	        	Invoke("ManageEnemies",5f);
	    	}
	        else
				Invoke("ManageEnemies",0f);


			civEscNumb.text = escaped + "/" + maxEscapes;
		}
	}
	
	protected virtual void CheckEnemiesKilled(){
        // Uses the same timing as the escape branch: a cleared phase-0 wave gets a 5 second pause,
        // and any other state is handled at once.
        if (enemiesNumb == 0 && phase == 0){
			Invoke("DisplayNextStage",2f);
         	
         	Invoke("ManageEnemies",5f);
    	}
        else
			Invoke("ManageEnemies",0);

	}


	protected void SetLevelCompleted(){

		// Skips everything after a game over, so a lost level is not also recorded as completed.
		if(GetComponent<GameManager>().gameover)
			return;

		gm.LevelCompleted();

		// Keeps the highest curLevel reached: saved 3 and current 5 stores 5, while saved 5 and
		// current 2 keeps 5.
		if(PlayerPrefs.HasKey("FirstMonthCompleted")){
			if(PlayerPrefs.GetInt("FirstMonthCompleted") < PlayerPrefs.GetInt("curLevel"))
				PlayerPrefs.SetInt("FirstMonthCompleted", PlayerPrefs.GetInt("curLevel"));
		}else{
			PlayerPrefs.SetInt("FirstMonthCompleted", PlayerPrefs.GetInt("curLevel"));
		}
	}

	public void FriendSetEnemies(){
		ManageEnemies();
	}


	protected virtual void CivDiedEvent(Transform t){
		civDied++;
		if (civDied >= civs){

			gm.GameOver();

		}
	}

	/// <summary>
	/// Every hit counts toward shotsHit; indexes 0 to 5 also tally head, left arm, right arm,
	/// abdomen, left leg and right leg, and other indexes add nothing more.
	/// </summary>
	protected void EnemyHitEvent(Transform t, int i){
		shotsHit++;
		switch (i){
			case 0: hitHead++; break;
			case 1: hitLArm++; break;
			case 2: hitRArm++; break;
			case 3: hitAbs++; break;
			case 4: hitLLeg++; break;
			case 5: hitRLeg++; break;
            default: break;
		}

	}

	protected void IncreaseKills(){
		killsTxt.text = "" + kills;
    }

	/// <summary>
	/// Does nothing without wpSet. A negative index picks a random group location whose squared
	/// distance from the player lies strictly between the group bounds, or any group location if
	/// none qualifies. With bounds 3600 and 10000, locations 60 to 100 units away qualify.
	/// </summary>
	protected void SetSpawnPoint(int spawni){
		if(wpSet){
			if(spawni < 0){
		        suitableLocs.Clear();
		       
		       for(int i = 0;i < grouplocs.Length;i++){
		       		if((grouplocs[i].transform.position - player.position).sqrMagnitude > minGroupSpawnDistSqr){
			        	if((grouplocs[i].transform.position - player.position).sqrMagnitude < maxGroupSpawnDistSqr)
							suitableLocs.Add(i);
		            }
		        }


		        if(suitableLocs.Count == 0){   
		        	spawnLoc = Random.Range(0,grouplocs.Length);
		        }
		        else{
		        	newLoc = Random.Range(0,suitableLocs.Count);
		    		spawnLoc = suitableLocs[newLoc];
		        }

		    	wpSet.transform.position = grouplocs[spawnLoc].transform.position;
			}
			else{
				newLoc = spawni;
		    	spawnLoc = spawni;
		    	wpSet.transform.position = grouplocs[newLoc].transform.position;
			}

	        // From here on, CreateEnemy spawns around grouplocs[spawnLoc] until DeSetSpawnPoint
	        // clears the flag.
	        wpSet.SetActive(true);
	        spawnPointSet = true;
	    }
	}

	protected void DeSetSpawnPoint(){
		wpSet.SetActive(false);
		spawnPointSet = false;
	}

	/// <summary>
	/// Shows the completion banner for four seconds, then hides it and sets the round label to the
	/// given stage.
	/// </summary>
	protected 	IEnumerator StageShow(int stage){
		stagetxt.gameObject.SetActive(true);
		stagetxt.text = "STAGE " + stage + " COMPLETED";
		yield return new WaitForSeconds(4);
		stagetxt.gameObject.SetActive(false);
		round.text = "Round " + stage;
	}

	protected GameObject arrow;

	protected IEnumerator GetSuitableLocs(float time){
		yield break;
	}
	protected void GetSuitableLocs(){
	}

	protected List<int> suitableLocs;

	protected GameObject enemy;

	/// <summary>
	/// Waits delay seconds, takes a zombie of the given type from the pool, registers it and sets
	/// up its AI from the weapon arguments.
	/// </summary>
	protected IEnumerator CreateEnemy(int type, float delay, int numb = 0, int weap = 0, float weapspeed = 0, float shootRange = 0, int accuracy = 0){
		yield return new WaitForSeconds(delay);

		GameObject newEnemy = null;

		if(!spawnPointSet){

			// Draws a random suitable spawn and rerolls at most seven times while it matches
			// either of the last two; after that a repeat is kept.
			newLoc = Random.Range(0,SuitableSpawnTester.suitSpawns.Count);


			int i = 0;

			while(newLoc == lastLoc || newLoc == secLastLoc){
				newLoc = Random.Range(0,SuitableSpawnTester.suitSpawns.Count);
				i++;
				if(i > 6)
					break;

			}
			secLastLoc = lastLoc;
			lastLoc = newLoc;

			spawnLoc = newLoc;

			// With no suitable spawns, uses Respawn objects within squared distance 5000, about 71
			// units, of the player.
			if(SuitableSpawnTester.suitSpawns.Count == 0){
				Debug.Log("no spawns");
				foreach(GameObject t in _locs){
					if((t.transform.position - player.position).sqrMagnitude < 5000){
						newEnemy = ObjectPoolController.Instance.GiveZombie(t.transform.position, t.transform.rotation, type);
						Debug.Log("found emergency spawn");
					}
				}
				
			}
			else{
				newEnemy = ObjectPoolController.Instance.GiveZombie(SuitableSpawnTester.suitSpawns[spawnLoc].position, SuitableSpawnTester.suitSpawns[spawnLoc].rotation, type);
			}
		}
		else{
			// Scatters group spawns up to 3 units on x and z and raises them 1 unit, so enemies do
			// not appear on one point.
			vec = Vector3.right * Random.Range(-3f,3f) + Vector3.forward * Random.Range(-3f,3f) + Vector3.up;
			if(grouplocs.Length > 0)
				newEnemy = ObjectPoolController.Instance.GiveZombie(grouplocs[spawnLoc].transform.position + vec, grouplocs[spawnLoc].transform.rotation, type);
			else{
				newEnemy = ObjectPoolController.Instance.GiveZombie(SuitableSpawnTester.suitSpawns[spawnLoc].position + vec, SuitableSpawnTester.suitSpawns[spawnLoc].rotation, type);
			}
		}

		enemiesList.Add(newEnemy);
		enmiesTrans.Add(newEnemy.transform);

		newEnemy.GetComponent<Animator>().enabled = true;
		newEnemy.SetActive(true);



		Radar.Instance.GotNewEnemy(newEnemy);

		
		
		AIScript ai = newEnemy.GetComponent<AIScript>();


		// Set before the weapon branch so ak47 and rocket enemies can replace it with weapspeed.
		ai.SetPanicSpeed(panicSpeedMin,panicSpeedMax);


		// Weapon codes are 1 stick, 2 knife, 3 bat, 4 double knife, 5 sledge, 6 AK rifle and 666
		// rocket; others keep the AI's default. For guns, a zero weapspeed, shootRange or accuracy
		// leaves that setting alone.
		if(weap == 1){
			ai.SetMelee(AIScript.meleeWeps.stick);
		}
		else if(weap == 2){
			ai.SetMelee(AIScript.meleeWeps.knife);
		}
		else if(weap == 3){
			ai.SetMelee(AIScript.meleeWeps.bat);
		}
		else if(weap == 4){
			ai.SetMelee(AIScript.meleeWeps.doubleknife);
		}
		else if(weap == 5){
			ai.SetMelee(AIScript.meleeWeps.sledge);
		}
		else if(weap == 6){
			ai.SetGun(AIScript.curGun.ak47);
			ai.SetMelee(AIScript.meleeWeps.ak);
			if(weapspeed != 0)
				ai.SetPanicSpeed(weapspeed,weapspeed);
			if(shootRange != 0)
				ai.shootMaxRange = shootRange;
			if(accuracy != 0)
				ai.accuracy = accuracy;
		}
		else if(weap == 666){
			ai.SetGun(AIScript.curGun.rocket);
			if(weapspeed != 0)
				ai.SetPanicSpeed(weapspeed,weapspeed);
			if(shootRange != 0)
				ai.shootMaxRange = shootRange;
			if(accuracy != 0)
				ai.accuracy = accuracy;
		}
	

		// Speed is drawn between speedMin and speedMax, and the running kill count is passed
		// along.
		ai.OnCreate(Random.Range(speedMin,speedMax), kills);
		ai.SetFollowPlayer(huntProb);
	}

	protected IEnumerator SetMovement(GameObject newE){
		yield return new WaitForSeconds(0.2f);
	}

	/// <summary>
	/// Empty here; subclasses override it, and deaths, escapes and FriendSetEnemies all route into
	/// it.
	/// </summary>
	protected virtual void ManageEnemies(){
	}

	protected GameObject rm;
	protected GameObject rm_left;
	protected GameObject rm_right;
	protected GameObject rm_walk;

	public virtual void TriggerManageEnemies(){
	}
	public virtual void WaypointReached(){
	}


}
