/*
 * Drives one level through four enemy stages and then completes it. Start sets the shared spawn
 * tuning and calls ManageEnemies once. Each cleared, walked-off field gets a staggered group whose
 * types and settings depend on stage and wave, and calls in between add single enemies up to
 * phaseFinal. CheckDist tracks the player's x position and reopens the group branch after
 * deltaDist of travel toward negative x. finalStage stays 4, so stage 4 with no enemies left ends
 * the level.
 */
using UnityEngine;
using System.Collections;

public class e1m13 : LEVELCNTRL {
	private float startPos;
	private IEnumerator distcheck;
	/// <summary>
	/// True at start so the group spawned from Start needs no walk; only CheckDist sets it back to
	/// true.
	/// </summary>
	private bool distReached=true;
	private float deltaDist=50;

	// Use this for initialization
	public override void Start () {
		// Set before base.Start; the tuning after base.Start overrides any value it sets.
		killsTarget=5;
		base.Start();
		ammoProb=10;
		stage=0;
		wave=0;
		phaseFinal=5;
		finalStage=99;
		maxEnemies=1;
		waveFinal=2;
		speedAdj=true;
		maxEscapes=0;
		healthMultiplier=1;
		minSpawnDistanceSqr = 20*20;
		maxSpawnDistanceSqr = 50*50;
		minGroupSpawnDistSqr= 60*60;
		maxGroupSpawnDistSqr=100*100;
		speedMin=1f;
		speedMax=1f;
		panicSpeedMin=1;
		panicSpeedMax=1;
		minIdle=1;
		maxIdle=0;
		sightRangeMin = 99999;
		sightRangeMax = 999999;
		escapeProb=999999;
		fightProb=1;
		huntProb=1;
		retaliationRad=30*30;
		moneyProb=8;
		moneyAmount=50;
		
		// Stays 4 for the whole level, because stage 0 sets the same value.
		finalStage=4;
		stage=0;
		//Level Structure
		ManageEnemies();
		rm.GetComponent<RoadManager>().enabled=true; //start RM of the given level
		//cars and people
		SpawnCar.minSpawnTime=2;
		SpawnCar.maxSpawnTime=12;
		SuitableSpawnTester.maxDist=3600;
		SuitableSpawnTester.minDist=600;
		SuitableSpawnTester.allowBothSides=true;
		SuitableSpawnTester.backDist=1;

		// Assigned after ManageEnemies has run stage 0, wave 0, so this value from 35 to 59
		// replaces the 40 set there.
		deltaDist=Random.Range(35,60);
	}

	/// <summary>
	/// Runs the base activation, then enables the RoadManager on rm.
	/// </summary>
	protected override void ActivateRM(){
		base.ActivateRM();
		rm.GetComponent<RoadManager>().enabled=true;
	}

