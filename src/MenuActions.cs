/*
 * Menu buttons play a click sound, then after a delay toggle panel objects to move between the
 * main menu, the map and the level lists. Start hides lockki once PlayerPrefs records ten or more
 * completed forest levels.
 */
using UnityEngine;

public class MenuActions : MonoBehaviour {

	public GameObject main;
	public GameObject map;
	public GameObject cityLevels;
	public GameObject forestLevels;

	public float delay;

	public AudioSource aSource;

	public GameObject lockki;

	bool isCityOpen = true;

	Animation anim;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animation> ();
		if (PlayerPrefs.HasKey("ForestLevelsCompleted"))
		{
			if (PlayerPrefs.GetInt("ForestLevelsCompleted") >= 10)
			{
				isCityOpen = true;
				lockki.SetActive(false);
			}
		}
	}

	public void Play(){
		aSource.Play ();
		// Invoke calls the private method by its string name after delay seconds, so the sound
		// starts before the panel changes. Renaming any Start method breaks this without a compile
		// error.
		Invoke ("StartPlay",delay );
	}

	private void StartPlay(){
		main.SetActive (false);
	}

	public void SelectForest(){
		aSource.Play ();
		Invoke ("StartSelectForest",delay );
	}

	private void StartSelectForest(){
		map.SetActive (false);
		// Selecting forest also hides cityLevels, and StartForestBack shows both again.
		cityLevels.SetActive (false);
	}

	public void SelectCity(){
		if(isCityOpen){
		aSource.Play ();
		Invoke ("StartSelectCity",delay );
		}
		else{
			anim.Play();
		}
	}

	private void StartSelectCity(){
		map.SetActive (false);
	}

	public void MapBack(){
		aSource.Play ();
		Invoke ("StartMapBack",delay );
	}

	private void StartMapBack(){
		main.SetActive (true);
	}

	public void CityBack(){
		aSource.Play ();
		Invoke ("StartCityBack",delay );
	}

	private void StartCityBack(){
		map.SetActive (true);
	}

	public void ForestBack(){
		aSource.Play ();
		Invoke ("StartForestBack",delay );
	}

	private void StartForestBack(){
		map.SetActive (true);
		cityLevels.SetActive (true);
	}
	
}
