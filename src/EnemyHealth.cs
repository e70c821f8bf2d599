/*
 * Counts bullet hits on an enemy. Each trigger contact from an object tagged "Bullet" removes a
 * life and adds a point to the shown score. When lives reach zero, the kill is reported to
 * AchievementManager and the enemy is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EnemyHealth : MonoBehaviour
{
    public int lives;
    public Text ScoreText;
    public int score;

    // Use this for initialization
    void Start()
    {
        score = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Bullet")
        {
            lives--;
            score++;
            ScoreText.text = "Score : " + score.ToString();
            if (lives == 0)
            {
                // The counter must rise before OnAchievementCompleted compares it with the target.
                AchievementManager.instance.zombieKillCounter++;
                AchievementManager.instance.OnAchievementCompleted();
                Destroy(this.gameObject);
            }

        }
    }
}
