// The start: a console host that does the Unity engine's part. It builds the scene that the scripts
// expect, reads commands from standard input, runs the engine's frames at 60 a simulated second and
// prints what the screen would show after each command. An optional argument seeds Random.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GameJolt.API;
using GameJolt.UI.Controllers;
using UnityEngine;
using UnityEngine.UI;

// An optional first argument seeds Random, so food placement repeats from run to run; a
// non-numeric argument makes int.Parse throw before the scene is built.
if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));

var head = new GameObject("snakeHead");
var snake = head.AddComponent<Snake>();
head.AddComponent<Collider>();
head.AddComponent<Rigidbody>();
snake.turnSpeed = 0.05f;
// Fills Snake's public instance fields by reflection: names starting with tailPrefab get a prefab
// carrying Collider and Gameover, other GameObject fields get a plain object, Component-typed
// fields get a new object with that component added, and fields of any other type are left alone.
foreach (var field in typeof(Snake).GetFields(BindingFlags.Public | BindingFlags.Instance))
    if (field.Name.StartsWith("tailPrefab"))
    {
        var tail = new GameObject(field.Name, prefab: true);
        tail.AddComponent<Collider>();
        tail.AddComponent<Gameover>();
        field.SetValue(snake, tail);
    }
    else if (field.FieldType == typeof(GameObject))
        field.SetValue(snake, new GameObject(field.Name));
    else if (field.FieldType.IsSubclassOf(typeof(Component)))
        field.SetValue(snake, new GameObject(field.Name).AddComponent(field.FieldType));

// The tag is what Print later uses to list every food object in the scene.
var food = new GameObject("foodPrefab", prefab: true) { tag = "foodPrefab" };
food.AddComponent<Collider>();
new GameObject("spawner").AddComponent<SpawnFood>().foodPrefab = food;

var orbit = new GameObject("camera").AddComponent<CameraOrbit>();
orbit.target = new GameObject("centre").transform;
// This point lies halfway between the planes at -11 and 10 on which SpawnFood places food, since
// (-11 + 10) / 2 = -0.5.
orbit.target.position = new Vector3(-0.5f, -0.5f, -0.5f);
orbit.snakeHead = head;
var music = new GameObject("music").AddComponent<Music>();
var gj = new GameObject("GJ").AddComponent<GJ>();
var label = new GameObject("GUI");
label.AddComponent<Text>();
label.AddComponent<GUI>();
var obstacle = new GameObject("obstacle");
obstacle.transform.position = new Vector3(0, 10, 5);
obstacle.AddComponent<Collider>();
obstacle.AddComponent<Obstacles>();

Frames(1);
Print();
string line;
// Reading stops at end of input or once Application.Quit has set Engine.quit.
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    bool known;
    // A FormatException from a number argument counts as an unknown command; for example, a bare
    // wait parses the empty string and fails.
    try { known = Run(words); }
    catch (FormatException) { known = false; }
    if (!known)
    {
        Console.WriteLine("unknown command: " + line);
        continue;
    }
    // Held keys and axes are cleared after each command, so its input lasts only for its own
    // frames, and the extra frame then runs with nothing held.
    Input.held.Clear();
    Input.axes.Clear();
    Frames(1);
    Print();
}

bool Run(string[] words)
{
    string Word(int i) => i < words.Length ? words[i] : "";
    float Number(int i, string otherwise = "") => float.Parse(i < words.Length ? words[i] : otherwise, CultureInfo.InvariantCulture);
    switch (words[0])
    {
        case "click":
            // click signIn goes to GJ and any other name to Snake; DeclaredOnly keeps the lookup
            // to methods the class itself declares, and Invoke passes no arguments.
            MonoBehaviour owner = Word(1) == "signIn" ? gj : snake;
            var button = owner.GetType().GetMethod(Word(1), BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (button == null) return false;
            button.Invoke(owner, null);
            return true;
        case "key":
            // Enum.TryParse here is case-sensitive, so key Space works and key space is unknown.
            if (!Enum.TryParse(Word(1), out KeyCode key)) return false;
            // The cast truncates, so key Space 2.7 holds the key for 2 frames, and a missing count
            // means 1.
            int frames = (int)Number(2, "1");
            Input.held.Add(key);
            Frames(frames);
            return true;
        case "wait":
            // Seconds become frames at 60 a second, so wait 0.5 runs 30 frames.
            Frames((int)Math.Round(Number(1) * 60));
            return true;
        case "drag":
            float dx = Number(1), dy = Number(2), n = Number(3, "1");
            Input.held.Add(KeyCode.Mouse0);
            Input.axes["Mouse X"] = dx;
            Input.axes["Mouse Y"] = dy;
            Frames((int)n);
            return true;
        case "scroll":
            Input.axes["Mouse ScrollWheel"] = Number(1);
            Frames(1);
            return true;
        case "signin":
            SignInWindow.Submit(Word(1), Word(2));
            return true;
    }
    return false;
}

void Frames(int count)
{
    for (int i = 0; i < count && !Engine.quit; i++) Engine.Step(1 / 60f);
}

void Print()
{
    Console.WriteLine("---");
    var panels = new[] { snake.mainMenu, snake.gameUI, snake.pauseMenu, snake.adsMenu };
    Console.WriteLine("panels: " + string.Join(" ", panels.Where(p => p.activeSelf).Select(p => p.name)));
    foreach (var g in Engine.scene)
        if (g.activeSelf && g.GetComponent<Text>() is { enabled: true } text && text.text.Trim() != "")
            Console.WriteLine($"{g.name}: {text.text.Replace('\n', ' ')}");
    Console.WriteLine($"head: {head.transform.position} face {Snake.currFloor} tail {Engine.scene.Count(g => g.name.StartsWith("tailPrefab"))}");
    foreach (var f in GameObject.FindGameObjectsWithTag("foodPrefab")) Console.WriteLine($"food: {f.transform.position}");
    Console.WriteLine($"camera: {orbit.transform.position} smartcam {(CameraOrbit.SmartCam ? "on" : "off")}");
    // The walls count as shown when wall1 has a positive x scale.
    Console.WriteLine("walls: " + (snake.wall1.transform.localScale.x > 0 ? "shown" : "hidden"));
    Console.WriteLine("music: " + (music.GetComponent<AudioSource>().isPlaying ? "playing" : "paused"));
    Console.WriteLine("crash sounds: " + string.Join(" ", new[] { head, obstacle }.Where(g => g.GetComponent<AudioSource>().isPlaying).Select(g => g.name)));
    Console.WriteLine("sign-in window: " + (SignInWindow.signWindow ? "open" : "closed"));
    foreach (var (table, scores) in Scores.tables)
        foreach (var score in scores) Console.WriteLine($"table {table}: {score.user} {score.score}");
}
