/*
 * Hides its GameObject at start unless PlayerPrefs holds a key named item.
 */
using UnityEngine;

public class IsEquipped : MonoBehaviour {

	public string item;
	

	void Start () {
		if (!PlayerPrefs.HasKey(item)){
			this.gameObject.SetActive (false);
		}
	}
	
	
}
