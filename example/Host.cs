// The host's part: runs the frame loop and does what Unity's event system and physics would do for
// a command (click, drag, pass, land, wait, show), then tells what changed on screen. The screen
// is text: each active text with its path, each clickable button or toggle, the bars, and a line
// about the tower and the ball.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    /// <summary>Seconds of frames run after each command, so that clips end and callbacks run.</summary>
    public const float SettleTime = 1;

    public readonly Scene Scene;
    List<(string key, string line)> screen;

    public Host()
    {
        Scene = Scene.Load();
        Engine.Run(SettleTime);
        screen = Screen();
    }

    /// <summary>Does one command; returns what changed, or why the command cannot be done.</summary>
    public string Execute(string command)
    {
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : string.Empty, argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        string error;
        switch (verb)
        {
            case "click": error = Click(argument); break;
            case "drag": error = Drag(argument); break;
            case "pass": error = Pass(); break;
            case "land": error = Land(argument); break;
            case "wait": error = Wait(argument); break;
            case "show": return Show();
            default: error = "unknown command '" + verb + "': use click NAME, drag DX, pass, land I, wait S, show or quit"; break;
        }
        if (error != null) return error + "\n";
        if (verb != "wait") Engine.Run(SettleTime);
        return Changes();
    }

    public string Show()
    {
        screen = Screen();
        return string.Concat(screen.Select(entry => entry.line + "\n"));
    }

    string Changes()
    {
        List<(string key, string line)> now = Screen();
        Dictionary<string, string> before = screen.ToDictionary(e => e.key, e => e.line);
        HashSet<string> keys = new HashSet<string>(now.Select(e => e.key));
        StringBuilder changes = new StringBuilder();
        foreach (var entry in screen.Where(e => !keys.Contains(e.key))) changes.Append("- " + entry.line + "\n");
        foreach (var entry in now.Where(e => !before.TryGetValue(e.key, out string line) || line != e.line)) changes.Append("+ " + entry.line + "\n");
        screen = now;
        return changes.Length > 0 ? changes.ToString() : "(no change)\n";
    }

    List<(string key, string line)> Screen()
    {
        List<(string, string)> lines = new List<(string, string)>();
        Walk(Scene.Canvas, null, lines);
        lines.Add(("world", World()));
        return lines;
    }

    void Walk(Transform t, string path, List<(string, string)> lines)
    {
        if (!t.gameObject.activeSelf) return;
        Text text = t.GetComponent<Text>();
        if (path != null && text != null) lines.Add((path, path + ": " + text.text));
        Image image = t.GetComponent<Image>();
        if (image != null && Scene.Bars.Contains(image)) lines.Add((path, path + ": " + Math.Round(image.fillAmount * 100) + "%"));
        if (Clickable(t))
        {
            Toggle toggle = t.GetComponent<Toggle>();
            lines.Add(("[" + path + "]", "[" + path + "]" + (toggle == null ? string.Empty : toggle.isOn ? " on" : " off")));
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            string name = child.name;
            int same = 0, index = 0;
            for (int j = 0; j < t.childCount; j++)
            {
                if (t.GetChild(j).name != name) continue;
                same++;
                if (j <= i) index = same;
            }
            if (same > 1) name += "#" + index;
            Walk(child, path == null ? name : path + "/" + name, lines);
        }
    }

    /// <summary>An active button or toggle whose image, if any, takes raycasts.</summary>
    static bool Clickable(Transform t)
    {
        if (t.GetComponent<Button>() == null && t.GetComponent<Toggle>() == null) return false;
        Image image = t.GetComponent<Image>();
        return image == null || image.raycastTarget;
    }

    string World()
    {
        Transform model = null;
        Transform models = Scene.Ball.transform.Find("Model");
        for (int i = 0; i < models.childCount; i++)
        {
            if (models.GetChild(i).gameObject.activeSelf) model = models.GetChild(i);
        }
        Building below = BuildingBelow();
        string platforms = below == null ? "none" : "tier " + below.name + " [" + string.Join(", ", Platforms(below).Select((p, i) => i + " " + (p.terraceType == TerraceType.Security ? "safe" : "obstacle"))) + "]";
        return string.Format(CultureInfo.InvariantCulture, "world: ball {0} at y {1:F1}, camera y {2:F1}, back-bone y {5:F1}, tower turned {3:F0}, below: {4}",
            model == null ? "-" : model.name, Scene.Ball.transform.position.y, Scene.Camera.position.y,
            Scene.AllBuilding.eulerAngles.y, platforms, GameObject.Find("BackBone").transform.position.y);
    }

    string Click(string name)
    {
        List<(string key, string line)> now = Screen();
        List<string> found = now.Select(e => e.key).Where(k => k.StartsWith("[") && (k == "[" + name + "]" || k.EndsWith("/" + name + "]"))).ToList();
        if (found.Count == 0) return "no button '" + name + "' can be clicked on screen";
        if (found.Count > 1) return "'" + name + "' is ambiguous: " + string.Join(", ", found);
        string path = found[0].Substring(1, found[0].Length - 2);
        Transform target = Resolve(path);
        Toggle toggle = target.GetComponent<Toggle>();
        if (toggle != null) toggle.isOn = !toggle.isOn;
        else target.GetComponent<Button>().onClick.Invoke();
        return null;
    }

    /// <summary>Finds the object of a screen path, where "Name#2" is the second child of that name.</summary>
    Transform Resolve(string path)
    {
        Transform t = Scene.Canvas;
        foreach (string part in path.Split('/'))
        {
            string[] nameAndIndex = part.Split('#');
            int index = nameAndIndex.Length > 1 ? int.Parse(nameAndIndex[1]) : 1;
            for (int i = 0; i < t.childCount; i++)
            {
                if (t.GetChild(i).name == nameAndIndex[0] && --index == 0)
                {
                    t = t.GetChild(i);
                    break;
                }
            }
        }
        return t;
    }

    string Drag(string argument)
    {
        if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)) return "drag needs a horizontal mouse delta, such as drag 2";
        Input.SetAxis("Mouse X", dx);
        Scene.Rotate.OnDrag(new PointerEventData());
        Input.SetAxis("Mouse X", 0);
        return null;
    }

    string Wait(string argument)
    {
        if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0) return "wait needs seconds, such as wait 3";
        Engine.Run(seconds);
        return null;
    }

    /// <summary>Physics: the ball falls through the gap of the building below it.</summary>
    string Pass()
    {
        Building below = BuildingBelow();
        if (below == null || Scene.Game.CurrentGameState != GameState.InGame) return "no run in play with a building below the ball";
        MoveBall(below.transform.position.y - 0.7f);
        Scene.Ball.gameObject.SendMessage("OnTriggerEnter", below.transform.Find("Pass").GetComponent<Collider>());
        return null;
    }

    /// <summary>Physics: the ball lands on platform I of the building below it, and leaves it.</summary>
    string Land(string argument)
    {
        Building below = BuildingBelow();
        if (below == null || Scene.Game.CurrentGameState != GameState.InGame) return "no run in play with a building below the ball";
        List<Terrace> platforms = Platforms(below);
        if (!int.TryParse(argument, out int index) || index < 0 || index >= platforms.Count) return "land needs a platform from 0 to " + (platforms.Count - 1);
        MoveBall(below.transform.position.y + 0.2f);
        Collider collider = platforms[index].GetComponent<Collider>();
        Scene.Ball.gameObject.SendMessage("OnTriggerEnter", collider);
        Scene.Ball.gameObject.SendMessage("OnTriggerExit", collider);
        return null;
    }

    void MoveBall(float y)
    {
        Vector3 position = Scene.Ball.transform.position;
        Scene.Ball.transform.position = new Vector3(position.x, y, position.z);
    }

    /// <summary>The live building of the lowest tier whose pass collider is still enabled.</summary>
    public Building BuildingBelow()
    {
        if (Scene.Game.surviveBuildingDic == null) return null;
        return Scene.Game.surviveBuildingDic.OrderBy(pair => pair.Key).Select(pair => pair.Value)
            .FirstOrDefault(building => building.transform.Find("Pass").GetComponent<Collider>().enabled);
    }

    public static List<Terrace> Platforms(Building building)
    {
        Transform annulus = building.transform.Find("Annulus");
        List<Terrace> platforms = new List<Terrace>();
        for (int i = 0; i < annulus.childCount; i++)
        {
            if (annulus.GetChild(i).gameObject.activeSelf) platforms.Add(annulus.GetChild(i).GetComponent<Terrace>());
        }
        return platforms;
    }
}
