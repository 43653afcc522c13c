/*
 * Deactivates this object at start once the stored completion count reaches openLevel.
 */
using UnityEngine;

public class CheckForLockedItem : MonoBehaviour
{
    public int openLevel;

    void Start()
    {
        if (PlayerPrefs.HasKey("FirstMonthCompleted")) {
            if(PlayerPrefs.GetInt("FirstMonthCompleted")>=openLevel)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
