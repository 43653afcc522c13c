/*
 * Ends a level: GameOver puts "Game Over" on the wave banner, LevelCompleted tells PlayerControl,
 * and both set showAd for the menu.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	[HideInInspector]
	public bool gameover;

	LEVELCNTRL level;

	void Awake () {
		level = GetComponent<LEVELCNTRL>();
	}

	public void GameOver () {
		gameover = true;
		level.waveTxt.text = "Game Over";
		level.waveObj.SetActive(true);
		ApplicationModel1.showAd = 1;
	}

	public void LevelCompleted () {
		level.player.GetComponent<PlayerControl>().LevelCompleted();
		ApplicationModel1.showAd = 1;
	}
}
