/*
 * Scrolls the level list toward the progress saved under FirstMonthCompleted.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelScrolli : MonoBehaviour {

	ScrollRect sr;
	

	void Start () {
		sr = GetComponent<ScrollRect>();

		if (PlayerPrefs.HasKey ("FirstMonthCompleted")){
			if (PlayerPrefs.GetInt ("FirstMonthCompleted")<4)
				sr.horizontalNormalizedPosition = 0;
			else{
				int v = 2;
				if (PlayerPrefs.GetInt ("FirstMonthCompleted")<15)
					v=-2;
				// For example, 10 gives (10-2)/30, about 0.27, and 20 gives (20+2)/30, about 0.73.
				sr.horizontalNormalizedPosition = (PlayerPrefs.GetInt ("FirstMonthCompleted")+v)/30f;
			}
		}
		else
			sr.horizontalNormalizedPosition = 0f;
	}
	

}
