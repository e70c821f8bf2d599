/*
 * Sets up one enemy's card in the menu. Index 0 is saved as owned under its enemyName key. Owned
 * cards hide their second child button, and the card matching the saved "enemyIndex" shows
 * "Selected" in green. OnSelectPressed saves this enemy as the choice, resets every enemy's first
 * button to a blue "Select", and then marks its own card.
 */
using UnityEngine;
using UnityEngine.UI;

public class enemyBuyInfo : MonoBehaviour {

	private Button[] btns;
	public string enemyName;
	public int enemyIndex;
    private MenuScene menuObject;

	// Use this for initialization
	void Start () {

        if (enemyIndex == 0)
        {
            PlayerPrefs.SetInt(enemyName, 1);
        }

        menuObject = FindObjectOfType<MenuScene>();
        btns = this.GetComponentsInChildren<Button>();

		if (PlayerPrefs.GetInt (enemyName, 0) == 1) 
		{

            btns = this.GetComponentsInChildren<Button>();
			btns[1].gameObject.SetActive(false);

            if (enemyIndex == PlayerPrefs.GetInt("enemyIndex", 0))
            {
                btns[0].image.color = Color.green;
                btns[0].gameObject.GetComponentInChildren<Text>().text = "Selected";
            }
		}

	}

    public void OnSelectPressed(){
        PlayerPrefs.SetInt("enemyIndex", enemyIndex);
        foreach (var o in menuObject.enemyies)
        {
            // Assumes each object in MenuScene.enemyies has a Button child whose first match is
            // its select button.
            var btn = o.GetComponentsInChildren<Button>()[0];
            btn.image.color = Color.blue;
            o.GetComponentInChildren<Text>().text = "Select";
        }
        btns[0].image.color = Color.green;
        btns[0].gameObject.GetComponentInChildren<Text>().text = "Selected";
    }

}
