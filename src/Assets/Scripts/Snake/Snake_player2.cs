/*
 * Runs the second player's snake with W, A, S and D, starting leftward, using the same stepping,
 * growth and wall rules as Snake but playing a movement sound on every step. It finds the first
 * player's Snake in Awake and relies on it. Eating has that Snake destroy the food and place the
 * next one, and this player's walls avoid the food and both heads through Snake.FoodOrHeadAt. It
 * exposes its wall coordinates, wall count and score so the first snake can keep food off these
 * walls and save both scores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public class Snake_player2 : MonoBehaviour
{

    public float MoveTime;
    private Vector2 dir = Vector2.left;
    private Vector2 last_dir;
    private List<Transform> tail = new List<Transform>();

    private List<int> wall_coord_x = new List<int>();
    private List<int> wall_coord_y = new List<int>();
    private int walls_to_spawn = 1;
    private int food_count = 0;
    public int WallCountIncreaseInterval;
    private int wall_count = 0;
    public GameObject WallPrefab;
    public GameObject FoodPrefab;
    public Text txt;
    public Transform borderTop;
    public Transform borderBottom;
    public Transform borderLeft;
    public Transform borderRight;

    Snake snake;
    GameObject Player;

    AudioSource source;
    public AudioClip Food;
    public AudioClip Death;
    public AudioClip Movement;

    private bool ate = false;
    public GameObject tailPrefab;
    
    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    void Awake()
    {
        // This needs an active object named head that carries a Snake component, and the food,
        // wall and death paths below all use this reference.
        snake = GameObject.Find("head").GetComponent<Snake>();
    }

    public void StartMoving()
    {
        InvokeRepeating("Move", MoveTime, MoveTime);
    }

    // update is called once per frame
    void Update()
    {
        // The same guard as the first snake: last_dir blocks turning straight back, even after two
        // quick presses between steps.
        if (Input.GetKey(KeyCode.D) && last_dir != -Vector2.right)
            dir = Vector2.right;
        else if (Input.GetKey(KeyCode.S) && last_dir != Vector2.up)
            dir = -Vector2.up;
        else if (Input.GetKey(KeyCode.A) && last_dir != Vector2.right)
            dir = -Vector2.right;
        else if (Input.GetKey(KeyCode.W) && last_dir != -Vector2.up)
            dir = Vector2.up;
    }

    void Move()
    {

        // Setting the clip and calling Play restarts the source on every step.
        source.clip = Movement;
        source.Play();

        Vector2 v = transform.position;
        transform.Translate(dir);
        last_dir = dir;

        if(ate)
        {
            GameObject g = (GameObject)Instantiate(tailPrefab, 
                                                    v, 
                                                    Quaternion.identity);
            tail.Insert(0, g.transform);
            ate = false;
        }
        else if(tail.Count > 0)
        {
            // Moves the last segment to the head's old cell and rotates it to the front of the
            // list.
            tail.Last().position = v;
            tail.Insert(0, tail.Last());
            tail.RemoveAt(tail.Count - 1);
        }
    }

    void SpawnWall()
    {
        for(int i = 0; i < walls_to_spawn; i++)
        {
            int x1 = (int)Random.Range(borderLeft.position.x + 1, borderRight.position.x - 1);
            int y1 = (int)Random.Range(borderBottom.position.y + 1, borderTop.position.y - 1);

            // A cell holding the food or either head is drawn again without counting, using the
            // first snake's check.
            if(snake.FoodOrHeadAt(x1, y1))
            {
                i--;
                continue;
            }

            Instantiate(WallPrefab, 
                        new Vector2(x1, y1), 
                        Quaternion.identity);

            wall_coord_x.Insert(wall_count, x1);
            wall_coord_y.Insert(wall_count, y1);
            wall_count += 1;
        }

        // The number of walls per meal grows from this player's own food total, and the interval
        // must be nonzero.
        if(food_count % WallCountIncreaseInterval == 0)
            walls_to_spawn += 1;
    }

    /// <summary>
    /// Places food that avoids only this player's walls, retrying recursively on a hit.
    /// </summary>
    public void SpawnFood()
    {
        bool CanSpawn = true;
        int x = (int)Random.Range(borderLeft.position.x + 1, borderRight.position.x - 1);
        int y = (int)Random.Range(borderBottom.position.y + 1, borderTop.position.y - 1);

        for(int i = 0; i < wall_count; i++)
        {
            if(wall_coord_x[i] == x && wall_coord_y[i] == y)
                CanSpawn = false;
        }

        if(CanSpawn)
        {
            Instantiate(FoodPrefab, 
                        new Vector2(x, y), 
                        Quaternion.identity);
        }
        else
            SpawnFood();
            
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "food")           
        {
            source.clip = Food;
            source.Play();

            ate = true;

            food_count += 1;
            SetScore(food_count);

            // The food belongs to the first snake, so that snake destroys the eaten one and places
            // the next while checking both players' walls.
            snake.FoodEaten(coll);
            snake.SpawnFood();
            SpawnWall();

            Debug.Log("The player has acquired food.");
        }
        else if(coll.gameObject.tag == "kill_trigger")
        {
            source.clip = Death;
            source.Play();

            // Saves both scores for the end scene, and the high score is left untouched in
            // two-player games.
            PlayerPrefs.SetInt("score2", food_count);
            PlayerPrefs.SetInt("score1", snake.RequestScore());
            
            Debug.Log("The player has collided.");
            CancelInvoke("Move");
            SceneManager.LoadScene("EndScene");
        }
    }

    public void SetScore(int Score)
    {
        txt.text = Score.ToString();
    }

    /// <summary>
    /// index must be below RequestWallCount(), since the lists hold exactly wall_count entries.
    /// </summary>
    public int RequestCoordsX(int index)
    {
        return wall_coord_x[index];
    }

    public int RequestCoordsY(int index)
    {
        return wall_coord_y[index];
    }

    public int RequestWallCount()
    {
        return wall_count;
    }

    public int RequestScore()
    {
        return food_count;
    }
}
