using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{
    public Button player;
    public Button players;
    public Button QuitButton;

    void Start()
    {
        // Připojte se k událostem tlačítek.
        player.onClick.AddListener(OnStartButtonClick);
        players.onClick.AddListener(OnPlayersClick);
        QuitButton.onClick.AddListener(OnQuitButtonClick);
    }

    // Při kliknutí na tlačítko Start.
    public void OnStartButtonClick()
    {
        // The players key tells the game scene whether to activate the second snake: 2 enables it,
        // 1 hides it.
        PlayerPrefs.SetInt("players", 1);
        SceneManager.LoadScene("GameScene");
    }

    // Při kliknutí na tlačítko 2 Players.
    public void OnPlayersClick()
    {
        PlayerPrefs.SetInt("players", 2);
        SceneManager.LoadScene("GameScene");
    }

    // Při kliknutí na tlačítko Quit.
    public void OnQuitButtonClick()
    {
        // Ukončete aplikaci.
        Application.Quit();
        // Application.Quit is ignored in the editor, so this log is the only sign there.
        Debug.Log("The application has quit.");
    }

}
