// The start: does the engine's part for the game's scripts on the engine stand-in (stubs/). It builds
// each screen's objects as the scene would hold them, when the game's own code loads that scene, and
// plays the user's part with input: paint a role, choose a scene, spray the roles into the goal until
// the game is over. The builders are public so that the tests build the same screens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    public const float dt = 0.02f;
    // The painted role's sprite: its texture is painted in place and the game's roles wear it.
    static Sprite sprite_role;
    public static readonly List<string> log = new List<string>();

    public static int Main()
    {
        Start();
        Paint();
        ChooseScene(-1);
        bool is_over = PlayGame(600);
        Say("saved progress: CompletedScene " + PlayerPrefs.GetInt("CompletedScene") + ", index_chang_jing_complete " + PlayerPrefs.GetInt("index_chang_jing_complete"));
        return is_over ? 0 : 1;
    }

    /// <summary>A launch on a 1280x720 screen: the first scene, the paint screen, loads in frame one.</summary>
    public static void Start()
    {
        Engine.Reset();
        log.Clear();
        Screen.width = 1280;
        Screen.height = 720;
        UnityEngine.Random.InitState(7);
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene(root.level_paint);
        Engine.Step(dt);
    }

    public static void Say(string line)
    {
        log.Add(line);
        Console.WriteLine(line);
    }

    public static void Frames(float seconds)
    {
        for (int i = 0; i < Mathf.FloorToInt(seconds / dt + 0.5f); i++)
        {
            Engine.Step(dt);
        }
    }

    static void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        Say("scene loaded: " + scene.name);
        if (scene.name == root.level_paint)
        {
            BuildPaintScene();
        }
        else if (scene.name == root.level_scene)
        {
            BuildSceneChoice();
        }
        else if (scene.name.StartsWith(root.level_game + "_"))
        {
            BuildGameScene(int.Parse(scene.name.Substring(root.level_game.Length + 1)));
        }
    }

    /// <summary>
    /// An object as a scene holds it before it loads: a child wakes with its parent; a root object
    /// stays inactive until its fields are filled and it is turned on.
    /// </summary>
    public static GameObject Make(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent == null)
        {
            go.SetActive(false);
        }
        else
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type type in types)
        {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>Puts go at (x, y) in its parent, width x height, its box collider too if it has one.</summary>
    static GameObject Place(GameObject go, float x, float y, float width, float height)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        if (box != null)
        {
            box.size = new Vector2(width, height);
        }
        return go;
    }

    /// <summary>A root canvas the size of the screen with a 1280 x 720 CanvasScaler.</summary>
    static GameObject MakeCanvas(string name, params Type[] types)
    {
        GameObject go = Place(Make(name, null, types), 0, 0, 1280, 720);
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
        return go;
    }

    /// <summary>The lasting root: its AudioSource and 25 blank clips.</summary>
    public static GameObject BuildRoot()
    {
        GameObject go = Make("root", null, typeof(AudioSource), typeof(root));
        AudioClip[] clips = new AudioClip[25];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = AudioClip.Create("clip_" + i, 1, 1, 44100, false);
        }
        go.GetComponent<root>()._list_audio_clip = clips;
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// A role to paint, a root object with its own canvas: a painter child at each position, each
    /// on a blank white texture the size of its rect (200 x 200).
    /// </summary>
    public static qi_che BuildRole(string name, params Vector3[] painter_positions)
    {
        GameObject role = MakeCanvas(name, typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(qi_che));
        foreach (Vector3 p in painter_positions)
        {
            GameObject painter = Place(Make("painter", role.transform, typeof(Image), typeof(PainterImageSprite)), p.x, p.y, 200, 200);
            Texture2D tex = new Texture2D(200, 200);
            Color[] white = new Color[200 * 200];
            for (int i = 0; i < white.Length; i++)
            {
                white[i] = Color.white;
            }
            tex.SetPixels(white);
            sprite_role = Sprite.Create(tex, new Rect(0, 0, 200, 200), new Vector2(0.5f, 0.5f));
            painter.GetComponent<Image>().sprite = sprite_role;
        }
        role.SetActive(true);
        return role.GetComponent<qi_che>();
    }

    /// <summary>The paint screen: canvas, root, one role, UIEvent with its two panels and a colour button.</summary>
    public static void BuildPaintScene()
    {
        MakeCanvas("Canvas").SetActive(true);
        BuildRoot();
        BuildRole("role_0", Vector3.zero);
        GameObject go = Make("UIEvent", null, typeof(UIEvent));
        UIEvent ui = go.GetComponent<UIEvent>();
        ui.gb_level = Make("level", go.transform);
        ui.gb_painter = Make("painter", go.transform);
        ui.gb_painter.SetActive(false);
        GameObject color = Make("color_btn", ui.gb_painter.transform, typeof(tk2dSprite), typeof(ColorBtn));
        color.GetComponent<tk2dSprite>().color = new Color(1, 0.5f, 0);
        Make("btn", color.transform, typeof(Button));
        color.GetComponent<ColorBtn>().gb_over = Make("over", ui.gb_painter.transform);
        go.SetActive(true);
    }

    /// <summary>The scene choice: six scene buttons, each under its own parent beside its lock icon.</summary>
    public static void BuildSceneChoice()
    {
        GameObject go = MakeCanvas("ChangJingCanvas", typeof(UIEvent), typeof(ChangJingCanvas));
        UIEvent ui = go.GetComponent<UIEvent>();
        ChangJingCanvas choice = go.GetComponent<ChangJingCanvas>();
        choice.list_btn = new GameObject[6];
        choice.list_lock_icon = new GameObject[6];
        GameObject list = Make("list_chang_jing", go.transform);
        for (int i = 0; i < 6; i++)
        {
            GameObject parent = Place(Make("chang_jing_" + i, list.transform), -500 + 200 * i, 0, 180, 180);
            Button btn = Make("btn", parent.transform, typeof(Button)).GetComponent<Button>();
            btn.onClick.AddListener(() => ui.ChangJingBtn(btn.transform));
            choice.list_btn[i] = btn.gameObject;
            choice.list_lock_icon[i] = Make("lock", parent.transform, typeof(Image));
        }
        go.SetActive(true);
    }

    /// <summary>
    /// A game scene, in canvas units, 100 to a world unit: the cannon at the bottom with its push box
    /// along the barrel, the goal "IN" across the top, walls, 8 slots a side in two columns, six role
    /// templates wearing the painted sprite, the three props, the wave and the panels.
    /// </summary>
    public static void BuildGameScene(int index)
    {
        GameObject go = MakeCanvas("GameCanvas", typeof(UIEvent), typeof(GameCanvas));
        go.transform.localScale = Vector3.one * 0.01f;
        Transform tf = go.transform;
        GameCanvas game_canvas = go.GetComponent<GameCanvas>();
        JinDuTiao jin_du_tiao = Make("jin_du_tiao", tf, typeof(JinDuTiao)).GetComponent<JinDuTiao>();

        Scene scene = Make("Scene", tf, typeof(Scene)).GetComponent<Scene>();
        scene.com_jin_du_tiao = jin_du_tiao;
        scene.is_count_time = true;
        scene.color_hu_shui = new Color(0.2f, 0.5f, 1f - index * 0.1f);
        scene.img_hu_shui = Make("hu_shui", tf, typeof(Image)).GetComponent<Image>();
        scene.anime_letgo = Make("letgo", tf, typeof(Animator)).GetComponent<Animator>();
        scene.gb_game_over = Hidden(Make("game_over", tf));
        scene.gb_jiang_li = Hidden(Make("jiang_li", tf));
        for (int i = 0; i <= 6; i++)
        {
            Make("jiang_li_" + i, scene.gb_jiang_li.transform);
        }
        scene.P1 = Hidden(Make("P1", tf));
        scene.P2 = Hidden(Make("P2", tf));
        scene.P3 = Hidden(Make("P3", tf));
        scene.list_pos_left = new List<Transform>();
        scene.list_pos_right = new List<Transform>();
        for (int i = 0; i < 8; i++)
        {
            scene.list_pos_left.Add(Place(Make("left_" + i, tf), -250 - 200 * (i % 2), -180 + 120 * (i / 2), 10, 10).transform);
            scene.list_pos_right.Add(Place(Make("right_" + i, tf), 250 + 200 * (i % 2), -180 + 120 * (i / 2), 10, 10).transform);
        }

        GameObject gun = Place(Make("shui_qiang", tf, typeof(Animator), typeof(BoxCollider2D), typeof(ShuiQiang)), 0, -320, 150, 900);
        gun.GetComponent<BoxCollider2D>().offset = new Vector2(0, 550);
        gun.GetComponent<BoxCollider2D>().isTrigger = true;
        scene.anim_shui_qiang = gun.GetComponent<Animator>();
        ShuiQiang shui_qiang = gun.GetComponent<ShuiQiang>();
        shui_qiang.game_canvas = game_canvas;
        shui_qiang.com_jin_du_tiao = jin_du_tiao;
        shui_qiang.gb_shui = Hidden(Place(Make("shui", gun.transform, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ShuiElement)), 0, 100, 20, 20));
        shui_qiang.gb_shui.GetComponent<BoxCollider2D>().isTrigger = true;

        GameObject goal = Place(Make(root.tag_IN, tf, typeof(BoxCollider2D)), 0, 420, 3000, 100);
        Place(Make("point", goal.transform), 0, -60, 10, 10);
        Place(Make(root.tag_bian_jie, tf, typeof(BoxCollider2D)), -690, 0, 100, 1000);
        Place(Make(root.tag_bian_jie, tf, typeof(BoxCollider2D)), 690, 0, 100, 1000);
        Place(Make(root.tag_bian_jie, tf, typeof(BoxCollider2D)), 0, -420, 1500, 100);

        scene.list_role = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            scene.list_role.Add(Role("role_" + i, tf, jin_du_tiao, game_canvas));
        }
        scene.prop_more = Role("prop_more", tf, jin_du_tiao, game_canvas);
        scene.prop_more.GetComponent<qi_che>().is_more = true;
        scene.prop_force = Role("prop_force", tf, jin_du_tiao, game_canvas);
        scene.prop_force.GetComponent<qi_che>().is_force = true;
        scene.prop_hai = Role("prop_hai", tf, jin_du_tiao, game_canvas);
        scene.prop_hai.GetComponent<qi_che>().is_hai = true;
        foreach (GameObject prop in new[] { scene.prop_more, scene.prop_force, scene.prop_hai })
        {
            prop.GetComponent<qi_che>().com_scene = scene;
            prop.transform.localScale = Vector3.one * 0.2f;
        }
        scene.gb_hai_lang_pos = Place(Make("hai_lang_pos", tf), 0, -700, 10, 10);
        scene.gb_hai_lang = Place(Make("hai_lang", tf, typeof(BoxCollider2D)), 0, -700, 1400, 600);
        scene.gb_hai_lang.GetComponent<BoxCollider2D>().isTrigger = true;
        go.SetActive(true);
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>An inactive role template: the painted sprite, a sound, a body and a 500-unit square collider.</summary>
    static GameObject Role(string name, Transform parent, JinDuTiao jin_du_tiao, GameCanvas game_canvas)
    {
        GameObject role = Make(name, parent, typeof(Image), typeof(AudioSource), typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(qi_che));
        role.GetComponent<Image>().sprite = sprite_role;
        role.GetComponent<AudioSource>().clip = AudioClip.Create(name, 1, 1, 44100, false);
        role.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-250, -250), new Vector2(250, -250), new Vector2(250, 250), new Vector2(-250, 250) };
        role.GetComponent<qi_che>().com_jin_du_tiao = jin_du_tiao;
        role.GetComponent<qi_che>().com_game_canvas = game_canvas;
        return Hidden(role);
    }

    /// <summary>Selects the role, clicks the colour and drags a finger across the role.</summary>
    public static void Paint()
    {
        UIEvent ui = UnityEngine.Object.FindObjectOfType<UIEvent>();
        ui.SelectRole(UnityEngine.Object.FindObjectOfType<qi_che>().transform);
        Frames(0.1f);
        UnityEngine.Object.FindObjectOfType<ColorBtn>().GetComponentInChildren<Button>().onClick.Invoke();
        Drag(new Vector2(560, 360), new Vector2(720, 380), 8);
        int count = 0;
        foreach (Color c in sprite_role.texture.GetPixels())
        {
            count += c.Equals(root.color_sel) ? 1 : 0;
        }
        Say("painted " + count + " pixels");
    }

    /// <summary>A finger down at from, moved to to in steps, one a frame, then lifted.</summary>
    public static void Drag(Vector2 from, Vector2 to, int steps)
    {
        for (int i = 0; i <= steps; i++)
        {
            Input.SetTouches(new Touch { position = from + (to - from) * ((float)i / steps), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
            Engine.Step(dt);
        }
        Input.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
        Engine.Step(dt);
        Input.SetTouches();
        Engine.Step(dt);
    }

    /// <summary>Goes on from painting to the scene choice.</summary>
    public static ChangJingCanvas ToSceneChoice()
    {
        UnityEngine.Object.FindObjectOfType<UIEvent>().SelectSomeCar();
        Frames(0.4f);
        return UnityEngine.Object.FindObjectOfType<ChangJingCanvas>();
    }

    /// <summary>From painting, chooses scene index, or the first open one for -1, and lets the game scene load.</summary>
    public static void ChooseScene(int index)
    {
        ChangJingCanvas choice = ToSceneChoice();
        List<int> open = new List<int>();
        for (int i = 0; i < choice.list_btn.Length; i++)
        {
            if (choice.list_btn[i].activeSelf)
            {
                open.Add(i);
            }
        }
        Say("open scenes: " + string.Join(", ", open));
        choice.list_btn[index < 0 ? open[0] : index].GetComponent<Button>().onClick.Invoke();
        Frames(0.5f);
    }

    /// <summary>
    /// Plays a game scene: a finger aims at a role or prop that can be pushed, props first, swaying
    /// from side to side, until the game-over panel shows or seconds have passed. True when it shows.
    /// </summary>
    public static bool PlayGame(float seconds)
    {
        Scene scene = UnityEngine.Object.FindObjectOfType<Scene>();
        float time_end = Time.time + seconds;
        int round_said = 0;
        List<GameObject> props = new List<GameObject> { scene.prop_more, scene.prop_force, scene.prop_hai };
        bool is_touching = false;
        while (!scene.gb_game_over.activeSelf && Time.time < time_end)
        {
            Transform target = null;
            foreach (GameObject gb in props.FindAll(p => p.activeInHierarchy).Concat(scene.list_cur_role))
            {
                PolygonCollider2D poly = gb.GetComponent<PolygonCollider2D>();
                if (poly.enabled && !poly.isTrigger)
                {
                    target = gb.transform;
                    break;
                }
            }
            if (target != null)
            {
                Vector3 aim = target.position * 100 + new Vector3(640 + Mathf.Sin(Time.time * 5) * 60, 360, 0);
                Input.SetTouches(new Touch { position = aim, phase = is_touching ? TouchPhase.Moved : TouchPhase.Began });
            }
            else
            {
                Input.SetTouches();
            }
            is_touching = target != null;
            Engine.Step(dt);
            if (scene.round != round_said && !scene.is_setted)
            {
                round_said = scene.round;
                Say("round " + scene.round + ": " + scene.list_cur_role.Count + " roles");
            }
            foreach (GameObject prop in props.ToArray())
            {
                if (prop.GetComponent<PolygonCollider2D>().isTrigger)
                {
                    Say("round " + scene.round + ": " + prop.name + " taken");
                    props.Remove(prop);
                }
            }
        }
        Say(scene.gb_game_over.activeSelf ? "game over" : "the game did not end in " + seconds + " s");
        return scene.gb_game_over.activeSelf;
    }
}
