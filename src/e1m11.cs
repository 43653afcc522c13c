/*
 * Runs this level's enemy spawning as a stage, wave and phase state machine derived from
 * LEVELCNTRL. Start sets tuning fields and makes the first ManageEnemies call. Each call then
 * spawns a staggered wave, adds one extra enemy while phase is below phaseFinal, completes the
 * level at finalStage, or starts CheckDist. CheckDist waits for the player's x to fall by
 * deltaDist before opening the next wave. enemyType, chosen per stage, sets which enemy mix the
 * extras draw from, so waves and their trailing extras stay alike.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;


public class e1m11: LEVELCNTRL {

	/// <summary>
	/// Player x saved as CheckDist starts; travel is measured from it.
	/// </summary>
	float startPos;
		/// <summary>
		/// Kept so the running CheckDist can stop itself.
		/// </summary>
		System.Collections.IEnumerator distcheck=null;
	/// <summary>
	/// Wave gate: starts true, is cleared by extras and at the end of stages 0 to 2, and is
	/// reopened only in CheckDist.
	/// </summary>
	bool distReached=true;
	/// <summary>
	/// Required drop in player x before a new wave; set again at the end of Start.
	/// </summary>
	float deltaDist=50.0f;

	public override void Start () {
	// Assigned before base.Start, while the others come after it and take precedence.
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
		healthMultiplier=1.0f;
		minSpawnDistanceSqr=400;
		maxSpawnDistanceSqr=2500;
		minGroupSpawnDistSqr=60*60;
		maxGroupSpawnDistSqr=100*100;
		speedMin=1.0f;
		speedMax=1.0f;
		panicSpeedMin=1.0f;
		panicSpeedMax=1.0f;
		minIdle=1.0f;
		maxIdle=0.0f;
		sightRangeMin=99999;
		sightRangeMax=999999;
		escapeProb=999999;
		fightProb=1;
		huntProb=1;
		retaliationRad=30*30;
		moneyProb=7;
		moneyAmount=50;
		// Replaced by 5 in the stage 0 setup; 5 is the switch case that completes the level.
		finalStage = 4;
		stage=0;
		// Runs before the road and spawn-tester settings below are applied.
		ManageEnemies();
		rm.GetComponent<RoadManager>().enabled=true;
		SpawnCar.minSpawnTime=2.0f;
		SpawnCar.maxSpawnTime=12.0f;
		SuitableSpawnTester.maxDist=60.0f*60.0f;
		SuitableSpawnTester.minDist=600.0f;
		SuitableSpawnTester.allowBothSides=true;
		SuitableSpawnTester.backDist=1.0f;


		// Integer Random.Range excludes 60, giving 35 to 59 and replacing the 40 the stage 0 setup
		// may have set.
		deltaDist=Random.Range(35,60);
		}


	/// <summary>
	/// Re-enables the RoadManager on rm after the base activation.
	/// </summary>
	protected override void ActivateRM ()
	{
		base.ActivateRM ();
		rm.GetComponent<RoadManager>().enabled=true;
		}

	//This ManageEnemies() method is used by the level director to determine when all of the enemies have been eliminated and when the next wave should be spawned, and also tells the level director what combination of enemies will be spawned for the next wave and when they should be spawned.
	protected override void ManageEnemies(){
		// A wave starts only when no counted enemies remain and the gate is open.
		if(enemiesNumb<=0 && distReached==true){

			switch(stage){
				
			case 0:
				startTime=4.0f;
				// Stage settings are written on wave 0 only and carry over to the stage's later
				// waves.
				if(wave==0){
						//Enemy Objective Start
					maxEnemies=3;
					maxEnemyTypes=2;
					phaseFinal=5;
					finalStage=5;
					speedMin=3.0f;
					speedMax=3.5f;
					panicSpeedMin=0.0f;
					panicSpeedMax=0.0f;
					waveFinal=1;
					enemyType=0;
					startTime=4.0f;
					deltaDist=40;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				// The stagger restarts at 1.0 after GetSuitableLocs was started with 4.0, so
				// enemies spawn at 1.0+incr, 1.0+2*incr and 1.0+3*incr.
				startTime=1.0f;
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					// Random.Range(8,10) gives 8 or 9, and Random.Range(2,3) always gives 2.
					StartCoroutine(CreateEnemy(Random.Range(8,10),startTime,totEnemiesNumb,Random.Range(2,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				// waveFinal 1 gives stage 0 two waves, each followed by up to five extras, before
				// the gate closes.
				if(wave==waveFinal){wave=0;stage=stage+1;distReached=false;}
				else{wave=wave+1;}
				break;
			case 1:
				startTime=0.5f;
				if(wave==0){
						//Enemy Objective Start
					maxEnemies=4;
					speedMin=2.7f;
					speedMax=3.5f;
					// With enemyType 1, the four extras draw their first argument from 0 to 3,
					// matching this wave.
					phaseFinal=4;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=1;
					startTime=0.0f;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					StartCoroutine(CreateEnemy(Random.Range(0,4),startTime,totEnemiesNumb,Random.Range(1,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				if(wave==waveFinal){wave=0;stage=stage+1;distReached=false;}
				else{wave=wave+1;}
				break;
				
			case 2:
				startTime=1.0f;
				if(wave==0){
						//Enemy Objective Start
					maxEnemies=4;
					speedMin=2.5f;
					speedMax=3.5f;
					phaseFinal=6;
					maxEnemyTypes=6;
					waveFinal=1;
					enemyType=2;
					startTime=0.0f;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					// Random.Range(0,2) is 0 or 1, so each enemy is equally likely to take the
					// random 0 to 3 choice or the fixed 10.
					if(Random.Range(0,2)==0){
					StartCoroutine(CreateEnemy(Random.Range(0,4),startTime,totEnemiesNumb,Random.Range(1,2),0.0f,0.0f,0));}
					else {StartCoroutine(CreateEnemy(10,startTime,totEnemiesNumb,1,0.0f,0.0f,0));}
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				if(wave==waveFinal){wave=0;stage=stage+1;distReached=false;}
				else{wave=wave+1;}
					break;
			case 3:
				startTime=0.5f;
				if(wave==0){
						//Enemy Objective Start
					SuitableSpawnTester.allowBothSides=false;
					maxEnemies=3;
					speedMin=2.8f;
					speedMax=3.7f;
					// Ten single extras follow this stage's three enemies.
					phaseFinal=10;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=2;
					startTime=0.0f;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					if(Random.Range(0,2)==0){
					StartCoroutine(CreateEnemy(Random.Range(0,4),startTime,totEnemiesNumb,Random.Range(1,2),0.0f,0.0f,0));}
					else {StartCoroutine(CreateEnemy(10,startTime,totEnemiesNumb,1,0.0f,0.0f,0));}
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				// Stage 3 leaves the gate open, but its extras close it before stage 4.
				if(wave==waveFinal){wave=0;stage=stage+1;}
				else{wave=wave+1;}
				break;
			case 4:
				startTime=0.5f;
				if(wave==0){
						//Enemy Objective Start
					SuitableSpawnTester.allowBothSides=false;
					maxEnemies=2;
					speedMin=2.5f;
					speedMax=3.0f;
					phaseFinal=3;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=2;
					startTime=0.0f;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					if(Random.Range(0,2)==0){
					StartCoroutine(CreateEnemy(Random.Range(0,4),startTime,totEnemiesNumb,Random.Range(1,2),0.0f,0.0f,0));}
					else {StartCoroutine(CreateEnemy(10,startTime,totEnemiesNumb,1,0.0f,0.0f,0));}
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				// After stage 4 the stage becomes 5, which equals finalStage, so the level ends
				// once its extras are cleared.
				if(wave==waveFinal){wave=0;stage=stage+1;}
				else{wave=wave+1;}
				break;
			case 5:
				// Level completion message and activation
				waveTxt.text="Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
				
				break;
			
			}
		}
		else if(phase!=phaseFinal){
			
			GetSuitableLocs();
			// enemyType matches the stage that set it: 0 for stage 0, 1 for stage 1 and 2 for
			// stages 2 to 4.
			switch(enemyType){
			case 0:
				// Extras reuse the startTime left by the last wave's loop.
				StartCoroutine(CreateEnemy(Random.Range(8,10),startTime ,totEnemiesNumb,Random.Range(2,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
					break;
			case 1:
			
				StartCoroutine(CreateEnemy(Random.Range(0,4),startTime,totEnemiesNumb,Random.Range(1,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
					break;
			case 2:
			// The same equal split as the stage 2 to 4 waves.
			if(Random.Range(0,2)==0){
					StartCoroutine(CreateEnemy(Random.Range(0,4),startTime,totEnemiesNumb,Random.Range(1,2),0.0f,0.0f,0));}
					else {StartCoroutine(CreateEnemy(10,startTime,totEnemiesNumb,1,0.0f,0.0f,0));}
					totEnemiesNumb=totEnemiesNumb+1;
					break;
			case 3 :
			StartCoroutine(CreateEnemy(Random.Range(0,4),startTime,totEnemiesNumb,Random.Range(1,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
					break;
			}
			// Any extra closes the gate, so the following wave waits for travel.
			distReached=false;
			enemiesNumb=enemiesNumb+1;
			phase=phase+1;
		}
		else if(enemiesNumb<=0 && stage==finalStage){
			// Level completion message and activation
				waveTxt.text="Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
			}
		else if(enemiesNumb<=0){
				// The handle is stored so CheckDist can stop itself.
				distcheck=CheckDist();
				StartCoroutine(distcheck);
				}
		
	}

	/// <summary>
	/// Every two seconds, checks whether x has fallen below startPos-deltaDist; with startPos 200
	/// and deltaDist 40, that means x below 160. It opens the gate first so ManageEnemies spawns a
	/// wave, then hides the arrow two seconds later.
	/// </summary>
	IEnumerator CheckDist(){
		startPos=player.position.x;
		arrow.SetActive(true);
		while(true){
			yield return new WaitForSeconds(2.0f);
			if(player.position.x<startPos-deltaDist){
				distReached=true;
				ManageEnemies();
				Invoke("DesetArrow",2.0f);
				StopCoroutine(distcheck);
			}
		}
		}
	/// <summary>
	/// Called by name through Invoke from CheckDist.
	/// </summary>
	void DesetArrow(){
		arrow.SetActive(false);
		}

	}
