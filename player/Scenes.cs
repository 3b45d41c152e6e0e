using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds the title (scene 0) and game (scene 1) scenes in code, as loading the Unity scenes would:
/// the objects, their components and every serialized field the scripts read. A world unit is 100
/// screen pixels (orthographic size 3 on the 800 by 600 screen); screen point (0,0) is kept free.
/// </summary>
public static class Scenes
{
    private static List<DiegeticTextController> texts;

    public static void BuildTitle()
    {
        MakeCamera();
        GameObject screen = Make("fading_screen", 0f, 0f, -1f);
        SpriteRenderer fadingScreen = screen.AddComponent<SpriteRenderer>();
        fadingScreen.sprite = MakeSprite("black");
        Add<MenuManager>(Make("menu"), ("fadingScreen", fadingScreen));
    }

    public static void BuildGame()
    {
        texts = new List<DiegeticTextController>();
        MakeCamera();
        Add<EventManager>(Make("event_manager"));

        // The bedroom, room 0, and the kitchen; RoomManager shows one at a time.
        GameObject bedroom = Make("bedroom");
        GameObject kitchen = Make("kitchen");

        GameObject outside = Make("outside_view", 0f, 0.5f, -1f);
        outside.AddComponent<SpriteRenderer>().sprite = MakeSprite("outside");
        outside.AddComponent<BoxCollider2D>().size = new Vector2(4f, 3f);
        Add<OutsideViewController>(outside, ("sName", "outside_view"));
        outside.SetActive(false);

        GameObject bedObject = Interactable("bed_bedroom", -2.5f, -1.5f, bedroom, "bed");
        bedObject.GetComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
        InteractableBasic bed = Add<InteractableBasic>(bedObject, ("sName", "bed_bedroom"));
        Text("text_bed", bedObject);
        InteractableHouseObject lamp = HouseObject("lamp_bedroom", 0f, -1f, bedroom, null);
        InteractableHouseObject clock = HouseObject("clock_bedroom", 0f, 1.5f, bedroom, null);
        InteractableView window = Add<InteractableView>(Interactable("window_bedroom", -2.5f, 1.5f, bedroom, "window"), ("sName", "window_bedroom"), ("outsideView", outside));
        InteractableDoor doorToKitchen = Door("door_bedroom", 3f, bedroom, "kitchen");
        Add<RoomController>(bedroom, ("sRoomName", "bedroom"), ("interactableObjects", new IInteractableObject[] { bed, lamp, clock, window, doorToKitchen }));

        InteractableHouseObject fridge = HouseObject("fridge_kitchen", 1f, 0f, kitchen, MakeClip("fridge_hum"));
        InteractableDoor doorToBedroom = Door("door_kitchen", -3f, kitchen, "bedroom");
        Add<RoomController>(kitchen, ("sRoomName", "kitchen"), ("interactableObjects", new IInteractableObject[] { fridge, doorToBedroom }));

        // The eyelids close over the screen from above and below.
        GameObject upper = Make("upper_eyelid", 0f, 1.5f, -2f);
        upper.AddComponent<SpriteRenderer>().sprite = MakeSprite("eyelid");
        GameObject lower = Make("lower_eyelid", 0f, -1.5f, -2f);
        lower.AddComponent<SpriteRenderer>().sprite = MakeSprite("eyelid");
        Add<EyeController>(Make("eyes"), ("eyeMovementSpeed", 3f), ("upperEye", upper), ("lowerEye", lower),
            ("upperEyeOpenPos", new Vector3(0f, 4.5f, -2f)), ("upperEyeClosedPos", new Vector3(0f, 1.5f, -2f)),
            ("lowerEyeOpenPos", new Vector3(0f, -4.5f, -2f)), ("lowerEyeClosedPos", new Vector3(0f, -1.5f, -2f)));

        GameObject ghost = Make("ghost", 0f, 0f, -0.5f);
        ApparitionController apparition = Add<ApparitionController>(ghost, ("spRenderer", ghost.AddComponent<SpriteRenderer>()), ("sName", "ghost"));
        Add<ApparitionManager>(Make("apparition_manager"), ("apparitions", new[] { apparition }));

        GameObject audio = Make("audio_manager");
        AudioSource[] sources = new AudioSource[4];
        for (int i = 0; i < sources.Length; i++)
        {
            sources[i] = audio.AddComponent<AudioSource>();
        }
        Add<AudioManager>(audio, ("audioSources", sources), ("audioClips", Array.ConvertAll(new[] { "clock_tick", "door_creak", "scream", "fridge_hum" }, MakeClip)));
        Add<SpriteManager>(Make("sprite_manager"), ("sprites", Array.ConvertAll(new[] { "lamp_flicker", "window_open", "clock_cracked", "ghost" }, MakeSprite)));
        Add<DiegeticTextManager>(Make("text_manager"), ("textControllers", texts.ToArray()));
        Add<ObjectiveManager>(Make("objective_manager"));
        Add<RoomManager>(Make("room_manager"), ("rooms", new[] { bedroom.GetComponent<RoomController>(), kitchen.GetComponent<RoomController>() }), ("houseObjects", new[] { lamp, clock, fridge }));
        Add<ActeEventManager>(Make("acte_event_manager"));
        Add<InputManager>(Make("input_manager"));

        // Last, as the project's script execution order has it: its Start raises events that the
        // others subscribe to in theirs.
        TextAsset actes = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "actes.json")));
        actes.name = "actes";
        Add<FlowManager>(Make("flow_manager"), ("jsonFile", actes));
    }

    private static void MakeCamera()
    {
        Make("main_camera", 0f, 0f, -10f).AddComponent<Camera>().orthographicSize = 3f;
    }

    private static GameObject Make(string name, float x = 0f, float y = 0f, float z = 0f, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        go.transform.parent = parent ? parent.transform : null;
        return go;
    }

    private static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        foreach ((string field, object value) in fields)
        {
            Engine.Set(component, field, value);
        }
        return component;
    }

    /// <summary>
    /// An object of a room with a one-unit collider, and a sprite unless sprite is null.
    /// </summary>
    private static GameObject Interactable(string name, float x, float y, GameObject room, string sprite)
    {
        GameObject go = Make(name, x, y, 0f, room);
        go.AddComponent<BoxCollider2D>();
        if (sprite != null)
        {
            go.AddComponent<SpriteRenderer>().sprite = MakeSprite(sprite);
        }
        return go;
    }

    /// <summary>
    /// A door has no sprite renderer, so its hover highlight is a scale.
    /// </summary>
    private static InteractableDoor Door(string name, float x, GameObject room, string target)
    {
        GameObject go = Interactable(name, x, 0f, room, null);
        go.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        return Add<InteractableDoor>(go, ("sName", name), ("sTargetRoomName", target));
    }

    /// <summary>
    /// A house object named kind_room shows kind_normal or kind_altered, with its text kind over it.
    /// </summary>
    private static InteractableHouseObject HouseObject(string name, float x, float y, GameObject room, AudioClip alteredAudio)
    {
        string kind = name.Split('_')[0];
        GameObject go = Interactable(name, x, y, room, kind + "_normal");
        return Add<InteractableHouseObject>(go, ("sName", name), ("normalSprite", MakeSprite(kind + "_normal")), ("alteredSprite", MakeSprite(kind + "_altered")),
            ("alteredAudio", alteredAudio), ("textController", Text("text_" + kind, go)));
    }

    /// <summary>
    /// Floating text one unit over its object, a child of it.
    /// </summary>
    private static DiegeticTextController Text(string name, GameObject over)
    {
        GameObject go = Make(name, over.transform.position.x, over.transform.position.y + 1f, -0.1f, over);
        go.AddComponent<TextMeshProUGUI>();
        texts.Add(Add<DiegeticTextController>(go, ("sName", name)));
        return texts[texts.Count - 1];
    }

    private static Sprite MakeSprite(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// A silent clip of three seconds.
    /// </summary>
    private static AudioClip MakeClip(string name)
    {
        return new AudioClip { name = name, length = 3f };
    }
}
