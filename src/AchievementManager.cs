/*
 * Tracks zombie kills against an ordered list of kill thresholds and shows a popup as each one is
 * reached. The index of the next achievement is saved in PlayerPrefs under "achIndex", so progress
 * survives restarts and the achievements screen can read it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AchievementManager : MonoBehaviour {

	public static AchievementManager instance;
	public GameObject achievementPopup;
	public int zombieKillCounter;
	public acheivement[] achievements;
	public Text achDisplayText;

	private acheivement currentAch;
	private string achName;

	private int currentAchIndex, targetZombie;

	void Awake()
	{
		// The last instance to wake becomes the static reference.
		instance = this;
	}
	// Use this for initialization
	void Start () {
		currentAchIndex = PlayerPrefs.GetInt ("achIndex", 0);
		// Loads the saved entry's target and name. A first run starts at entry 0.
		UpdateAcheivement ();
	}


	public void UpdateAcheivement()
	{
		// After the last entry the index equals the array length, and the previous target and name
		// stay loaded.
		if (currentAchIndex >= achievements.Length)
			return;
		currentAch = achievements [currentAchIndex];
		targetZombie = currentAch.zombieKilled;
		achName = currentAch.acheivementName;

	}
	public void OnAchievementCompleted()    
    {
		
		// Uses exact equality and runs once per reported kill, so each threshold fires when the
		// counter reaches it.
		if (zombieKillCounter == targetZombie) {
			achievementPopup.SetActive(false);
			// achName still holds the just-completed entry, because UpdateAcheivement runs after
			// this line.
			achDisplayText.text = achName;
			if (currentAchIndex < achievements.Length) {
				currentAchIndex++;
				UpdateAcheivement ();
				achievementPopup.SetActive(true);
			} else {
				currentAchIndex = achievements.Length;
			}
			PlayerPrefs.SetInt ("achIndex", currentAchIndex);
		}
	}
}
