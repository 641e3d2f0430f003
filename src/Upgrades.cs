/*
 * Runs one entry in an upgrade shop, of two kinds: staired entries have levels up to KeyMax, each
 * next level costing Price1 times that level, while one-off entries are bought once and then shown
 * as owned. A click waits 0.2 s and opens the UpgradeSure confirmation with the price, passing
 * this object along. IAmSure then checks Money, charges it, records the purchase under PrefKey and
 * has the siblings refresh through CheckMe. CheckMe sets the button, texture, price label and
 * Active flag from PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class Upgrades : MonoBehaviour
{
    /// <summary>
    /// When true, PrefKey holds the bought level, and level n+1 costs Price1 × (n + 1).
    /// </summary>
    public bool Staired;
    /// <summary>
    /// If non-empty, the entry stays disabled with "Req Weapon" until a PlayerPrefs key of this
    /// name exists.
    /// </summary>
    public string ReqKey;
    public string PrefKey;
    public int KeyMax;
    public int Price1;
    public Text Price;
    public RawImage MyImage;
    public Texture ActiveT;
    public Texture PassiveT;
    /// <summary>
    /// Set by CheckMe; IAmSure does nothing while it is false.
    /// </summary>
    public bool Active;
    public string BuMessage;


    // Use this for initialization
    void Start()
    {
        MyImage = GetComponent<RawImage>();
        CheckMe();
    }


    void ClickedMe()
    {
        GameObject.Find("MenuSounds").SendMessage("Click");
        // Stores level 0 for a staired entry that was never bought, so its key exists from the
        // first click on.
        if (Staired && !PlayerPrefs.HasKey(PrefKey))
        {
            PlayerPrefs.SetInt(PrefKey, 0);
        };
        StartCoroutine(ClickLate());
    }

    IEnumerator ClickLate()
    {
        yield return new WaitForSeconds(0.2f);

        // The dialog opens only if the SlidingMenu's Six and Fix values differ by less than 5;
        // otherwise the click has no further effect.
        if (Mathf.Abs(GameObject.Find("SlidingMenu").GetComponent<MenuSlider>().Six - GameObject.Find("SlidingMenu").GetComponent<MenuSlider>().Fix) < 5)
        {
            if (Staired)
            {
                // Shows the price of the next level: at stored level 2 with Price1 100 the text
                // ends "$300?".
                GameObject.Find("UpgradeSure").SendMessage("SenderText", BuMessage + "$" + (Price1 * (PlayerPrefs.GetInt(PrefKey) + 1)).ToString() + "?");
            }
            else {
                GameObject.Find("UpgradeSure").SendMessage("SenderText", BuMessage + "$" + (Price1).ToString() + "?");
            };
            GameObject.Find("UpgradeSure").SendMessage("SenderObject", this.gameObject);
            GameObject.Find("UpgradeMenu").SendMessage("GetOut");
            GameObject.Find("UpgradeSure").SendMessage("GetIn");
        };
    }

    void IAmSure()
    {
        if (Active)
        {
            if (Staired)
            {
                // The same product is computed for the check and the charge before PrefKey rises,
                // e.g. level 1 with Price1 150 needs and takes 300.
                if (PlayerPrefs.GetInt("Money") >= Price1 * (PlayerPrefs.GetInt(PrefKey) + 1))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - Price1 * (PlayerPrefs.GetInt(PrefKey) + 1));
                    GameObject.Find("MenuSounds").SendMessage("Buy");
                    PlayerPrefs.SetInt(PrefKey, PlayerPrefs.GetInt(PrefKey) + 1);
                    // The label moves on to the following level, so after rising to level 2 it
                    // reads "Lv.3" and 3 × Price1.
                    Price.text = "Lv." + (PlayerPrefs.GetInt(PrefKey) + 1).ToString() + " $" + ((PlayerPrefs.GetInt(PrefKey) + 1) * Price1).ToString();
                    GameObject.Find("UpgradeMenu").SendMessage("GetIn");
                    GameObject.Find("UpgradeSure").SendMessage("GetOut");


                }
                else
                {
                    Insificcien();
                }
            }
            else if (PlayerPrefs.GetInt("Money") >= Price1)
            {
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - Price1);
                GameObject.Find("MenuSounds").SendMessage("Buy");
                // One-off purchases store 1; CheckMe only tests whether the key exists, so this
                // marks the entry owned.
                PlayerPrefs.SetInt(PrefKey, 1);
                GameObject.Find("UpgradeMenu").SendMessage("GetIn");
                GameObject.Find("UpgradeSure").SendMessage("GetOut");
                // Only the Cannon45 and Cannon105 entries report achievement progress, and only
                // for a signed-in local user; the callback merely logs the outcome.
                if (PrefKey == "Cannon45" && Social.localUser.authenticated)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_CANNON45", 100, (bool success) =>
                    {
                        if (success)
                        {
                            Debug.Log("You've successfully logged in");
                        }
                        else {
                            Debug.Log("Login failed for some reason");
                        };
                    });
                };

                if (PrefKey == "Cannon105" && Social.localUser.authenticated)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_CANNON105", 100, (bool success) =>
                    {
                        if (success)
                        {
                            Debug.Log("You've successfully logged in");
                        }
                        else {
                            Debug.Log("Login failed for some reason");
                        };
                    });
                };

            }
            else {
                Insificcien();
            };

            // Refreshing the siblings lets entries whose ReqKey was just bought become available;
            // the child at index 1 is skipped, and this entry refreshes itself too if it is not
            // that child.
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                if (i != 1)
                {
                    transform.parent.GetChild(i).SendMessage("CheckMe");
                };
            };
        };
    }

    /// <summary>
    /// Shows the Insuf text with a negative sound, then CountIn hides it after 1.5 s and switches
    /// back from UpgradeSure to UpgradeMenu.
    /// </summary>
    void Insificcien()
    {
        GameObject.Find("Insuf").GetComponent<Text>().enabled = true;
        GameObject.Find("MenuSounds").SendMessage("Negative");
        StartCoroutine(CountIn());
    }
    IEnumerator CountIn()
    {
        yield return new WaitForSeconds(1.5f);
        GameObject.Find("Insuf").GetComponent<Text>().enabled = false;
        GameObject.Find("UpgradeMenu").SendMessage("GetIn");
        GameObject.Find("UpgradeSure").SendMessage("GetOut");
    }

    /// <summary>
    /// Picks one state from PlayerPrefs: "Req Weapon" when the required key is missing, "Full" when
    /// a levelled entry has reached KeyMax, "Owned" for a bought one-off entry, and otherwise an
    /// enabled button with the active texture.
    /// </summary>
    void CheckMe()
    {
        if (ReqKey.Length > 0)
        {
            if (PlayerPrefs.HasKey(ReqKey))
            {


                // Entries with a ReqKey are priced by level even when Staired is false, e.g. level
                // 0 with Price1 200 shows "Lv.1 $200".
                if (PlayerPrefs.GetInt(PrefKey) < KeyMax)
                {
                    Price.text = "Lv." + (PlayerPrefs.GetInt(PrefKey) + 1).ToString() + " $" + ((PlayerPrefs.GetInt(PrefKey) + 1) * Price1).ToString();
                    Active = true;
                    GetComponent<Button>().enabled = true;
                    MyImage.texture = ActiveT;
                }
                else {
                    Active = false;
                    MyImage.texture = PassiveT;
                    GetComponent<Button>().enabled = false;
                    Price.text = "Full";
                };
            }
            else
            {
                Active = false;
                MyImage.texture = PassiveT;
                GetComponent<Button>().enabled = false;
                Price.text = "Req Weapon";
            };
        }
        else
        {
            if (Staired)
            {
                if (PlayerPrefs.GetInt(PrefKey) >= KeyMax)
                {
                    Active = false;
                    MyImage.texture = PassiveT;
                    GetComponent<Button>().enabled = false;
                    Price.text = "Full";
                }
                else {
                    Active = true;
                    GetComponent<Button>().enabled = true;
                    MyImage.texture = ActiveT;
                    Price.text = "Lv." + (PlayerPrefs.GetInt(PrefKey) + 1).ToString() + " $" + ((PlayerPrefs.GetInt(PrefKey) + 1) * Price1).ToString();
                };
            }
            else
            {
                if (PlayerPrefs.HasKey(PrefKey))
                {
                    Active = false;
                    MyImage.texture = PassiveT;
                    GetComponent<Button>().enabled = false;
                    Price.text = "Owned";
                }
                else {
                    // This branch sets no Price text, so an unbought one-off entry keeps whatever
                    // label it already had.
                    Active = true;
                    GetComponent<Button>().enabled = true;
                    MyImage.texture = ActiveT;
                };
            }
        };
    }
}
