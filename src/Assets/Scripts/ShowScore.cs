/*
 * Fills the end screen from PlayerPrefs. For one player it hides the three two-player results and
 * shows score1 and the high score. Otherwise it hides the one-player panel and keeps only the
 * result that matches the two scores.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowScore : MonoBehaviour
{
    public Text score;
    public Text highscore;
    public GameObject player1;
    public GameObject player1wins;
    public GameObject player2wins;
    public GameObject draw;

    void Start()
    {
        // Any stored value other than 1 counts as a two-player game.
        if(PlayerPrefs.GetInt("players") == 1)
        {
            player1wins.SetActive(false);
            player2wins.SetActive(false);
            draw.SetActive(false);

            score.text = PlayerPrefs.GetInt("score1").ToString();
            highscore.text = PlayerPrefs.GetInt("highscore").ToString();
        }
        else
        {

            // For example, score1 5 and score2 3 leaves only player1wins active, and equal scores
            // leave only draw.
            if(PlayerPrefs.GetInt("score1") > PlayerPrefs.GetInt("score2"))
            {
                player1.SetActive(false);
                player2wins.SetActive(false);
                draw.SetActive(false);
            }
            else if(PlayerPrefs.GetInt("score1") < PlayerPrefs.GetInt("score2"))
            {
                player1.SetActive(false);
                player1wins.SetActive(false);
                draw.SetActive(false);
            }
            else
            {
                player1.SetActive(false);
                player1wins.SetActive(false);
                player2wins.SetActive(false);
            }
        }

    }
}
