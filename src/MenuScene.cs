/*
 * Runs the main menu. It sets up and edits the saved run and rotation speeds, toggles sound, shows
 * popups alongside an interstitial ad, and lets the player choose an enemy before the play scene
 * loads. Choices live in PlayerPrefs under "run", "rotation", "sound" (0 means on), "enemyIndex",
 * and "christy", which gates the second enemy. enemyCounter ties the selection methods together:
 * NextBtn, PrevBtn and setCharacter update it, and OpenPlayScene saves it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GoogleMobileAds.Api;

public class MenuScene : MonoBehaviour {

    public GameObject chooseScreen;
    public int sceneManager;
    public AudioSource BtnClickSound;
    /// <summary>
    /// Index 0 belongs to run speed and index 1 to rotation speed. speedText uses the same order.
    /// </summary>
    public UnityEngine.UI.Button[] decressBtn;
    public Text[] speedText;
    public AudioSource myAudio;
    public Toggle audioToggle;
    public AdmobAds adMobObject;
    public GameObject sceneLoader;
    /// <summary>
    /// enemyies and enemyiesCard are parallel arrays indexed by enemyCounter. Index 1 is the enemy
    /// gated by "christy".
    /// </summary>
    public GameObject[] enemyies;
    public GameObject[] enemyiesCard;

    public GameObject buyPopup;

    public GameObject storeCam;
    public GameObject storeDummy;
    public Image[] storeBtns;
    public  Text[] enemyNameTexts;
    public GameObject moreInfoBtn;


    //selected enemy index
    private int enemyCounter;
    //text for name and description
    public Text enemyNameText;

    //character speed and rotation
    private float runSpeed;
    private float rotationSpeed;
    /// <summary>
    /// Set when Start applies a saved muted state. Setting audioToggle.isOn can fire the toggle's
    /// change callback, and this flag makes toggleExampleTrigger skip that one call instead of
    /// flipping the setting back.
    /// </summary>
    private bool isSoundLocalChanged;
    private EventSystem eventSys;

    // Use this for initialization
    void Start() {

        // Until "christy" is 1, the buy popup opens every time the menu starts.
        if (PlayerPrefs.GetInt("christy", 0) == 0)
        {
            buyPopup.SetActive(true);
        }

        // The "game" flag makes the default speeds of 5 and 1.3 get written only on the first
        // launch.
        if (PlayerPrefs.GetInt("game", 0) == 0)
        {
            PlayerPrefs.SetFloat("run", 5f);
            PlayerPrefs.SetFloat("rotation", 1.3f);
            PlayerPrefs.SetInt("game", 1); 
        }

        runSpeed = PlayerPrefs.GetFloat("run", 0);
        rotationSpeed = PlayerPrefs.GetFloat("rotation", 0);

        speedText[0].text = runSpeed.ToString("F1");
        speedText[1].text = rotationSpeed.ToString("F1");


        // A missing key also reads as 0, so sound defaults to on.
        if (PlayerPrefs.GetInt("sound", 0) == 0)
        {
            BtnClickSound.enabled = true;
            myAudio.enabled = true;
            audioToggle.isOn = true;
        }
        else
        {
            myAudio.enabled = false;
            BtnClickSound.enabled = false;
            isSoundLocalChanged = true;
            audioToggle.isOn = false;
        }
    }
    public void toggleExampleTrigger()
    {
        // Each real toggle flips the saved "sound" value and enables or disables both audio
        // sources to match.
        if (!isSoundLocalChanged)
        {
            if (PlayerPrefs.GetInt("sound") == 0)
            {
                PlayerPrefs.SetInt("sound", 1);
                myAudio.enabled = false;
                BtnClickSound.enabled = false;
                Debug.Log("@ stop sound  @");
            }
            else
            {
                PlayerPrefs.SetInt("sound", 0);
                Debug.Log("@ play sound @");
                myAudio.enabled = true;
                BtnClickSound.enabled = true;
            }
        }
        else isSoundLocalChanged = false;
    }

    //scene change
    public void SceneChanger()
    {
        BtnClickSound.Play();
        chooseScreen.SetActive(true);
    }
    public void OpenPlayScene()
    {
        // The choice is stored before sceneLoader becomes active.
        PlayerPrefs.SetInt("enemyIndex", enemyCounter);

        sceneLoader.SetActive(true);
    }
    //open close popup
    public void openPopup(GameObject popup)
    {
        // ShowAds only shows an ad once one has loaded and ads are not removed.
        adMobObject.ShowAds();
         popup.SetActive(true);

    }
    public void closePopup(GameObject popup)
    {
        popup.SetActive(false);
    }

    public void IncreaseSpeed()
    {
        runSpeed += 0.1f;

        // Any increase from zero or above leaves a positive value, so the decrease button is
        // re-enabled.
        if(runSpeed > 0){
            decressBtn[0].interactable = true;
        }


        speedText[0].text = runSpeed.ToString("F1");
        // Rounding through the one-decimal text keeps repeated 0.1 steps from drifting. For
        // example, a sum like 5.6999993 is shown as "5.7" and stored as 5.7.
        runSpeed = float.Parse(speedText[0].text);
        PlayerPrefs.SetFloat("run", runSpeed);
    }
    public void DecreseSpeed()
    {
        runSpeed -= 0.1f;
        // From 0.1, one step reaches 0. The value is clamped there and the decrease button is
        // disabled until the next increase.
        if(runSpeed <= 0){
            runSpeed = 0;
            decressBtn[0].interactable = false;
            speedText[0].text = "0";
        }
        speedText[0].text = runSpeed.ToString("F1");
        runSpeed = float.Parse(speedText[0].text);
        PlayerPrefs.SetFloat("run", runSpeed);

    }


    public void IncreaseRotation()
    {
        rotationSpeed += 0.1f;

        if (rotationSpeed > 0)
        {
            decressBtn[1].interactable = true;
        }

        speedText[1].text = rotationSpeed.ToString("F1");
        rotationSpeed = float.Parse(speedText[1].text);
        PlayerPrefs.SetFloat("rotation", rotationSpeed);
    }
    public void DecreseRotation()
    {
        rotationSpeed -= 0.1f;
        // Works the same way as DecreseSpeed, using index 1 of the button and text arrays.
        if (rotationSpeed <= 0)
        {
            rotationSpeed = 0;
            decressBtn[1].interactable = false;

        }
        speedText[1].text = rotationSpeed.ToString("F1");
        rotationSpeed = float.Parse(speedText[1].text);
        PlayerPrefs.SetFloat("rotation", rotationSpeed);
    }

    //select enemy from ui
    public void NextBtn()
    {
        // Cycling through enemies only works once the second enemy is owned.
        if (PlayerPrefs.GetInt("christy", 0) == 1)
        {
            enemyiesCard[enemyCounter].GetComponent<Image>().enabled = false;
            enemyies[enemyCounter].SetActive(false);

            enemyCounter++;
            // Wraps past the last index back to 0. PrevBtn wraps below 0 to the last index.
            if (enemyCounter > enemyies.Length - 1)
            {
                enemyCounter = 0;
            }
            enemyies[enemyCounter].SetActive(true);
            enemyiesCard[enemyCounter].GetComponent<Image>().enabled = true;
            setNameOnCScreen(enemyCounter);
        }
    }
    public void PrevBtn()
    {
        if (PlayerPrefs.GetInt("christy", 0) == 1)
        {
            enemyiesCard[enemyCounter].GetComponent<Image>().enabled = false;
            enemyies[enemyCounter].SetActive(false);

            enemyCounter--;
            if (enemyCounter < 0)
            {
                enemyCounter = enemyies.Length - 1;
            }
            enemyies[enemyCounter].SetActive(true);
            enemyiesCard[enemyCounter].GetComponent<Image>().enabled = true;
            setNameOnCScreen(enemyCounter);
        }
    }
    //set name on character dcription
    void setNameOnCScreen(int index)
    {
        // Index 0 shows the first enemy's name, and every other index shows the second enemy's.
        if (index == 0)
        {
            enemyNameText.text = "Patient 404";
        }else
        {
            enemyNameText.text = "Christy: Undead Cheerleader Captain";
        }
    }
    public void setCharacter(int index)
    {
        // Choosing the locked enemy opens the buy popup and leaves the current selection
        // unchanged.
        if(PlayerPrefs.GetInt("christy", 0) == 0 && index == 1)
        {
            buyPopup.SetActive(true);
        }else
        {
            // Every card is hidden and its parent button re-enabled before the chosen card is
            // shown. The chosen card's button is disabled so it can't be picked again.
            foreach (var card in enemyiesCard)
            {
                card.GetComponent<Image>().enabled = false;
                card.transform.parent.gameObject.GetComponent<Button>().enabled = true;
            }
            foreach (var enemy in enemyies)
            {
                enemy.SetActive(false);
            }
            setNameOnCScreen(index);
            enemyCounter = index;
            enemyies[index].SetActive(true);
            enemyiesCard[index].GetComponent<Image>().enabled = true;
            enemyiesCard[index].transform.parent.gameObject.GetComponent<Button>().enabled = false;
        }
        
    }

    /// <summary>
    /// Dims every store button to 10% alpha and fully shows the chosen one. Index 0 shows the store
    /// camera, info button and name lines. Any other index shows the dummy and a "No User" label.
    /// </summary>
    public void onSelectCharacter(int index)
    {
        foreach ( var storeBtn in storeBtns){
            storeBtn.color = new Color(1.0f, 1.0f, 1.0f, 0.1f);

        }
        storeBtns[index].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        if (index == 0)
        {
            storeCam.SetActive(true);
            storeDummy.SetActive(false);
            moreInfoBtn.SetActive(true);
            enemyNameTexts[0].text = "Christy";
            enemyNameTexts[1].text = "Undead Cheerleader Captain";
        }else
        {
            moreInfoBtn.SetActive(false);
            storeDummy.SetActive(true);
            storeCam.SetActive(false);
            enemyNameTexts[0].text = "\nNo User";
            enemyNameTexts[1].text = string.Empty;

        }
    }
    
}
