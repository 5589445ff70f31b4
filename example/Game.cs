// The host's part, which Unity plays in the real game: it builds each scene's objects in code when
// the scene loads (blank sprites and clips stand in for art and sound), runs the frames, feeds the
// keys read from standard input and delivers the trigger contacts of overlapping boxes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Each input line runs its frames at this length, so a line "10 D" holds D for ten frames, one
    /// second of game time in Time.deltaTime.
    /// </summary>
    public const float FrameLength = 0.1f;
    /// <summary>
    /// Indexed by story.ThisTime: index 0 gives an empty word, and 1 to 3 give morning, day and
    /// night.
    /// </summary>
    static readonly string[] Times = { "", "morning", "day", "night" };
    /// <summary>
    /// Ordered collider pairs that overlapped at the last Contacts call; the next call compares
    /// against them to pick Enter or Exit.
    /// </summary>
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    /// <summary>Sets the build's scenes and builds each scene as it loads.</summary>
    public static void Install()
    {
        // Guard so a second call neither adds the scene names again nor subscribes the handler
        // twice.
        if (SceneManager.buildScenes.Count > 0) return;
        // The order sets the build indices: Splash 0, Enter 1, Loading 2, _1 3, so LoadScene(0) in
        // Main opens Splash.
        SceneManager.buildScenes.AddRange(new[] { "Splash", "Enter", "Loading", "_1" });
        SceneManager.sceneLoaded += scene =>
        {
            // Builds objects by scene name; a scene with any other name loads empty.
            if (scene.name == "Splash") Splash();
            else if (scene.name == "Enter") Enter();
            else if (scene.name == "Loading") Make("Loading", 0, 0).AddComponent<publicScence>();
            else if (scene.name == "_1") Level();
        };
    }

    /// <summary>
    /// Reads lines until input ends; each line is an optional frame count followed by key names, as
    /// "3 D Space", and prints one status line after its frames.
    /// </summary>
    static void Main()
    {
        Install();
        SceneManager.LoadScene(0);
        string line, news = "";
        while ((line = System.Console.ReadLine()) != null)
        {
            // Splitting on spaces with empty entries removed lets repeated spaces pass, and a
            // blank line gives no words: one frame with every key released.
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            int count = 1;
            bool counted = words.Length > 0 && int.TryParse(words[0], out count);
            // TryParse leaves count at 0 when the first word is not a number, so it is set back to
            // 1 and every word counts as a key; an explicit 0 or a negative count runs no frame
            // but still prints the status.
            if (!counted) count = 1;
            string[] keys = words.Skip(counted ? 1 : 0).ToArray();
            // Every KeyCode is set on every line: names must match the enum exactly, and any key
            // not named is released, so holding a key means naming it on each line. Press marks a
            // key as newly down only if it was not already held, so GetKeyDown fires once, in the
            // line's first frame.
            foreach (KeyCode key in System.Enum.GetValues<KeyCode>())
                if (keys.Contains(key.ToString())) Input.Press(key); else Input.Release(key);
            for (int i = 0; i < count; i++)
            {
                // The click is given only before the first frame, because Input.EndFrame clears it
                // after each frame.
                if (i == 0 && keys.Contains("click")) Input.Click();
                Engine.Frame(FrameLength);
                // Contacts runs after each frame, so trigger messages reach scripts between
                // frames, and objects made during the frame already take part.
                Contacts();
            }
            System.Console.WriteLine(Status(ref news));
        }
    }

    /// <summary>
    /// Gives only the scene name while no active Story_0 exists; with one, it adds the player's
    /// position, held item, outfit number (PlayerPrefs gives 0 for an unset key), sleep flag, day
    /// and time of day.
    /// </summary>
    static string Status(ref string news)
    {
        string scene = SceneManager.GetActiveScene().name;
        Story_0 story = Object.FindObjectsOfType<Story_0>().FirstOrDefault();
        if (story == null) return scene;
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();
        string status = $"{scene}: player at {player.transform.position}, holds {(player._Item ? player._Item.name : "nothing")}, "
            + $"outfit {PlayerPrefs.GetInt("Clothes")}{(player.sleep ? ", asleep" : "")}, day {story.Day} {Times[story.ThisTime]}";
        // The assignment inside the expression stores the new text, so the news shows only on the
        // line where it changes; newlines are flattened to keep the status on one output line.
        if (story.tex.text != news) status += "; news: " + (news = story.tex.text).Replace("\n", " ");
        return status;
    }

    /// <summary>The physics engine's trigger contacts: each pair of enabled colliders, one of them a
    /// trigger, whose boxes overlap gets Enter once, Stay every frame and Exit when they part.</summary>
    public static void Contacts()
    {
        // Disabled colliders and those on inactive objects are left out, so a pair whose collider
        // is deactivated gets Exit on the next call.
        Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
        var now = new HashSet<(Collider2D, Collider2D)>();
        // Both orders of each pair are tried, so an overlapping pair is stored twice and each
        // side's scripts get the message with the other collider as argument, whether or not that
        // side is the trigger itself. The cost grows with the square of the collider count.
        foreach (Collider2D a in colliders)
            foreach (Collider2D b in colliders)
                if (a != b && (a.isTrigger || b.isTrigger) && Overlap(a, b)) now.Add((a, b));
        foreach (var (a, b) in now)
        {
            // A new pair gets Enter and then Stay in the same call.
            if (!touching.Contains((a, b))) a.gameObject.SendMessage("OnTriggerEnter2D", b);
            a.gameObject.SendMessage("OnTriggerStay2D", b);
        }
        foreach (var (a, b) in touching)
            if (!now.Contains((a, b)) && a && b) a.gameObject.SendMessage("OnTriggerExit2D", b);
        touching = now;
    }

    /// <summary>
    /// Axis-aligned boxes centred on the world positions, with sizes neither scaled nor rotated and
    /// z ignored. The test is strict: at x 0 and 1 with widths 1 and 1, the gap 1 is not below (1 +
    /// 1) / 2 = 1, so boxes that only touch do not overlap.
    /// </summary>
    static bool Overlap(Collider2D a, Collider2D b) =>
        Mathf.Abs(a.transform.position.x - b.transform.position.x) < (a.size.x + b.size.x) / 2
        && Mathf.Abs(a.transform.position.y - b.transform.position.y) < (a.size.y + b.size.y) / 2;

    public static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var o = new GameObject(name);
        o.transform.parent = parent;
        // The parent is set first and the world position after it, so x and y are world
        // coordinates and the object takes its parent's depth, or 0 with no parent.
        o.transform.position = new Vector3(x, y, parent ? parent.position.z : 0);
        return o;
    }

    /// <summary>An object showing a blank sprite.</summary>
    public static GameObject Sprite(string name, float x, float y, Transform parent = null)
    {
        GameObject o = Make(name, x, y, parent);
        // The blank sprite takes the object's name.
        o.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return o;
    }

    /// <summary>An object with a sound that plays at once, as a voice prefab does.</summary>
    public static GameObject Voice(string name)
    {
        // Placed at y -100, away from the level; the clip plays as soon as the object is made.
        GameObject o = Make(name, 0, -100);
        AudioSource sound = o.AddComponent<AudioSource>();
        sound.clip = new AudioClip { name = name };
        sound.Play();
        return o;
    }

    /// <summary>A tagged sprite with a trigger box.</summary>
    static GameObject TriggerBox(string name, float x, float y, string tag)
    {
        GameObject o = Sprite(name, x, y);
        o.tag = tag;
        o.AddComponent<Collider2D>().isTrigger = true;
        return o;
    }

    /// <summary>An item: a body with a pick-up trigger, and a solid child collider.</summary>
    public static Item Item(string name, float x, float y, params string[] buffs)
    {
        // The outer object holds the Item tag, trigger and body; the solid collider sits on a
        // child named name_body at the same place.
        GameObject o = TriggerBox(name, x, y, "Item");
        o.AddComponent<Rigidbody2D>();
        Make(name + "_body", x, y, o.transform).AddComponent<Collider2D>();
        Item item = o.AddComponent<Item>();
        item._Buff.AddRange(buffs);
        return item;
    }

    public static Trigger Trigger(string name, float x, float y, params string[] buffs)
    {
        Trigger trigger = TriggerBox(name, x, y, "Trigger").AddComponent<Trigger>();
        trigger._Buff.AddRange(buffs);
        return trigger;
    }

    public static Unit Unit(string name, float x, float y, params string[] buffs)
    {
        GameObject o = Sprite(name, x, y);
        o.tag = "Unit";
        o.AddComponent<Animator>();
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<Collider2D>();
        Unit unit = o.AddComponent<Unit>();
        unit._Buff.AddRange(buffs);
        unit.Active = true;
        // Default unit stats: active, 1 hp, speed 1 and four CDTime entries of 1, with the hand
        // point 0.4 to the right of the unit.
        unit._Hp = 1;
        unit.speed = 1;
        unit.CDTime.AddRange(new[] { 1f, 1f, 1f, 1f });
        unit.handpoint = Make(name + "_hand", x + 0.4f, y, o.transform);
        return unit;
    }

    static void Splash()
    {
        GameObject logo = Sprite("logo", 0, 0);
        Sprite("logo_part", 0, 1, logo.transform);
        // The prompt is a child 2 below the logo, so it moves with the logo.
        logo.AddComponent<danrudanchu>().Prompt = Sprite("prompt", 0, -2, logo.transform);
    }

    static void Enter()
    {
        Public state = Make("Public", 0, 0).AddComponent<Public>();
        state.LevelName.AddRange(new[] { "Enter", "_1" });
        // Twelve blank outfit sprites named cloth_0 to cloth_11.
        state.Clothse = Enumerable.Range(0, 12).Select(i => new Sprite { name = "cloth_" + i }).ToArray();
    }

    static void Level()
    {
        PlayerObject();
        CameraObject();
        Make("BoxPoint", 0, -20);
        Make("EnemyPoint", -60, -2);
        Sprite("moon", 0, -15);

        Unit goblin = Unit("goblin", -50, -2, "SendItem");
        goblin.Condition = "Food";
        // The goblin's item is made at (0, -20), the same spot as BoxPoint.
        goblin._Items.Add(Item("goblin_snack", 0, -20).gameObject);
        Unit joker = Unit("Joker", -60, -1, "Enemy", "Joker");
        joker.speed = 2;

        Item candle = Item("candle", -82, -2, "HoldItem");
        candle.Condition = "Fire";
        candle._Item.Add(Sprite("flame", -82, -1.5f, candle.transform));
        Item spare = Item("candle_spare", -66, -2, "HoldItem");
        // An inactive object is skipped by Find, FindObjectsOfType and Contacts until something
        // activates it.
        spare.gameObject.SetActive(false);
        Item bag = Item("bag", -64, -2);

        Scene room = Sprite("room", -78, -1).AddComponent<Scene>();
        room.gameObject.AddComponent<Collider2D>().isTrigger = true;
        // The room's box is 16 by 6 around (-78, -1), spanning x -86 to -70 and y -4 to 2, so the
        // player, made at (-84, -2), overlaps it from the first Contacts call: the x gap 6 is
        // below half of 16 plus anything.
        room.GetComponent<Collider2D>().size = new Vector2(16, 6);
        room.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "room_music" };
        Sprite("room_wall", -78, 1, room.transform);
        // The black cover is made without a parent, so it does not move with the room.
        room.Black = Sprite("room_black", -78, -1);

        Trigger("wardrobe", -79, -2, "ChangeClothes").ClothNumb = 1;
        Trigger("bed", -76, -2, "Sleep");
        Trigger lamp = Trigger("switch", -73, -2, "OnOff");
        lamp._Item.Add(Sprite("lamp", -73, 0));
        // One _Active entry for the one lamp in _Item.
        lamp._Active.Add(true);
        Trigger disks = Trigger("recordplayer", -70, -2, "DiskBox");
        disks.Condition = "Disk";
        disks.LeftF = disks.RightF = 5;

        Story_0 story = Make("Story", 0, 0).AddComponent<Story_0>();
        story.gameObject.AddComponent<AudioSource>();
        story.SkyPic.Add(Sprite("sky", 0, 10).GetComponent<SpriteRenderer>());
        story.HouseLight = Make("HouseLight", 0, 0).AddComponent<Light>();
        story.DayLight = Make("DayLight", 0, 0).AddComponent<Light>();
        story._Story.AddRange(new[] { 1, 1, 2 });
        // _Story and _StoryTime are built as parallel lists of three entries each.
        story._StoryTime.AddRange(new[] { 0f, 0f, 5f });
        story._StoryObject.Add(Make("story_anime", -90, -2));
        story._StoryObject[0].AddComponent<Animator>();
        // These voices start playing while the level is built, since Voice plays its clip at once.
        story._Voise.AddRange(new[] { Voice("night_voice"), Voice("joker_voice") });
        story._Music.Add(new AudioClip { name = "chase" });
        story._Item.AddRange(new[] { bag.gameObject, spare.gameObject });
        story._Unit.AddRange(new[] { goblin, joker });
        story._Trigger.Add(lamp);
        story._UnitPos.Add(Vector3.zero);
        story.Time_1_Active.Add(Sprite("morning_stall", -68, -2));
        story.Time_2_Active.Add(Sprite("day_stall", -67, -2));
        story.Time_3_Active.Add(Sprite("night_stall", -69, -2));
        story.point = Make("point", 0, -50);
        story.point2 = Make("point2", 0, -60);
        story.SleepPoint = Make("SleepPoint", -76, -2);
        story.DiskBox = disks;
        story.tex = Make("news", 0, 0).AddComponent<Text>();
        story.teachtext.Add(Make("hint_0", 0, 0).AddComponent<Text>());
        story.teachtext.Add(Make("hint_1", 0, 0).AddComponent<Text>());
    }

    static Player PlayerObject()
    {
        // The player starts at (-84, -2), inside the room, with gravity scale 2, 3 hp, speed 5 and
        // five cooldowns, of which only the third is nonzero.
        GameObject o = Sprite("Player", -84, -2);
        o.tag = "Player";
        o.AddComponent<Animator>();
        o.AddComponent<Rigidbody2D>().gravityScale = 2;
        o.AddComponent<Collider2D>();
        Player player = o.AddComponent<Player>();
        player._Hp = 3;
        player._Speed = 5;
        player._CD.AddRange(new[] { 0f, 0f, 3f, 0f, 0f });
        // Hand, waist and left points are children offset from the player's start, so they follow
        // the player.
        player._HandKeepWay = Make("hand", -83.6f, -2, o.transform);
        player._WaistKeepWay = Make("waist", -83.8f, -2.3f, o.transform);
        player._LeftkeepWay = Make("left", -84.3f, -2, o.transform);
        player.EmojiPoint = Make("emoji", -84, -0.8f, o.transform);
        player.Eyesan = Make("eyes", -84, -1.6f, o.transform).AddComponent<Animator>();
        foreach (string part in new[] { "bodyC", "righthandC", "lefthandC", "rightlegC", "leftlegC", "hat" })
            Sprite(part, -84, -2, o.transform);
        // The emoji sprites are made at y -100 with no parent.
        player.Emojis.AddRange(new[] { Sprite("happy", 0, -100), Sprite("sad", 0, -100) });
        player.UIPic.AddRange(new[] { Sprite("hint_take", 0, 0), Sprite("hint_use", 0, 0), Sprite("hint_door", 0, 0) });
        return player;
    }

    static void CameraObject()
    {
        GameObject o = Make("Main Camera", -84, 1.1f);
        // Make gives z 0 to an object without a parent, so the position is set again to put the
        // camera at z -10.
        o.transform.position = new Vector3(-84, 1.1f, -10);
        o.tag = "MainCamera";
        o.AddComponent<Camera>();
        CameraScr view = o.AddComponent<CameraScr>();
        view.UI = Make("UI", -84, 1.1f, o.transform);
        string[] buttons = { "B_Left", "B_Right", "B_X", "B_Y", "B_Up", "B_Search" };
        // Six buttons at x -90, -88 and so on to -80, y -3, under UI, so at the camera's z of -10;
        // the Raycast ray starts at that z and takes colliders at or beyond it. Screen point (x,
        // y) maps to world (camera x + x, camera y + y), so with the camera at (-84, 1.1) the
        // screen point (-6, -4.1) hits B_Left.
        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = Sprite(buttons[i], -90 + 2 * i, -3, view.UI.transform);
            button.tag = "UI";
            // A 3D Collider of the default 1 by 1 size, which Physics.Raycast searches, unlike the
            // Collider2D boxes that Contacts uses.
            button.AddComponent<Collider>();
        }
        view._Item = Sprite("item_view", -84, 1.1f, o.transform);
        view.Black_0 = Sprite("Black_0", -84, 1.1f, o.transform);
        view.Black_1 = Sprite("Black_1", -84, 1.1f, o.transform);
        view._ItemExplain = Make("explain", -84, 1.1f, o.transform).AddComponent<Text>();
    }
}
