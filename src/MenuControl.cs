/*
 * Drives the main menu: it shows the shop and level panels through animator triggers, loads
 * levels, and runs a weapon and grenade shop whose persistent state (cash, owned-weapon keys,
 * grenade count, the owned-weapon digit string and the pending purchase in "buy") lives in
 * PlayerPrefs. A purchase takes two steps: ActivateConfirm or ActivateGrenadeConfirm checks funds,
 * opens a dialog and records the item id in "buy"; BuyStuff, called on confirmation, reads "buy"
 * back, checks funds again and commits. Increase and Decrease change the grenade quantity between
 * those steps, and Cancel closes either dialog. The handlers rely on the components that Start
 * caches.
 */
using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;
using Amazon.Lambda;
using Amazon.Lambda.Model;
using TMPro;
using UnityEngine.SceneManagement;

public class MenuControl : MonoBehaviour {
   
    /// <summary>
    /// Animators found by name in Start for the shop panel, the level panel and the main camera.
    /// </summary>
    Animator shopAnim;
    Animator levelAnim;
    Animator camAnim;
    TextMeshProUGUI cashText;
    /// <summary>
    /// Item prices set in the Inspector; AdjustGrenPrize overwrites grenPrize for some completion
    /// counts.
    /// </summary>
    public int hammersPrize, sammutinPrize, axePrize, swordPrize, grenPrize, tomasPrize, shotgunPrize, riflePrize;
    /// <summary>
    /// Shop objects switched on when the matching weapon is bought.
    /// </summary>
    public GameObject hammerEqu, fireEqu, axeEqu, tomasEqu, swordEqu, shotgunEqu, rifleEqu;
    /// <summary>
    /// The main camera's audio source, used for the no-funds and purchase sounds.
    /// </summary>
    AudioSource aSource;
    public GameObject confirm;
    public GameObject confirmGren;
    /// <summary>
    /// Grenade dialog labels; grenAmount's text is the chosen quantity itself and is parsed as an
    /// integer by Increase, Decrease and BuyStuff.
    /// </summary>
    public TextMeshProUGUI grenAmount, grenCost, grenAmountShop, askText;
    /// <summary>
    /// Completed-level count from "FirstMonthCompleted"; it stays 0 on a first run because Start
    /// reads it only when save data already exists.
    /// </summary>
    int compLevels;
    public TextMeshProUGUI grenPrizeTMP;
    public AudioClip noFunds, gotNewStuff;
    public GameObject completeLevels;
    TextMeshProUGUI compLevelsPro;

    void Start()
    {
        cashText = GameObject.Find("cash").GetComponent<TextMeshProUGUI>();

        shopAnim = GameObject.Find("shoppi").GetComponent<Animator>();
        levelAnim = GameObject.Find("LevelPnl_2").GetComponent<Animator>();
        camAnim = Camera.main.GetComponent<Animator>();

        compLevelsPro = completeLevels.GetComponent<TextMeshProUGUI>();
        aSource = Camera.main.GetComponent<AudioSource>();

        // The "grenades" key marks existing save data: a first run seeds one grenade, the weapon
        // string "1" and 10 cash, and leaves the shop grenade count text as it is.
        if (!PlayerPrefs.HasKey("grenades"))
        {
            PlayerPrefs.SetInt("grenades", 1);
            PlayerPrefs.SetString("weapons", "1");
            PlayerPrefs.SetInt("cash", 10);
        }
        else
        {
            compLevels = PlayerPrefs.GetInt("FirstMonthCompleted");
            grenAmountShop.text = PlayerPrefs.GetInt("grenades").ToString();
        }
        // Uses the cached text; BuyStuff later looks the "cash" object up by name again to refresh
        // it.
        cashText.text = "Cash: " + PlayerPrefs.GetInt("cash") + " $";

        AdjustGrenPrize();
    }

    /// <summary>
    /// Sets the grenade price from compLevels: 3 or 4 gives 15, 6 or 7 gives 20, 8 through 22 gives
    /// 35, and 23 or more gives 50, while any other count (0 to 2, or 5) keeps the Inspector value.
    /// For example compLevels 10 falls in the 8 to 22 range, so the label reads "35 $".
    /// </summary>
    void AdjustGrenPrize()
    {
        if (compLevels == 3)
            grenPrize = 15;
        else if (compLevels == 4)
            grenPrize = 15;
        else if (compLevels == 6 || compLevels == 7)
            grenPrize = 20;
        else if (compLevels > 7 && compLevels < 23)
            grenPrize = 35;
        else if (compLevels >= 23)
            grenPrize = 50;
        grenPrizeTMP.text = grenPrize + " $";
    }

