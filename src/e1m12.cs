/*
 * Runs one level as a series of enemy stages, each started only after the player has walked a set
 * distance. Start tunes the inherited spawn settings and calls ManageEnemies once. When no enemies
 * remain and distReached is set, ManageEnemies applies the current stage's settings, queues a
 * staggered group and moves on to the next wave or stage. Any other call adds one enemy, until
 * phase reaches phaseFinal. Once the field is clear, CheckDist waits for the player to move
 * deltaDist toward negative x and then calls ManageEnemies again; reaching stage 5 with nothing
 * alive completes the level.
 */
using UnityEngine;
using System.Collections;

public class e1m12 : LEVELCNTRL {
	private float startPos;
	/// <summary>
	/// Handle of the running CheckDist coroutine, kept so the coroutine can stop itself with
	/// StopCoroutine.
	/// </summary>
	private IEnumerator distcheck;
	/// <summary>
	/// Starts true so the call from Start can spawn without any walking. It is cleared by every
	/// single spawn and on most stage changes, and only CheckDist sets it again.
	/// </summary>
	private bool distReached=true;
	private float deltaDist=50;

	// Use this for initialization
	public override void Start () {
		// Assigned before base.Start. The fields below are assigned after it, so they take
		// precedence over any value base.Start gives them.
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
		moneyProb=9;
		moneyAmount=50;

		// Replaces the 99 above; the first ManageEnemies call then raises it to 5 in stage 0, wave
		// 0.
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

		// Runs after the first ManageEnemies call, so this integer draw from 35 to 59 overwrites
		// the 40 set in stage 0, wave 0, and holds for the rest of the level.
		deltaDist=Random.Range(35,60);
	}

	/// <summary>
	/// Keeps the base activation and also enables the RoadManager on rm.
	/// </summary>
	protected override void ActivateRM(){
		base.ActivateRM();
		rm.GetComponent<RoadManager>().enabled=true;
	}

	protected override void ManageEnemies(){
		// The group branch needs an empty field and a finished walk (or the initial true); every
		// other call goes to the single-spawn branch.
		if(enemiesNumb<=0 && distReached) {

			switch(stage) {
			case 0:
				startTime=4;	// 4
				// Settings apply only on wave 0, and later waves of the stage reuse them. With
				// waveFinal 1 there are two groups: wave 0 becomes 1, then wave 1 equals
				// waveFinal, so stage becomes 1.
				if(wave==0) {
					maxEnemies=5;   
					maxEnemyTypes=2;
					phaseFinal=5;	// 5
					finalStage=5;	//5
					speedMin=3f;
					speedMax=4f;
					panicSpeedMin=0;
					panicSpeedMax=0;
					waveFinal=1;
					enemyType=0;
					startTime=4;	// 4
					deltaDist=40;	// 40
				}
				StartCoroutine(GetSuitableLocs(startTime));
				// Delays count from 1, so enemy i (from 0) waits 1 + (i+1) * incr.
				startTime=1;
				for(int i=0;i<maxEnemies;i++){
					startTime+=incr;
					// Integer Random.Range excludes its upper bound, so the first argument is 0 to
					// 3 and the fourth is 1 or 2.
					StartCoroutine(CreateEnemy(Random.Range(0,4), startTime,totEnemiesNumb,Random.Range(1,3),0,0,0));
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;

				// Reset so that single spawns in this stage use a delay of 1 instead of the last
				// group delay.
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
				// 0.5 holds only for waves after the first, because wave 0 sets it to 0.
				startTime=0.5f;
				if(wave==0) {
					maxEnemies=5;
					speedMin=2.7f;
					speedMax=4f;
					phaseFinal=4;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=0;
					startTime=0;   
				}
				// startTime is not reset after this loop, so the single spawns that follow reuse
				// the last group delay.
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
			case 2:
				startTime=0.5f;
				if(wave==0) {
					maxEnemies=3;
					speedMin=2.5f;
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
					// Range(0,2) gives 0 or 1, an even split. Range(1,2) can only return 1, while
					// the other option passes 1 to 3.
					if(Random.Range(0,2)==0){
						StartCoroutine(CreateEnemy(Random.Range(0,4), startTime,totEnemiesNumb,Random.Range(1,2),0,0,0));
					}else{
						StartCoroutine(CreateEnemy(Random.Range(8,10), startTime,totEnemiesNumb,Random.Range(1,4),0,0,0));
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
			case 3:
				startTime=0.5f;
				if(wave==0) {
					maxEnemies=4;
					speedMin=2.3f;
					speedMax=3.7f;
					phaseFinal=10;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=1;
					startTime=0;   
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime+=incr;
					if(Random.Range(0,2)==0){
						StartCoroutine(CreateEnemy(Random.Range(0,4), startTime,totEnemiesNumb,Random.Range(1,2),0,0,0));
					}else{
						StartCoroutine(CreateEnemy(Random.Range(8,10), startTime,totEnemiesNumb,Random.Range(1,4),0,0,0));
					}
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;

				phase=0;
				if(wave==waveFinal) {
					wave=0;
					// distReached is left unchanged here; only a single spawn or CheckDist changes
					// it.
					stage++;
				} else {
					wave++;
				}
				break;
			case 4:
				startTime=0.5f;
				if(wave==0) {
					maxEnemies=3;
					speedMin=2.5f;
					speedMax=3f;
					phaseFinal=5;
					maxEnemyTypes=6;
					waveFinal=0;
					enemyType=2;
					startTime=0;   
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){
					startTime+=incr;
					// Every enemy in this stage gets first argument 10 and fourth argument 1.
					StartCoroutine(CreateEnemy(10, startTime,totEnemiesNumb,1,0,0,0));	//dog
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;

				phase=0;
				if(wave==waveFinal) {
					wave=0;
					stage++;
				} else {
					wave++;
				}
				break;
			// Reached when the group branch runs at stage 5. The else branch can also end the
			// level, since finalStage is 5.
			case  5:
				waveTxt.text="Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
				break;
			}
		} else {
			// Each call adds one enemy and counts a phase. With phaseFinal 5, a group is followed
			// by up to five single spawns.
			if(phase!=phaseFinal) {
				GetSuitableLocs();
				switch(enemyType){
				case 0:
					StartCoroutine(CreateEnemy(Random.Range(0,4), startTime,totEnemiesNumb,Random.Range(1,3),0,0,0));
					totEnemiesNumb++;
					break;
				case 1:
					if(Random.Range(0,2)==0){
						StartCoroutine(CreateEnemy(Random.Range(0,4), startTime,totEnemiesNumb,Random.Range(1,2),0,0,0));
					}else{
						StartCoroutine(CreateEnemy(Random.Range(8,10), startTime,totEnemiesNumb,Random.Range(1,4),0,0,0));
					}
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
				// After any single spawn, the next group again needs a CheckDist walk.
				distReached=false;
				enemiesNumb++;
				phase++;
			} else {
				// Once phases are used up, an empty field either ends the level at finalStage or
				// starts the walk check; while enemies remain, nothing happens.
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
	/// Checks every 2 seconds rather than every frame. With startPos 100 and deltaDist 40, it fires
	/// at the first check where x is below 60.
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
				// The method is named by string, so renaming DesetArrow without changing this text
				// leaves the arrow showing.
				Invoke("DesetArrow",2);
				// Stops this coroutine after ManageEnemies has already queued the next group.
				StopCoroutine(distcheck);
			}
		}
	}

	void DesetArrow(){
		arrow.SetActive(false);
	}

}
