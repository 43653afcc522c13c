/*
 * Offers a rewarded video that pays cash. Start hides the offer when no "default" rewarded video
 * is ready, and picks the payout from the stored "FirstMonthCompleted" count. ShowReward starts
 * the video, and the validation callback credits the payout, shows it, and hides the offer. The
 * callback is subscribed only while the object is enabled, so hiding the object also unsubscribes
 * it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class CashReward : MonoBehaviour
{
    public Text butText;
    public GameObject showReward;
    public GameObject rewButton;
    public TextMeshProUGUI cashtext;
    public Text grenButText;

    private int timesWatched;
    private int rewGrens = 2;
    private int givecash = 50;

    void Start()
    {
        if (Tapdaq.AdManager.IsRewardedVideoReady("default") == false)
        {
            this.gameObject.SetActive(false);
        }

        // Payout tiers by stored count: below 5 gives 50, 5 to 7 gives 100, 8 to 14 gives 200, 15
        // and up gives 300. For example, a stored 8 fails the first two tests and gives 200.
        // Without the key, the payout stays 50 and the button text is left unchanged.
        if (PlayerPrefs.HasKey("FirstMonthCompleted"))
        {
            if (PlayerPrefs.GetInt("FirstMonthCompleted") < 5)
            {
                givecash = 50;
            }
            else if (PlayerPrefs.GetInt("FirstMonthCompleted") < 8)
            {
                givecash = 100;
            }
            else if (PlayerPrefs.GetInt("FirstMonthCompleted") < 15)
            {
                givecash = 200;
            }
            else
            {
                givecash = 300;
            }

            butText.text = "WATCH A VIDEO AND EARN<color=#00ff00ff> " + givecash + " CASH</color> NOW!";
        }
       
    }


    void OnEnable()
    {
        Tapdaq.TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
    }

    void OnDisable()
    {
        Tapdaq.TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
    }

    void OnRewardVideoValidated(Tapdaq.TDVideoReward videoReward)
    {
        showReward.GetComponent<TextMeshProUGUI>().text = "+"+givecash+" $";
            // With no saved balance, the balance starts at the payout instead of being added to.
            if (PlayerPrefs.HasKey("cash"))
            {
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + givecash);
            }
            else
            {
                PlayerPrefs.SetInt("cash", givecash);

            }

        cashtext.text = "Cash: " + PlayerPrefs.GetInt("cash")+" $";

        showReward.SetActive(true);
        // Deactivating runs OnDisable, which unsubscribes, so each activation credits at most
        // once.
        this.gameObject.SetActive(false);
    }

    IEnumerator ShowAdStart()
    {
        yield return new WaitForSeconds(1);
    }
    void RandomizeReward()
    {
        // Range with int bounds excludes the top, giving 0 to 3, so 3 grenades come up one time in
        // four.
        int rand = UnityEngine.Random.Range(0, 4);
        if (rand==1)
        {
            grenButText.text = "Watch a video and get 3 grenades!";
            rewGrens = 3;

        } else
        {
            grenButText.text = "Watch a video and get 2 grenades!";
            rewGrens = 2;

        }
    }
    public void ShowReward()
    {
        // The result arrives later through OnRewardVideoValidated.
        Tapdaq.AdManager.ShowRewardVideo("default");
    }
}