    /// <summary>
    /// Called by the level buttons: the level's scene is "e1m" and its number.
    /// </summary>
    public void LoadLevel(int level)
    {
        // Saved before the scene change so the value outlives this scene; level 2 loads scene
        // "e1m2".
        PlayerPrefs.SetInt("curLevel", level);
        SceneManager.LoadScene("e1m" + level);
    }

    // Each Show for levels and shop
    public void ShowHideShop()
    {
        // Both the camera and the panel animators are triggered so they move together.
        camAnim.SetTrigger("showShop");
        shopAnim.SetTrigger("sho");
    }
    public void ShowLevels()
    {
        camAnim.SetTrigger("showPlay");
        levelAnim.SetTrigger("show");
    }

    /// <summary>
    /// Opens the purchase confirmation for weapon ids 2 to 8 (2 hammers, 3 axe, 4 fire
    /// extinguisher, 5 tomahawks, 6 sword, 7 shotgun, 8 rifle); any other id does nothing, and an
    /// id whose ownership key already exists returns silently. With cash at least equal to the
    /// price (cash 30 is enough for a price of 30), the dialog shows the price and the id is stored
    /// in "buy" for BuyStuff; otherwise the "noFunds" animation and sound play.
    /// </summary>
    public void ActivateConfirm(int item)
    {
        switch (item)
        {
            case 2:
                if (PlayerPrefs.HasKey("hammers"))
                    break;
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= hammersPrize)
                {
                    confirm.SetActive(true);
                    askText.text = "Buy hammers for " + hammersPrize + " $";
                    PlayerPrefs.SetInt("buy", item);

                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                    aSource.PlayOneShot(noFunds);
                }
                break;
            case 3:
                if (PlayerPrefs.HasKey("axe"))
                    break;
                PlayerPrefs.GetInt("FirstMonthCompleted");
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= axePrize)
                {
                    confirm.SetActive(true);
                    askText.text = "Buy axe for " + axePrize + " $";
                    PlayerPrefs.SetInt("buy", item);

                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                    aSource.PlayOneShot(noFunds);
                }
                break;
            case 4:
                if (PlayerPrefs.HasKey("fire"))
                    break;
                PlayerPrefs.GetInt("FirstMonthCompleted");
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= sammutinPrize)
                {
                    confirm.SetActive(true);
                    askText.text = "Buy fire extinguisher for " + sammutinPrize + " $";
                    PlayerPrefs.SetInt("buy", item);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                    aSource.PlayOneShot(noFunds);
                }
                break;
            case 5:
                if (PlayerPrefs.HasKey("tomas"))
                    break;
                PlayerPrefs.GetInt("FirstMonthCompleted");
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= tomasPrize)
                {
                    confirm.SetActive(true);
                    askText.text = "Buy tomahawks for " + tomasPrize + " $";
                    PlayerPrefs.SetInt("buy", item);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                    aSource.PlayOneShot(noFunds);
                }
                break;
            case 6:
                if (PlayerPrefs.HasKey("sword"))
                    break;
                PlayerPrefs.GetInt("FirstMonthCompleted");
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= swordPrize)
                {
                    confirm.SetActive(true);
                    askText.text = "Buy sword for " + swordPrize + " $";
                    PlayerPrefs.SetInt("buy", item);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                    aSource.PlayOneShot(noFunds);
                }
                break;
            case 7:
                if (PlayerPrefs.HasKey("shotgun"))
                    break;
                PlayerPrefs.GetInt("FirstMonthCompleted");
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= shotgunPrize)
                {
                    confirm.SetActive(true);
                    askText.text = "Buy shotgun for " + shotgunPrize + " $";
                    PlayerPrefs.SetInt("buy", item);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                    aSource.PlayOneShot(noFunds);
                }
                break;
            case 8:
                if (PlayerPrefs.HasKey("rifle"))
                    break;
                PlayerPrefs.GetInt("FirstMonthCompleted");
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= riflePrize)
                {
                    confirm.SetActive(true);
                    askText.text = "Buy rifle for " + riflePrize + " $";
                    PlayerPrefs.SetInt("buy", item);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                    aSource.PlayOneShot(noFunds);
                }
                break;
        }
    }
   

    /// <summary>
    /// Opens the grenade dialog when one grenade is affordable, resetting the quantity to 1 and the
    /// cost to one grenade's price. BuyStuff dispatches on the id stored in "buy", where 0 is the
    /// grenade purchase.
    /// </summary>
    public void ActivateGrenadeConfirm(int item)
    {
        if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= grenPrize)
        {
            confirmGren.SetActive(true);
            PlayerPrefs.SetInt("buy", item);
            grenCost.text = grenPrize + "$";
            grenAmount.text = "1";
            PlayerPrefs.SetInt("buy", item);
        }
        else
        {
            GameObject.Find("noFunds").GetComponent<Animation>().Play();
            aSource.PlayOneShot(noFunds);
        }
    }
    /// <summary>
    /// Raises the quantity only if cash covers the next total: with grenPrize 15, quantity 2 and
    /// cash 50 it needs 2*15+15 = 45, so the quantity becomes 3 and the cost 45$; the next press
    /// needs 60 and is ignored.
    /// </summary>
    public void Increase()
    {
        if (PlayerPrefs.GetInt("cash") >= int.Parse(grenAmount.text) * grenPrize + grenPrize)
        {
            grenAmount.text = (int.Parse(grenAmount.text) + 1).ToString();
            grenCost.text = int.Parse(grenAmount.text) * grenPrize + "$";
        }
    }
    /// <summary>
    /// Keeps the quantity at 1 or more, recomputing the cost from the new amount.
    /// </summary>
    public void Decrease()
    {
        if (int.Parse(grenAmount.text) > 1)
        {
            grenAmount.text = (int.Parse(grenAmount.text) - 1).ToString();
            grenCost.text = int.Parse(grenAmount.text) * grenPrize + "$";
        }
    }
    /// <summary>
    /// Hides both dialogs; the pending id stays in "buy" until the next confirm call replaces it.
    /// </summary>
    public void Cancel()
    {
        confirmGren.SetActive(false);
        confirm.SetActive(false);
    }

    /// <summary>
    /// Commits the purchase whose id a confirm call stored in "buy", reading cash from PlayerPrefs
    /// again at this moment. A weapon purchase sets its ownership key, deducts the price, activates
    /// its shop object, refreshes the cash text, appends its id digit to "weapons" and plays the
    /// reward sound; when funds fall short here only the "noFunds" animation plays, with no sound.
    /// </summary>
    public void BuyStuff()
    {
        switch (PlayerPrefs.GetInt("buy"))
        {
            case 2:
                if (PlayerPrefs.HasKey("hammers"))
                    break;
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= hammersPrize)
                {
                    PlayerPrefs.SetString("hammers", "hammers");
                    PlayerPrefs.SetInt("cash", (PlayerPrefs.GetInt("cash") - hammersPrize));
                    hammerEqu.SetActive(true);
                    GameObject.Find("cash").GetComponent<TextMeshProUGUI>().text = "Cash: " + PlayerPrefs.GetInt("cash") + "$";
                    // Owned weapons are kept as a string of id digits, so buying the axe after the
                    // starting "1" gives "13".
                    PlayerPrefs.SetString("weapons", PlayerPrefs.GetString("weapons") + "2");
                    aSource.PlayOneShot(gotNewStuff);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                }
                break;
            case 3:
                if (PlayerPrefs.HasKey("axe"))
                    break;
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= axePrize)
                {
                    PlayerPrefs.SetString("axe", "axe");
                    PlayerPrefs.SetInt("cash", (PlayerPrefs.GetInt("cash") - axePrize));
                    axeEqu.SetActive(true);
                    GameObject.Find("cash").GetComponent<TextMeshProUGUI>().text = "Cash: " + PlayerPrefs.GetInt("cash") + "$";
                    PlayerPrefs.SetString("weapons", PlayerPrefs.GetString("weapons") + "3");
                    aSource.PlayOneShot(gotNewStuff);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                }
                break;
            case 4:
                if (PlayerPrefs.HasKey("fire"))
                    break;
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= sammutinPrize)
                {
                    PlayerPrefs.SetString("fire", "fire");
                    PlayerPrefs.SetInt("cash", (PlayerPrefs.GetInt("cash") - sammutinPrize));
                    fireEqu.SetActive(true);
                    GameObject.Find("cash").GetComponent<TextMeshProUGUI>().text = "Cash: " + PlayerPrefs.GetInt("cash") + "$";
                    PlayerPrefs.SetString("weapons", PlayerPrefs.GetString("weapons") + "4");
                    aSource.PlayOneShot(gotNewStuff);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                }
                break;
            case 5:
                if (PlayerPrefs.HasKey("tomas"))
                    break;
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= tomasPrize)
                {
                    PlayerPrefs.SetString("tomas", "tomas");
                    PlayerPrefs.SetInt("cash", (PlayerPrefs.GetInt("cash") - tomasPrize));
                    tomasEqu.SetActive(true);
                    GameObject.Find("cash").GetComponent<TextMeshProUGUI>().text = "Cash: " + PlayerPrefs.GetInt("cash") + "$";
                    PlayerPrefs.SetString("weapons", PlayerPrefs.GetString("weapons") + "5");
                    aSource.PlayOneShot(gotNewStuff);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                }
                break;
            case 6:
                if (PlayerPrefs.HasKey("sword"))
                    break;
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= swordPrize)
                {
                    PlayerPrefs.SetString("sword", "sword");
                    PlayerPrefs.SetInt("cash", (PlayerPrefs.GetInt("cash") - swordPrize));
                    swordEqu.SetActive(true);
                    GameObject.Find("cash").GetComponent<TextMeshProUGUI>().text = "Cash: " + PlayerPrefs.GetInt("cash") + "$";
                    PlayerPrefs.SetString("weapons", PlayerPrefs.GetString("weapons") + "6");
                    aSource.PlayOneShot(gotNewStuff);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                }
                break;
            case 7:
                if (PlayerPrefs.HasKey("shotgun"))
                    break;
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= shotgunPrize)
                {
                    PlayerPrefs.SetString("shotgun", "shotgun");
                    PlayerPrefs.SetInt("cash", (PlayerPrefs.GetInt("cash") - shotgunPrize));
                    shotgunEqu.SetActive(true);
                    GameObject.Find("cash").GetComponent<TextMeshProUGUI>().text = "Cash: " + PlayerPrefs.GetInt("cash") + "$";
                    PlayerPrefs.SetString("weapons", PlayerPrefs.GetString("weapons") + "7");
                    aSource.PlayOneShot(gotNewStuff);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                }
                break;
            case 8:
                if (PlayerPrefs.HasKey("rifle"))
                    break;
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= riflePrize)
                {
                    PlayerPrefs.SetString("rifle", "rifle");
                    PlayerPrefs.SetInt("cash", (PlayerPrefs.GetInt("cash") - riflePrize));
                    rifleEqu.SetActive(true);
                    GameObject.Find("cash").GetComponent<TextMeshProUGUI>().text = "Cash: " + PlayerPrefs.GetInt("cash") + "$";
                    PlayerPrefs.SetString("weapons", PlayerPrefs.GetString("weapons") + "8");
                    aSource.PlayOneShot(gotNewStuff);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                }
                break;
            case 0:

                // Deducts grenPrize times the quantity in grenAmount and adds that many grenades;
                // Increase is what keeps that quantity within the available cash. Example:
                // grenPrize 20 and quantity 3 take 60 cash and add 3 grenades.
                if (PlayerPrefs.HasKey("cash") && PlayerPrefs.GetInt("cash") >= grenPrize)
                {
                    PlayerPrefs.SetInt("cash", (PlayerPrefs.GetInt("cash") - grenPrize * int.Parse(grenAmount.text)));
                    PlayerPrefs.SetInt("grenades", PlayerPrefs.GetInt("grenades") + int.Parse(grenAmount.text));
                    // Refreshes the shop's grenade count from the saved total.
                    grenAmountShop.text = PlayerPrefs.GetInt("grenades").ToString();
                    GameObject.Find("cash").GetComponent<TextMeshProUGUI>().text = "Cash: " + PlayerPrefs.GetInt("cash") + "$";
                    aSource.PlayOneShot(gotNewStuff);
                }
                else
                {
                    GameObject.Find("noFunds").GetComponent<Animation>().Play();
                }
                break;
        }
    }

    
}
