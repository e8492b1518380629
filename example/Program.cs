// The host's part: builds the three scenes in code, reads the keys of a frame a line, draws the board as text.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const int Width = 20, Height = 12;

    public static void Main()
    {
        Start();
        Draw();
        string line;
        // The loop stops when Application.Quit sets Engine.quit or when input ends and ReadLine
        // gives null; after a quitting step nothing more is drawn.
        while(!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Step(line);
            if(!Engine.quit)
                Draw();
        }
    }

    public static void Start()
    {
        Engine.scenes["MainMenu"] = MainMenu;
        Engine.scenes["GameScene"] = GameScene;
        Engine.scenes["EndScene"] = EndScene;
        // Load runs the builder first and only then sends Awake and Start, so every field the
        // builders below assign is set before the scripts first run.
        Engine.Load("MainMenu");
    }

    // A line is a button's number, or the keys down in this frame.
    public static void Step(string line)
    {
        // Buttons come in the same order Screen numbers them, which is creation order; in MainMenu
        // that makes Start 1, 2 Players 2 and Quit 3.
        var buttons = Buttons();
        if(int.TryParse(line, out int n) && n >= 1 && n <= buttons.Length)
            buttons[n - 1].onClick.Invoke();
        // Each line also runs one frame with its words as keys, so "3" both clicks and presses key
        // "3"; a scene requested through SceneManager.LoadScene during the click or the frame is
        // loaded at the end of this Frame.
        Engine.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    static void MainMenu()
    {
        var menu = new GameObject("menu").AddComponent<MenuScript>();
        menu.player = new GameObject("Start").AddComponent<Button>();
        menu.players = new GameObject("2 Players").AddComponent<Button>();
        menu.QuitButton = new GameObject("Quit").AddComponent<Button>();
    }

    static void GameScene()
    {
        // The heads start in opposite inner corners, (1, 10) and (18, 1), because the borders take
        // x 0 and 19 and y 0 and 11.
        var snake1 = Cell("head", 1, Height - 2).AddComponent<Snake>();
        var snake2 = Cell("head_player2", Width - 2, 1).AddComponent<Snake_player2>();
        snake1.gameObject.AddComponent<AudioSource>();
        snake2.gameObject.AddComponent<AudioSource>();
        // Each Line returns its first cell: top (0, 11), bottom (0, 0), left (0, 1) and right (19,
        // 1); the sides cover only y 1 to 10, so no corner is made twice.
        var top = Line(0, Height - 1, 1, 0, Width);
        var bottom = Line(0, 0, 1, 0, Width);
        var left = Line(0, 1, 0, 1, Height - 2);
        var right = Line(Width - 1, 1, 0, 1, Height - 2);
        // Order matters here: Screen prints Texts in creation order and puts a space after a label
        // ending in a colon, so these four give "Player 1: 0\nPlayer 2: 0\n".
        Text("Player 1:");
        snake1.txt = Text("0");
        var label2 = Text("Player 2:");
        snake2.txt = Text("0");
        var space = new GameObject("space").AddComponent<SpaceStart>();
        space.Text = Text("Press space to start").gameObject;
        space.Score2Label = label2.gameObject;
        space.Score2Text = snake2.txt.gameObject;
        // Prefabs stay out of Engine.objects, so they are never drawn, touched or sent messages;
        // Instantiate puts copies of them, with their tags, into the scene.
        var food = Cell("food", 0, 0, "food", true);
        var wall = Cell("wall", 0, 0, "kill_trigger", true);
        var tail = Cell("tail", 0, 0, "kill_trigger", true);
        // dynamic binds these same-named fields on each script type at run time, so one loop
        // serves both; a name missing on a type fails only when that line is reached.
        foreach(dynamic snake in new object[] { snake1, snake2 })
        {
            // Engine time grows by 1 each Frame and InvokeRepeating counts in those units, so 1f
            // is one frame.
            snake.MoveTime = 1f;
            snake.WallCountIncreaseInterval = 3;
            snake.FoodPrefab = food;
            snake.WallPrefab = wall;
            snake.tailPrefab = tail;
            snake.borderTop = top;
            snake.borderBottom = bottom;
            snake.borderLeft = left;
            snake.borderRight = right;
            snake.Food = new AudioClip { name = "Food" };
            snake.Death = new AudioClip { name = "Death" };
            snake.Movement = new AudioClip { name = "Movement" };
        }
    }

    static void EndScene()
    {
        var show = new GameObject("score").AddComponent<ShowScore>();
        // The score rows are parented to player1, so a single SetActive(false) on it hides all
        // four of them from Screen through activeInHierarchy.
        show.player1 = new GameObject("player1");
        Text("Score:", show.player1);
        show.score = Text("0", show.player1);
        Text("High score:", show.player1);
        show.highscore = Text("0", show.player1);
        show.player1wins = Text("Player 1 wins!").gameObject;
        show.player2wins = Text("Player 2 wins!").gameObject;
        show.draw = Text("Draw!").gameObject;
    }

    static GameObject Cell(string name, int x, int y, string tag = "Untagged", bool prefab = false)
    {
        var go = new GameObject(name, prefab) { tag = tag };
        go.transform.position = new Vector3(x, y);
        // Every cell gets a Collider2D, which is what makes Screen draw it and lets Triggers pair
        // it with others in the same cell.
        go.AddComponent<Collider2D>();
        return go;
    }

    // A border: a line of kill_trigger cells.
    static Transform Line(int x, int y, int dx, int dy, int count)
    {
        for(int i = 1; i < count; i++)
            Cell("border", x + i * dx, y + i * dy, "kill_trigger");
        return Cell("border", x, y, "kill_trigger").transform;
    }

    static Text Text(string text, GameObject parent = null)
    {
        var t = new GameObject(text).AddComponent<Text>();
        t.text = text;
        t.transform.parent = parent?.transform;
        return t;
    }

    static GameObject[] Active()
    {
        return Engine.objects.Where(o => o.activeInHierarchy).ToArray();
    }

    static Button[] Buttons()
    {
        return Active().Select(o => o.GetComponent<Button>()).Where(b => b != null).ToArray();
    }

    // The numbered buttons, or the board; then each Text, a label beside its value.
    public static string Screen()
    {
        var screen = "";
        var buttons = Buttons();
        for(int i = 0; i < buttons.Length; i++)
            screen += (i + 1) + ") " + buttons[i].gameObject.name + "\n";
        if(Engine.scene == "GameScene")
        {
            // Row 0 is the top row (y = Height - 1); a '\0' char marks an empty cell, which is
            // drawn as '.'.
            var board = Enumerable.Range(0, Height).Select(y => new char[Width]).ToArray();
            foreach(var o in Active().Where(o => o.GetComponent<Collider2D>() != null))
            {
                var p = o.transform.position;
                // Positions round to the nearest cell and y is flipped, so y 11 goes to row 0 and
                // y 0 to row 11.
                ref char c = ref board[Height - 1 - (int)Math.Round(p.y)][(int)Math.Round(p.x)];
                // The first object in Engine.objects order keeps a shared cell, so heads and
                // borders, made before any instantiated food, tail or wall, win over them.
                if(c == 0)
                    c = o.name == "head" ? '1' : o.name == "head_player2" ? '2' : o.name == "food" ? '*' : o.name == "tail" ? 'o' : '#';
            }
            foreach(var row in board)
                screen += new string(row.Select(c => c == 0 ? '.' : c).ToArray()) + "\n";
        }
        foreach(var t in Active().Select(o => o.GetComponent<Text>()).Where(t => t != null))
            screen += t.text + (t.text.EndsWith(":") ? " " : "\n");
        return screen;
    }

    static void Draw()
    {
        Console.Write(Screen() + "> ");
    }
}
