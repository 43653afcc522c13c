/*
 * Runs this level's enemy spawning as a stage, wave and phase state machine on top of LEVELCNTRL.
 * Start tunes the spawn fields and calls ManageEnemies once. Later calls spawn a staggered wave
 * when the field is clear and the travel gate is open, add single extra enemies until phase
 * reaches phaseFinal, finish the level at finalStage, or start CheckDist. CheckDist reopens the
 * gate once the player's x has fallen by deltaDist. Stages 0 to 2 each close the gate after their
 * last wave, so every move between them waits for player travel.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;


public class e1m10: LEVELCNTRL {

	/// <summary>
	/// Player x captured when CheckDist begins; the travel distance is measured from here.
	/// </summary>
	float startPos;
		/// <summary>
		/// Stored so CheckDist can pass its own handle to StopCoroutine.
		/// </summary>
		System.Collections.IEnumerator distcheck=null;
	/// <summary>
	/// Wave gate: true at start, cleared by extra spawns and at the end of stages 0 to 2, and
	/// reopened only in CheckDist.
	/// </summary>
	bool distReached=true;
	/// <summary>
	/// Required drop in player x before the next wave; reset at the end of Start.
	/// </summary>
	float deltaDist=50.0f;

	public override void Start () {
	// Assigned before base.Start; every field after base.Start overrides whatever the base set.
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
		moneyProb=6;
		moneyAmount=50;
		// Overwritten again by the stage 0 setup, which sets 5, the switch case that completes the
		// level.
		finalStage = 4;
		stage=0;
		// The first ManageEnemies call comes before the road and spawn-tester settings below.
		ManageEnemies();
		rm.GetComponent<RoadManager>().enabled=true;
		SpawnCar.minSpawnTime=2.0f;
		SpawnCar.maxSpawnTime=12.0f;
		SuitableSpawnTester.maxDist=60.0f*60.0f;
		SuitableSpawnTester.minDist=600.0f;
		SuitableSpawnTester.allowBothSides=true;
		SuitableSpawnTester.backDist=1.0f;


		// Integer Random.Range excludes 40, so this yields 25 to 39 and replaces the 40 that the
		// stage 0 setup may have written.
		deltaDist=Random.Range(25,40);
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
		// Full waves spawn only with no counted enemies left and the travel gate open.
		if(enemiesNumb<=0 && distReached==true){

			switch(stage){
				
			case 0:
				startTime=4.0f;
				// Wave 0 writes the stage's settings, which stay in force for its later waves.
				if(wave==0){
						//Enemy Objective Start
					maxEnemies=3;
					maxEnemyTypes=2;
					phaseFinal=3;
					finalStage=5;
					speedMin=3f;
					speedMax=3.5f;
					panicSpeedMin=0.0f;
					panicSpeedMax=0.0f;
					waveFinal=2;
					enemyType=0;
					startTime=4.0f;
					deltaDist=40;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				// The stagger restarts at 2.0 on every stage 0 wave, after GetSuitableLocs was
				// started with 4.0; enemies then come at 2.0+incr, 2.0+2*incr and 2.0+3*incr.
				startTime=2.0f;
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					// Random.Range(0,10) gives 0 to 9 and Random.Range(1,3) gives 1 or 2; only
					// stage 4 and type 1 extras pass 10.
					StartCoroutine(CreateEnemy(Random.Range(0,10),startTime,totEnemiesNumb,Random.Range(1,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				// waveFinal 2 gives stage 0 three waves, numbered 0, 1 and 2. The gate closes only
				// after the last one.
				if(wave==waveFinal){wave=0;stage=stage+1;distReached=false;}
				else{wave=wave+1;}
				break;
			case 1:
				startTime=0.5f;
				if(wave==0){
						//Enemy Objective Start
					maxEnemies=4;
					speedMin=2.7f;
					speedMax=3.0f;
					phaseFinal=0;
					maxEnemyTypes=6;
					waveFinal=1;
					enemyType=0;
					startTime=0.0f;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					StartCoroutine(CreateEnemy(Random.Range(0,10),startTime,totEnemiesNumb,Random.Range(1,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				if(wave==waveFinal){wave=0;stage=stage+1;distReached=false;}
				else{wave=wave+1;}
				break;
				
			case 2:
				startTime=2.0f;
				if(wave==0){
						//Enemy Objective Start
					maxEnemies=4;
					speedMin=3.0f;
					speedMax=4.0f;
					phaseFinal=0;
					maxEnemyTypes=6;
					waveFinal=1;
					enemyType=0;
					startTime=0.0f;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					StartCoroutine(CreateEnemy(Random.Range(0,10),startTime,totEnemiesNumb,Random.Range(1,3),0.0f,0.0f,0));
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
					speedMin=3.3f;
					speedMax=4.0f;
					// phaseFinal 20 means twenty single enemies follow this stage's three, one for
					// each ManageEnemies call that can't start a wave.
					phaseFinal=20;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=0;
					startTime=0.0f;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					StartCoroutine(CreateEnemy(Random.Range(0,10),startTime,totEnemiesNumb,Random.Range(1,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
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
					speedMax=3.4f;
					phaseFinal=3;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=1;
					startTime=0.0f;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					// Every stage 4 enemy uses the fixed first argument 10 and third argument 2.
					StartCoroutine(CreateEnemy(10,startTime,totEnemiesNumb,2,0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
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
			switch(enemyType){
			case 0:
				//This phase of the wave will always be an adjusted Type 0 enemy, chosen at random
				StartCoroutine(CreateEnemy(Random.Range(0,10),startTime ,totEnemiesNumb,Random.Range(1,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
					break;
			case 1:
			
				StartCoroutine(CreateEnemy(10,startTime,totEnemiesNumb,1,0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
					break;
			}
			// After any extra, the next wave needs the distance check.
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
				// The stored handle lets CheckDist stop itself.
				distcheck=CheckDist();
				StartCoroutine(distcheck);
				}
		
	}

	/// <summary>
	/// Checks every two seconds whether x has fallen below startPos-deltaDist. It opens the gate
	/// before calling ManageEnemies so a wave spawns, then hides the arrow two seconds later.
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
