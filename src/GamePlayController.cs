/*
 * Shows the remaining enemy count as text and, when told the level is complete, reveals the
 * completion panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayController : MonoBehaviour {

    public Text EnemiesLeftText;
    public GameObject LevelCompletePanel;

    public void UpdatePressText(int enemiesLeft)
    {
        EnemiesLeftText.text = enemiesLeft.ToString();
    }

    public void LevelCompleted()
    {
        LevelCompletePanel.SetActive(true);
    }
}
