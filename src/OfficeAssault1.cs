/*
 * Runs this level's enemy spawning as a stage, wave and phase state machine on top of LEVELCNTRL.
 * Start sets the level's tuning fields and calls ManageEnemies once. Each later call does one of
 * four things: spawns a full wave when no enemies remain and the travel gate is open, adds one
 * extra enemy while phase is below phaseFinal, ends the level at finalStage, or starts CheckDist.
 * CheckDist shows an arrow and waits for the player's x to drop by deltaDist, then reopens the
 * gate and calls ManageEnemies again.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;


public class OfficeAssault1: LEVELCNTRL {

	/// <summary>
	/// Player x recorded when CheckDist starts; the travel target is measured from it.
	/// </summary>
	float startPos;
		/// <summary>
		/// Handle to the running CheckDist coroutine, kept so the coroutine can stop itself through
		/// StopCoroutine.
		/// </summary>
		System.Collections.IEnumerator distcheck=null;
	/// <summary>
	/// Gate for new waves: true at first, cleared by extra-enemy spawns and by the end of stage 2,
	/// and set back only by CheckDist.
	/// </summary>
	bool distReached=true;
	/// <summary>
	/// How far player x must fall below startPos before the next wave may spawn; replaced at the
	/// end of Start.
	/// </summary>
	float deltaDist=50.0f;

	public override void Start () {
	// Set before base.Start, while the fields below are assigned after it, so their values here
	// are the ones in force.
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
		moneyAmount=10;
		// The 99 above is overwritten before ManageEnemies reads finalStage, and 4 is also the
		// switch case that completes the level.
		finalStage = 4;
		stage=0;
		// First call, made before the road manager and spawn-tester settings below are assigned.
		ManageEnemies();
		rm.GetComponent<RoadManager>().enabled=true;
		SpawnCar.minSpawnTime=2.0f;
		SpawnCar.maxSpawnTime=12.0f;
		SuitableSpawnTester.maxDist=60.0f*60.0f;
		SuitableSpawnTester.minDist=600.0f;
		SuitableSpawnTester.allowBothSides=true;
		SuitableSpawnTester.backDist=1.0f;


		// Integer Random.Range excludes its upper bound, giving 25 to 39; this replaces the 40
		// that the stage 0 setup may have just written.
		deltaDist=Random.Range(25,40);
		}


	protected override void ActivateRM ()
	{
		base.ActivateRM ();
		rm.GetComponent<RoadManager>().enabled=true;
		}

	//This ManageEnemies() method is used by the level director to determine when all of the enemies have been eliminated and when the next wave should be spawned, and also tells the level director what combination of enemies will be spawned for the next wave and when they should be spawned.
	protected override void ManageEnemies(){
		// A new wave starts only when every counted enemy is gone and the travel gate is open.
		if(enemiesNumb<=0 && distReached==true){

			switch(stage){
				
			case 0:
				startTime=4.0f;
				// Settings are written only on a stage's first wave and persist into its later
				// waves; startTime is set above on every wave and then overridden for wave 0.
				if(wave==0){
						//Enemy Objective Start
					maxEnemies=3;
					maxEnemyTypes=2;
					phaseFinal=2;
					finalStage=4;
					speedMin=2.5f;
					speedMax=2.9f;
					panicSpeedMin=0.0f;
					panicSpeedMax=0.0f;
					waveFinal=0;
					enemyType=0;
					startTime=2.0f;
					deltaDist=40;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				// Staggers the spawns: with wave 0's startTime of 2.0, enemy i gets
				// 2.0+(i+1)*incr, and each one takes the next totEnemiesNumb index.
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					StartCoroutine(CreateEnemy(Random.Range(0,3),startTime,totEnemiesNumb,1,0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				// waveFinal is 0 here, so stage 0 has a single wave before stage 1.
				if(wave==waveFinal){wave=0;stage=stage+1;}
				else{wave=wave+1;}
				break;
			case 1:
				startTime=0.5f;
				if(wave==0){
						//Enemy Objective Start
					maxEnemies=4;
					speedMin=3.0f;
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
					StartCoroutine(CreateEnemy(Random.Range(0,4),startTime,totEnemiesNumb,1,0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				if(wave==waveFinal){wave=0;stage=stage+1;}
				else{wave=wave+1;}
				break;
				
			case 2:
				startTime=1.0f;
				if(wave==0){
						//Enemy Objective Start
					maxEnemies=2;
					speedMin=3.5f;
					speedMax=3.5f;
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
					StartCoroutine(CreateEnemy(2,startTime,totEnemiesNumb,1,0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				// Ending stage 2 closes the gate, so stage 3 waits for the player to travel
				// deltaDist.
				if(wave==waveFinal){wave=0;stage=stage+1;distReached=false;}
				else{wave=wave+1;}
					break;
			case 3:
				startTime=1.0f;
				if(wave==0){
						//Enemy Objective Start
					SuitableSpawnTester.allowBothSides=false;
					maxEnemies=2;
					speedMin=2.5f;
					speedMax=3.0f;
					phaseFinal=1;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=1;
					startTime=0.0f;
						//Enemy Objective End
					}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime=startTime+incr;
					// The second argument is fixed at 8.0, where other calls pass the staggered
					// startTime.
					StartCoroutine(CreateEnemy(4,8.0f,totEnemiesNumb,Random.Range(1,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
				}
				enemiesNumb=enemiesNumb+maxEnemies;
				phase=0;
				if(wave==waveFinal){wave=0;stage=stage+1;}
				else{wave=wave+1;}
				break;
			case 4:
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
				StartCoroutine(CreateEnemy(Random.Range(0,4),0.0f ,totEnemiesNumb,1,0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
					break;
			case 1:
			
				StartCoroutine(CreateEnemy(4,8.0f,totEnemiesNumb,Random.Range(1,3),0.0f,0.0f,0));
					totEnemiesNumb=totEnemiesNumb+1;
					break;
			}
			// Closing the gate means the wave after these extras needs the distance check.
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
				distcheck=CheckDist();
				StartCoroutine(distcheck);
				}
		
	}

	/// <summary>
	/// Polls every two seconds: with startPos 100 and deltaDist 30, the wave opens once x is below
	/// 70. distReached must be set before ManageEnemies so that call takes the new-wave branch.
	/// </summary>
	IEnumerator CheckDist(){
		startPos=player.position.x;
		arrow.SetActive(true);
		while(true){
			yield return new WaitForSeconds(2.0f);
			if(player.position.x<startPos-deltaDist){
				distReached=true;
				ManageEnemies();
				Invoke("DesetArrow",3.0f);
				StopCoroutine(distcheck);
			}
		}
		}
	/// <summary>
	/// Called by name through Invoke, so renaming it breaks that string.
	/// </summary>
	void DesetArrow(){
		arrow.SetActive(false);
		}

	}