	protected override void ManageEnemies(){
		if(enemiesNumb<=0 && distReached) {
			switch(stage) {
			case 0:
				startTime=4;	// 4
				// Wave 0 sets the stage up; waveFinal 1 means a second group follows before stage
				// becomes 1.
				if(wave==0) {
					maxEnemies=3;   
					maxEnemyTypes=2;
					phaseFinal=5;	// 5
					finalStage=4;
					speedMin=3f;
					speedMax=3.8f;
					panicSpeedMin=0;
					panicSpeedMax=0;
					waveFinal=1;
					enemyType=0;
					startTime=4;	// 4
					deltaDist=40;	// 40
				}
				StartCoroutine(GetSuitableLocs(startTime));
				startTime=1;
				for(int i=0;i<maxEnemies;i++){
					startTime+=incr;
					// Even choice between first argument 4 to 7 with fourth argument 1 to 3, and
					// first argument 8 or 9 with fourth argument 1 or 2.
					if(Random.Range(0,2)==0){
						StartCoroutine(CreateEnemy(Random.Range(4,8), startTime,totEnemiesNumb,Random.Range(1,4),0,0,0));
					}else{
						StartCoroutine(CreateEnemy(Random.Range(8,10), startTime,totEnemiesNumb,Random.Range(1,3),0,0,0));
					}
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				
				// Sets the delay used by this stage's single spawns to 1.
				startTime=1;
				phase=0;
				if(wave==waveFinal) {
					wave=0;
					stage++;
					distReached=false;
				} else {
					wave++;
				}
				break;
			case 1:
				startTime=0.5f;
				if(wave==0) {
					maxEnemies=4;
					speedMin=2.7f;
					speedMax=3.5f;
					// Ten single spawns may follow this stage's single group.
					phaseFinal=10;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=0;
					startTime=0;   
				}
				// In this and later stages the delay is not reset after the loop, so single spawns
				// use the last group delay.
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime+=incr;
					if(Random.Range(0,2)==0){
						StartCoroutine(CreateEnemy(Random.Range(4,8), startTime,totEnemiesNumb,Random.Range(1,4),0,0,0));
					}else{
						StartCoroutine(CreateEnemy(Random.Range(8,10), startTime,totEnemiesNumb,Random.Range(1,3),0,0,0));
					}
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				
				phase=0;
				if(wave==waveFinal) {
					wave=0;
					stage++;
					distReached=false;
				} else {
					wave++;
				}
				break;
			case 2:
				startTime=0.5f;
				if(wave==0) {
					maxEnemies=4;
					speedMin=3f;
					speedMax=3.5f;
					phaseFinal=5;
					maxEnemyTypes=6;
					waveFinal=1;
					enemyType=1;
					startTime=0;   
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime+=incr;
					StartCoroutine(CreateEnemy(Random.Range(0,4), startTime,totEnemiesNumb,Random.Range(1,3),0,0,0));
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				
				phase=0;
				if(wave==waveFinal) {
					wave=0;
					stage++;
					distReached=false;
				} else {
					wave++;
				}
				break;
			case 3:
				startTime=0.5f;
				if(wave==0) {
					maxEnemies=5;
					speedMin=3f;
					speedMax=3.7f;
					// phaseFinal 15 gives the longest run of single spawns after this group of
					// five.
					phaseFinal=15;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=1;
					startTime=0;   
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime+=incr;
					StartCoroutine(CreateEnemy(Random.Range(0,4), startTime,totEnemiesNumb,Random.Range(1,3),0,0,0));
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				
				phase=0;
				if(wave==waveFinal) {
					wave=0;
					// distReached is not cleared on this advance to stage 4.
					stage++;
				} else {
					wave++;
				}
				break;
			case 4:
				// Completion when the group branch runs at stage 4.
				waveTxt.text="Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
				break;
			}
		} else {
			if(phase!=phaseFinal) {
				GetSuitableLocs();
				// Picks the enemy kind from enemyType. Type 0 matches the mix of stages 0 and 1,
				// and type 1 matches stages 2 and 3.
				switch(enemyType){
				case 0:
					if(Random.Range(0,2)==0){
						StartCoroutine(CreateEnemy(Random.Range(4,8), startTime,totEnemiesNumb,Random.Range(1,4),0,0,0));
					}else{
						StartCoroutine(CreateEnemy(Random.Range(8,10), startTime,totEnemiesNumb,Random.Range(1,3),0,0,0));
					}
					totEnemiesNumb++;
					break;
				case 1:
					StartCoroutine(CreateEnemy(Random.Range(0,4), startTime,totEnemiesNumb,Random.Range(1,3),0,0,0));
					totEnemiesNumb++;
					break;
				case 2:
					StartCoroutine(CreateEnemy(10, startTime,totEnemiesNumb,1,0,0,0));	//dog
					totEnemiesNumb++;
					break;
				case 3:
					StartCoroutine(CreateEnemy(Random.Range(0,4), startTime,totEnemiesNumb,Random.Range(1,3),0,0,0));
					totEnemiesNumb++;
					break;
				}
				// Forces the next group to wait for another CheckDist walk.
				distReached=false;
				enemiesNumb++;
				phase++;
			} else {
				// With phases used up and the field empty, stage 4 ends the level; any earlier
				// stage starts the distance check.
				if(enemiesNumb<=0 && stage==finalStage) {
					waveTxt.text="Level Completed";
					waveObj.SetActive(true);
					SetLevelCompleted();
				} else if(enemiesNumb<=0) {
					distcheck=CheckDist();
					StartCoroutine(distcheck);
				}
			}
			
		}
	}
	
	/// <summary>
	/// Records the starting x, then every 2 seconds tests whether x has dropped below startPos
	/// minus deltaDist.
	/// </summary>
	IEnumerator CheckDist(){	
		startPos= player.position.x;
		arrow.SetActive(true);
		while (true) {
			yield return new WaitForSeconds(2);
			//Distance along the way
			if(player.position.x < startPos-deltaDist) {
				distReached=true;
				ManageEnemies();
				// Hides the arrow two seconds later through a string method name, so keep it in
				// step with DesetArrow.
				Invoke("DesetArrow",2);
				// Ends the endless loop once the group has been triggered.
				StopCoroutine(distcheck);
			}
		}
	}
	
	void DesetArrow(){
		arrow.SetActive(false);
	}
	
}
