// Does Unity's part: builds the level, then runs the commands on standard input (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Play
{
    /// <summary>
    /// Command prints its own errors, so a bad line does not end the loop; only the end of input
    /// does.
    /// </summary>
    public static void Main()
    {
        Build();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Command(line);
        }
    }

    public static void Build()
    {
        // The registries are static: without clearing them, a second Build, as each test's
        // constructor makes, would keep the last level's objects, coroutines and inputs.
        GameObject.all.Clear();
        MonoBehaviour.coroutines.Clear();
        Input.axes.Clear();
        Input.buttonsDown.Clear();
        // Interactable finds this object by the name Globals when a switch is thrown.
        Add("Globals").AddComponent<Globals>();

        GameObject player = Add("Player", 0, 40, 2, 18, "Player");
        player.transform.localScale = new Vector3(5, 5, 1);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Inventory>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.myAnimator = player.AddComponent<Animator>();
        movement.moveSpeed = 10;
        movement.jumpForce = 1500;
        movement.active = true;
        // The Enemies test expects one heart left after two hits.
        movement.HP = new List<GameObject> { Sprite("Heart1"), Sprite("Heart2"), Sprite("Heart3") };
        Sprite("ButtonPrompt");

        // the ground check looks 9.2 to 9.7 below the player
        Add("Ground", 0, 30, 100, 1);
        Moving lift = Add("Lift", -100, 30, 10, 1, "plat").AddComponent<Moving>();
        lift.speed = 2;
        lift.height = 10;
        // All six share the spot (10, 40) and a 2 by 2 box; touch commands, not positions, bring
        // them into contact.
        foreach (var (name, tag) in new[] { ("Key", "InventoryItem"), ("Console", "Interactable"), ("Sign", "Tutorial"), ("Enemy", "Enemy"), ("Enemy2", "Enemy"), ("Exit", "StageChanger") })
        {
            Add(name, 10, 40, 2, 2, tag);
        }
        GameObject.Find("Console").AddComponent<Interactable>().switchNumber = 8;
        GameObject.Find("Console").AddComponent<SpriteRenderer>();

        GameObject train = Add("Train", 100, 20);
        train.AddComponent<TrainMove>();
        GameObject platform = Add("TrainPlatform", 100, 30, 30, 1);
        // The platform now shifts by the same amount whenever the train's position is set.
        platform.transform.SetParent(train.transform);
        platform.AddComponent<TrainPlatform>();
        foreach (string name in new[] { "TrainBuilding", "Support_Beam", "Train_Building", "Conveyer_Opening(L&R)",
            "Conveyer_Opening(L&R) (1)", "Conveyer_Belt (1)", "Conveyer_Belt", "front_fence" })
        {
            Sprite(name);
        }

        Add("MusicController").AddComponent<Music>();
        GameObject canvas = Add("Canvas");
        // Inactive, so Find("Canvas") gives null until something activates it.
        canvas.SetActive(false);
        videoMusic video = Add("Video").AddComponent<videoMusic>();
        typeof(videoMusic).GetField("canvas", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(video, canvas);
    }

    // an object at (x, y), with a box collider where a size is given
    static GameObject Add(string name, float x = 0, float y = 0, float width = 0, float height = 0, string tag = "Untagged")
    {
        GameObject added = new GameObject(name) { tag = tag };
        added.transform.position = new Vector3(x, y);
        // A width of 0, the default, leaves the object without a collider.
        if (width > 0)
        {
            added.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        }
        return added;
    }

    static GameObject Sprite(string name) => Add(name).AddComponent<SpriteRenderer>().gameObject;

    public static void Command(string line)
    {
        // Repeated spaces are dropped; an empty line has no first word and ends as an unknown
        // command.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Missing words, bad numbers, unknown names and missing components raise SystemException
        // kinds, which are printed instead of thrown.
        try
        {
            switch (words.FirstOrDefault())
            {
                case "hold":
                    // An axis keeps its value until set again; "hold Horizontal 0" releases it.
                    Input.axes[words[1]] = Number(words[2]);
                    break;
                case "press":
                    // A press lasts one frame: RunFrame clears pressed buttons at its end.
                    Input.buttonsDown.Add(words[1]);
                    break;
                case "run":
                    // Seconds become whole frames of 0.02 s: "run 1" gives 50, "run 0" none, and
                    // "run 0.01" gives 0.5, which Math.Round takes to the even 0.
                    for (int frame = (int)Math.Round(Number(words[1]) / Time.deltaTime); frame > 0; frame--)
                    {
                        MonoBehaviour.RunFrame();
                    }
                    break;
                case "touch":
                case "leave":
                    // Each side gets the message with the other's collider, as in a trigger
                    // contact.
                    Collider2D a = Named(words[1]).GetComponent<Collider2D>(), b = Named(words[2]).GetComponent<Collider2D>();
                    string message = words[0] == "touch" ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                    a.gameObject.SendMessage(message, b);
                    b.gameObject.SendMessage(message, a);
                    break;
                case "place":
                    Named(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]));
                    break;
                case "velocity":
                    Named(words[1]).GetComponent<Rigidbody2D>().velocity = new Vector2(Number(words[2]), Number(words[3]));
                    break;
                case "show":
                    // The rest of the line is the name, so names with spaces such as
                    // "Conveyer_Belt (1)" work.
                    Show(Named(string.Join(" ", words.Skip(1))));
                    break;
                default:
                    throw new ArgumentException($"unknown command: {line}");
            }
        }
        catch (SystemException e)
        {
            Console.WriteLine(e.Message);
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Only active objects are found, so a deactivated one, like a picked-up key, is an error here.
    /// </summary>
    static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException($"no active object named {name}");

    static void Show(GameObject shown)
    {
        Console.WriteLine($"{shown.name} at {shown.transform.position}");
        foreach (Component component in shown.components)
        {
            // Only public fields are listed, not properties; collections other than strings print
            // their items joined by commas.
            foreach (FieldInfo field in component.GetType().GetFields())
            {
                object value = field.GetValue(component);
                Console.WriteLine($"  {component.GetType().Name}.{field.Name}: {(value is IEnumerable list and not string ? string.Join(", ", list.Cast<object>()) : value)}");
            }
        }
    }
}
