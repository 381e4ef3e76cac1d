// The host: plays Unity's part for the game's scripts. It creates the start, runs the frames and
// reads commands, one a line: "PATH METHOD" sends METHOD to the object at PATH (names from the Canvas
// down, a number being a child's index) and "wait SECONDS" runs the frames. After each line it runs
// one second of frames and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

GameObject game = new GameObject("Game");
game.AddComponent<GameScene>();
Engine.Run(Engine.FrameTime);
PrintScreen();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length != 2)
    {
        continue;
    }
    Console.WriteLine("> " + line.Trim());
    try
    {
        if (words[0] == "wait")
        {
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
        }
        else
        {
            Send(words[0], words[1]);
        }
        Engine.Run(1);
    }
    catch (Exception e)
    {
        Console.WriteLine(e);
    }
    PrintScreen();
}

void Send(string path, string method)
{
    Transform t = game.transform;
    foreach (string name in path.Split('/'))
    {
        Transform next = null;
        for (int i = 0; i < t.childCount && next == null; i++)
        {
            Transform child = t.GetChild(i);
            if (name == i.ToString() || child.gameObject.name == name)
            {
                next = child;
            }
        }
        if (next == null)
        {
            Console.WriteLine("refused: no " + path);
            return;
        }
        t = next;
    }
    if (!t.gameObject.activeInHierarchy)
    {
        Console.WriteLine("refused: " + path + " is inactive");
        return;
    }
    for (Transform up = t; up != null; up = up.parent)
    {
        CanvasGroup g = up.GetComponent<CanvasGroup>();
        if (g != null && !g.blocksRaycasts)
        {
            Console.WriteLine("refused: " + path + " takes no input");
            return;
        }
    }
    t.gameObject.SendMessage(method);
}

void PrintScreen()
{
    Console.WriteLine("--- screen");
    PrintObject(game.transform.GetChild(0), "Canvas");
}

void PrintObject(Transform t, string path)
{
    CanvasGroup g = t.GetComponent<CanvasGroup>();
    if (!t.gameObject.activeSelf || (g != null && g.alpha <= 0))
    {
        return;
    }
    Text text = t.GetComponent<Text>();
    Console.WriteLine(text != null ? path + "  " + text.text : path);
    if (t.GetComponent<MapControl>() != null)
    {
        PrintMap(t.GetChild(0));
        return;
    }
    for (int i = 0; i < t.childCount; i++)
    {
        // A name that siblings share is shown as the child's index.
        string name = t.GetChild(i).gameObject.name;
        int same = 0;
        for (int k = 0; k < t.childCount; k++)
        {
            same += t.GetChild(k).gameObject.name == name ? 1 : 0;
        }
        PrintObject(t.GetChild(i), path + "/" + (same > 1 ? i.ToString() : name));
    }
}

// The map's tiles, row 0 first: S start, # lit, . not lit, * solution shown, space for a hole.
void PrintMap(Transform grid)
{
    var cells = new Dictionary<string, char>();
    int rows = 0, cols = 0;
    for (int i = 0; i < grid.childCount; i++)
    {
        UnitMap u = grid.GetChild(i).GetComponent<UnitMap>();
        if (!u.gameObject.activeSelf)
        {
            continue;
        }
        rows = Math.Max(rows, u.unitJson.n_row + 1);
        cols = Math.Max(cols, u.unitJson.n_col + 1);
        cells[u.gameObject.name] = u.unitJson.state == 1 ? 'S' : u.specialCG.alpha > 0.5f ? '*' : u.highCG.alpha > 0.5f ? '#' : '.';
    }
    for (int r = 0; r < rows; r++)
    {
        string row = "    ";
        for (int c = 0; c < cols; c++)
        {
            row += cells.TryGetValue(r + "_" + c, out char ch) ? ch : ' ';
        }
        Console.WriteLine(row);
    }
}
