/*
 * Each time this panel is enabled, it unlocks the first N achievement buttons, where N is the
 * saved "achIndex" count, and turns their labels white.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementUI : MonoBehaviour {

	public Button[] achievementsImages;
	// Use this for initialization
	void OnEnable()
	{
		int unLockCounter = PlayerPrefs.GetInt ("achIndex", 0);
		// Button i stands for achievement i, so achievementsImages needs at least as many entries
		// as there are achievements.
		for (int count =0; count< unLockCounter; count++)
		{
			achievementsImages[count].interactable=true;
			Text[] childText = achievementsImages [count].GetComponentsInChildren<UnityEngine.UI.Text>();	
			foreach (Text txt in childText) {
				txt.color= Color.white;
			}
		}

	}
	public void openAchievementPopup(GameObject popup)
    {
        popup.SetActive(true);
    }
	public void closeAchievementPopup(GameObject popup)
    {
        popup.SetActive(false);
    }

}
