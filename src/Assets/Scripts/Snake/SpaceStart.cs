/*
 * Sets up a round and holds it until the space key is pressed. Awake shows or hides the second
 * head and its score labels according to the stored player count and zeroes both saved scores. The
 * first press of space hides the prompt and starts each snake's repeating Move.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceStart : MonoBehaviour
{
    public GameObject Text;
    private bool CanStart = true;
    public GameObject Score2Label;
    public GameObject Score2Text;

    Snake snake;
    GameObject Snake;

    Snake_player2 snake2;
    GameObject Player2;

    
    void Awake()
    {
        GameObject go1 = GameObject.Find("head");
        GameObject go2 = GameObject.Find("head_player2");

        snake = go1.GetComponent<Snake>();
        if(PlayerPrefs.GetInt("players") == 2)
        {
            go2.SetActive(true);
            snake2 = go2.GetComponent<Snake_player2>();
        }
        else
        {
            go2.SetActive(false);
            Score2Label.SetActive(false);
            Score2Text.SetActive(false);
        }

        PlayerPrefs.SetInt("score1", 0);
        PlayerPrefs.SetInt("score2", 0);

    }
    
    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown("space") && CanStart)
        {
            Text.SetActive(false);
            snake.StartMoving();
            
            if(PlayerPrefs.GetInt("players") == 2)
                snake2.StartMoving();

            // This is cleared so later presses of space do not start a second repeating Move.
            CanStart = false;
        }
    }
}
