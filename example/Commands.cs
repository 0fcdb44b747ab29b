/*
 * Drives the game from text: Main builds and starts the scenes, then hands each line of standard
 * input to Execute until input ends or the engine reports a quit. Execute turns a line into one
 * command that acts as a player would, by invoking button listeners or setting the host's mouse
 * and keys. It then steps the engine in fixed frames, so the game has reacted before the next line
 * is read. The show command instead prints a text snapshot of the scene, its UI and the board.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: reads the player's commands, one a line, feeds them to the game as input and
/// runs frames between them.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Each frame moves engine time on by this many seconds, scaled by Time.timeScale, so "wait 1"
    /// runs 20 frames.
    /// </summary>
    public const float FrameLength = 0.05f;
    const string Usage = "usage: show | click NAME | swipe X Y left|right|up|down | tap X Y | key Escape|R | wait SECONDS";
    /// <summary>
    /// The order matters, because Swipe turns the index into an offset: 0 left (x - 1), 1 right (x
    /// + 1), 2 up (y - 1) and 3 down (y + 1). Up lowers y because board rows count downward.
    /// </summary>
    static readonly string[] Directions = { "left", "right", "up", "down" };

    public static void Main()
    {
        Scenes.Start();
        string line;
        while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
        // If the input ran out before a quit, quitting here still sends OnApplicationQuit to live
        // behaviours, so shutdown code runs either way.
        if (!EngineHost.HasQuit)
        {
            Application.Quit();
        }
    }

    public static void Execute(string line)
    {
        // Repeated spaces give no empty words. A blank line gives no words at all, matches no
        // branch and prints nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        int x = 0, y = 0;
        // Both coordinates must parse as integers. Swipe and tap share this test, so "tap 3 x"
        // falls through to the usage line.
        bool cell = words.Length >= 3 && int.TryParse(words[1], out x) && int.TryParse(words[2], out y);
        if (words.Length == 1 && command == "show")
        {
            Console.Write(Show());
        }
        else if (words.Length == 2 && command == "click")
        {
            Click(words[1]);
        }
        else if (words.Length == 4 && command == "swipe" && cell && Directions.Contains(words[3]))
        {
            Swipe(x, y, words[3]);
        }
        else if (words.Length == 3 && command == "tap" && cell)
        {
            Swipe(x, y, null);
        }
        else if (words.Length == 2 && command == "key" && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key))
        {
            Key(key);
        }
        else if (words.Length == 2 && command == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Wait(seconds);
        }
        else if (words.Length > 0)
        {
            Console.WriteLine(Usage);
        }
    }

    public static void Click(string name)
    {
        // Only enabled, interactable buttons count, and if several share a name, the first one the
        // search returns is clicked.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name && b.enabled && b.interactable);
        if (button == null)
        {
            Console.WriteLine("no button " + name + " to click");
            return;
        }
        // The listeners run at once, outside any frame. In the two frames after, a scene load they
        // request is built at the end of the first frame, and its Start runs in the second.
        button.onClick.Invoke();
        Wait(2 * FrameLength);
    }

    /// <summary>
    /// Presses on cell x, y, drags one cell that way and lets go; with no direction, lets go in place.
    /// </summary>
    public static void Swipe(int x, int y, string direction)
    {
        Grid grid = Object.FindObjectOfType<Grid>();
        if (grid == null)
        {
            Console.WriteLine("no board");
            return;
        }
        // A null or unknown direction gives -1, so the release lands on the pressed cell; that is
        // how tap works.
        int to = Array.IndexOf(Directions, direction);
        EngineHost.SetMouse(grid.GetWorldPosition(x, y), true);
        EngineHost.Frame(FrameLength);
        // For "swipe 3 4 up" the index is 2, so the mouse is let go over cell 3, 3, and the
        // release is seen in the first frame of the wait.
        EngineHost.SetMouse(grid.GetWorldPosition(x + (to == 0 ? -1 : to == 1 ? 1 : 0), y + (to == 2 ? -1 : to == 3 ? 1 : 0)), false);
        Wait(2 * FrameLength);
    }

    public static void Key(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.Frame(FrameLength);
        EngineHost.SetKey(key, false);
        EngineHost.Frame(FrameLength);
    }

    public static void Wait(float seconds)
    {
        // The 1e-4 slack keeps float error in t from adding a frame, so "wait 0.1" runs two
        // frames. A wait of zero or less runs none, and a quit stops the loop early.
        for (float t = 0; t < seconds - 1e-4f && !EngineHost.HasQuit; t += FrameLength)
        {
            EngineHost.Frame(FrameLength);
        }
    }

    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene " + SceneManager.GetActiveScene().buildIndex + (Time.timeScale == 0 ? " (paused)" : ""));
        s.AppendLine("panels: " + string.Join(" ", Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).Where(n => n.EndsWith("Panel"))));
        s.AppendLine("buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable).Select(b => b.gameObject.name + new string('*', Stars(b.transform)))));
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            s.AppendLine(text.gameObject.name + ": " + text.text);
        }
        foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.sprite != null))
        {
            s.AppendLine(image.gameObject.name + ": " + image.sprite.name);
        }
        foreach (AudioSource audio in Object.FindObjectsOfType<AudioSource>())
        {
            s.AppendLine(audio.gameObject.name + " volume: " + audio.volume);
        }
        foreach (ScrollRect scroll in Object.FindObjectsOfType<ScrollRect>())
        {
            s.AppendLine(scroll.gameObject.name + " scroll: " + scroll.normalizedPosition);
        }
        foreach (PlayerMove marker in Object.FindObjectsOfType<PlayerMove>())
        {
            s.AppendLine(marker.gameObject.name + " at " + marker.transform.position);
        }
        foreach (NewBirdController flying in Object.FindObjectsOfType<NewBirdController>())
        {
            s.AppendLine("bird at " + flying.transform.position);
        }
        foreach (Grid grid in Object.FindObjectsOfType<Grid>())
        {
            // A cell left at char 0 prints as '.': no piece there, a piece with no colour, or one
            // being cleared.
            char[,] cells = new char[grid.xDim, grid.yDim];
            foreach (GamePiece piece in Object.FindObjectsOfType<GamePiece>())
            {
                if (piece.X >= 0 && piece.X < grid.xDim && piece.Y >= 0 && piece.Y < grid.yDim && piece.IsColored() && !piece.ClearableComponent.IsBeingCleared)
                {
                    // The fruit's enum value indexes the letter string, so value 2 prints as 'o'.
                    cells[piece.X, piece.Y] = "gyorbp"[(int)piece.FruitComponent.Fruit];
                }
            }
            for (int y = 0; y < grid.yDim; y++)
            {
                s.AppendLine("  " + string.Join(" ", Enumerable.Range(0, grid.xDim).Select(x => cells[x, y] == 0 ? '.' : cells[x, y])));
            }
        }
        return s.ToString();
    }

    static int Stars(Transform t)
    {
        int stars = 0;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            // The recursion counts active stars at any depth, so it finds both stars grouped under
            // a child and stars directly under a button.
            stars += (child.name == "Star" && child.activeInHierarchy ? 1 : 0) + Stars(child.transform);
        }
        return stars;
    }
}
