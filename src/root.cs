/*
 * Holds global game state in static fields of one MonoBehaviour that stays alive across scene
 * loads: scene names and tags, canvas dimensions derived from the screen aspect ratio, progress
 * indices restored from PlayerPrefs, and shared audio playback. Awake fills the static audio
 * source, clip array, canvas sizes and progress values. Every static Play method depends on those,
 * so it must not be called before some root instance has run Awake. Background tracks and sound
 * effects all go through the same AudioSource, picked by fixed positions in the clip array.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections.Generic;
using System;



/// <summary>
/// The first instance keeps itself across scenes, and later copies destroy themselves in Awake.
/// </summary>
public class root : MonoBehaviour
{
    public static int[] screen_ratio_16_9 = new int[2] { 900, 900 };
    public static int[] screen_ratio_4_3 = new int[2] { 593, 445 };
    public static float scale_4_3 = 1;
    public static float scale_16_9 = 0.6f;
    public static string level_home = "home_shui_qiang";
    public static string level_game = "game_shui_qiang";
    public static string level_level = "level_shui_qiang";
    public static string level_scene = "chang_jing_shui_qiang";
    public static string level_paint = "paint_shui_qiang";
    public static string level_load = "Loading";
    public static string ad_result = "true";
    public static float scale_car = 0.4f;
    public static string tag_bian_jie = "bian_jie";
    public static string tag_IN = "IN";
    public static string tag_role = "role";



    public static int grid_num;
    public static Vector3 vec_scale_pin_tu_element;
    /// <summary>
    /// Instance copies of the static canvas size, written at the end of Awake; as public fields
    /// Unity serializes them and shows them in the inspector.
    /// </summary>
    public float _canvas_width;
    public float _canvas_height;
    public static float canvas_width;
    [SerializeField]
    public static float canvas_height;
    public static float screen_ratio;


    public static Vector3[] array_pos;
    public static Vector3 point_left_up;
    public static Vector3 vec_center;
    public static Sprite sprite_di_tu;
    public static int index_scene;
    public static int index_scene_completed;
    public static int all_scene_count;
    public static int count_self_pic;
    public static Sprite sprite_cur;
    public static int pic_custom_width;
    public static bool is_custom_camera;
    public static bool is_width;

    public static float pin_tu_width;
    /// <summary>
    /// Filled in the inspector and copied into the static list_audio_clip in Awake; the Play
    /// methods read up to index 24, so it needs at least 25 clips.
    /// </summary>
    public AudioClip[] _list_audio_clip;
    public static AudioClip[] list_audio_clip;
    public static AudioSource audSource;

    public static float ratio_4_3;


    public static int index_custom_pic;
    public static List<List<Transform>> list_list;
    public static Transform tf_select;
    public static Color color_sel;
    public static int index_chang_jing;
    public static int index_chang_jing_complete;
    public static bool is_pause;
    /// <summary>
    /// Volume applied whenever a background track is switched; Awake sets it to 0.5.
    /// </summary>
    private static float bmg_v;



    private void Awake()
    {


        // GameObject.Find returns an active object named root. If that object is not this one,
        // another instance already exists, so this copy is destroyed before it can overwrite any
        // static state.
        if (GameObject.Find("root") != null && GameObject.Find("root") != this.gameObject)
        {
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }



        // Keeps the object, and the AudioSource held in audSource, alive when scenes change.
        DontDestroyOnLoad(this.gameObject);

        audSource = GetComponent<AudioSource>();
        bmg_v = 0.5f;

        list_list = new List<List<Transform>>();

        // Needs a CanvasScaler in the loaded scene at this point; otherwise this line throws. Only
        // the height of the reference resolution is used, and the width is derived from it below.
        canvas_height = FindObjectOfType<CanvasScaler>().referenceResolution.y;


        screen_ratio = (float)Screen.width / (float)Screen.height;


        // True when the screen is wider than 4:3. The threshold is cut to 1.3333, so an exact 4:3
        // screen (1024x768 gives 1.33333…) also counts as wide.
        is_width = screen_ratio > 1.3333f;



        // Example: a 1920x1080 screen gives a ratio of 1.7778, and with a reference height of 640
        // this gives a canvas width of about 1137.8.
        canvas_width = screen_ratio * canvas_height;

        // The x offset is half of the height minus the width. With the numbers above that is about
        // -248.9, it is zero on a square screen and negative on any landscape screen.
        vec_center = new Vector3((canvas_height - canvas_width) * 0.5f, 0, 0);


        // --------数据初始化
        // --------章节数据初始化
        all_scene_count = 5;
        // Restores the saved value and limits only its upper end to all_scene_count (5), so a
        // stored 7 becomes 5. When the key is missing, 0 is used and written back so the key
        // exists on the next launch.
        if (PlayerPrefs.HasKey("IndexScene"))
        {
            index_scene = PlayerPrefs.GetInt("IndexScene");
            if (index_scene > all_scene_count)
            {
                index_scene = all_scene_count;
            }

        }
        else
        {
            index_scene = 0;
            PlayerPrefs.SetInt("IndexScene", index_scene);
        }


        // --------已完成章节数据初始化
        if (PlayerPrefs.HasKey("CompletedScene"))
        {
            index_scene_completed = PlayerPrefs.GetInt("CompletedScene");
            if (index_scene_completed > all_scene_count)
            {
                index_scene_completed = all_scene_count;
            }

        }
        else
        {
            index_scene_completed = 0;
            PlayerPrefs.SetInt("CompletedScene", index_scene_completed);
        }

        // Same load-and-clamp rule as the scene indices above, also bounded by all_scene_count.
        if (PlayerPrefs.HasKey("index_chang_jing"))
        {
            index_chang_jing = PlayerPrefs.GetInt("index_chang_jing");
            if (index_chang_jing > all_scene_count)
            {
                index_chang_jing = all_scene_count;
            }

        }
        else
        {
            index_chang_jing = 0;
            PlayerPrefs.SetInt("index_chang_jing", index_chang_jing);
        }

        if (PlayerPrefs.HasKey("index_chang_jing_complete"))
        {
            index_chang_jing_complete = PlayerPrefs.GetInt("index_chang_jing_complete");
            if (index_chang_jing_complete > all_scene_count)
            {
                index_chang_jing_complete = all_scene_count;
            }

        }
        else
        {
            index_chang_jing_complete = 0;
            PlayerPrefs.SetInt("index_chang_jing_complete", index_chang_jing_complete);
        }



        // --------获得音频资源
        list_audio_clip = _list_audio_clip;

        audSource = GetComponent<AudioSource>();

        ratio_4_3 = 4.0f / 3.0f;

        _canvas_width = canvas_width;
        _canvas_height = canvas_height;
    }

    /// <summary>
    /// Returns the first T found on go itself or on the nearest ancestor that has one, walking up
    /// the transform chain. It returns null for a null go or when no object in the chain has the
    /// component.
    /// </summary>
    public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)

        {
            return null;
        }
        var comp = go.GetComponent<T>();

        if (comp != null)

        {
            return comp;
        }

        Transform t = go.transform.parent;


        // Stops at the root of the hierarchy or as soon as a component is found.
        while (t != null && comp == null)

        {
            comp = t.gameObject.GetComponent<T>();

            t = t.parent;
        }

        return comp;
    }






    // ------------播放背景音乐

    public static void PlayBmghaiyang2()
    {
        // The clip is reassigned only if it differs from the current one. Calling this again while
        // the track is already set neither restarts it nor resets its volume.
        if (audSource.clip != list_audio_clip[3])
        {
            audSource.volume = bmg_v;
            audSource.clip = list_audio_clip[3];

            audSource.loop = true;
            audSource.Play();
        }
    }


    public static void PlayBmgshengdan()
    {
        if (audSource.clip != list_audio_clip[5])
        {
            audSource.volume = bmg_v;
            audSource.clip = list_audio_clip[5];

            audSource.loop = true;
            audSource.Play();
        }
    }

    public static void PlayBmgtuseguanqia()
    {
        if (audSource.clip != list_audio_clip[6])
        {
            audSource.volume = bmg_v;
            audSource.clip = list_audio_clip[6];

            audSource.loop = true;
            audSource.Play();
        }
    }

    public static void PlayBmgsenlin()
    {
        if (audSource.clip != list_audio_clip[9])
        {
            audSource.volume = bmg_v;
            audSource.clip = list_audio_clip[9];

            audSource.loop = true;
            audSource.Play();
        }
    }

    public static void PlayBmgshamo()
    {
        if (audSource.clip != list_audio_clip[15])
        {
            audSource.volume = bmg_v;
            audSource.clip = list_audio_clip[15];

            audSource.loop = true;
            audSource.Play();
        }
    }

    public static void PlayBmghaiyang()
    {
        if (audSource.clip != list_audio_clip[16])
        {
            audSource.volume = bmg_v;
            audSource.clip = list_audio_clip[16];

            audSource.loop = true;
            audSource.Play();
        }
    }

    public static void PlayBmgsenlin2()
    {
        if (audSource.clip != list_audio_clip[24])
        {
            audSource.volume = bmg_v;
            audSource.clip = list_audio_clip[24];

            audSource.loop = true;
            audSource.Play();
        }
    }


    // ------------播放音效

    public static void Play_xia_yi_ge_an_niu()
    {
        // PlayOneShot layers the effect over the looping background clip without replacing it. The
        // 1.0 scale is multiplied by the source's current volume.
        audSource.PlayOneShot(list_audio_clip[0], 1.0f);
    }

    public static void Play_xuan_yan_se()
    {
        audSource.PlayOneShot(list_audio_clip[1], 1.0f);
    }

    public static void Play_ya_zi()
    {
        audSource.PlayOneShot(list_audio_clip[2], 1.0f);
    }

    public static void Play_jin_chang()
    {
        audSource.PlayOneShot(list_audio_clip[4], 1.0f);
    }

    public static void Play_hai_lang()
    {
        audSource.PlayOneShot(list_audio_clip[7], 1.0f);
    }

    public static void Play_e_yu()
    {
        audSource.PlayOneShot(list_audio_clip[8], 1.0f);
    }
    public static void Play_tu_se()
    {
        audSource.PlayOneShot(list_audio_clip[10], 1.0f);
    }
    public static void Play_qi_e()
    {
        audSource.PlayOneShot(list_audio_clip[11], 1.0f);
    }

    public static void Play_peng_shui()
    {
        audSource.PlayOneShot(list_audio_clip[12], 1.0f);
    }

    public static void Play_pu_tong_an_niu()
    {
        audSource.PlayOneShot(list_audio_clip[13], 1.0f);
    }

    public static void Play_big()
    {
        audSource.PlayOneShot(list_audio_clip[14], 1.0f);
    }

    public static void Play_qing_wa()
    {
        audSource.PlayOneShot(list_audio_clip[17], 1.0f);
    }

    public static void Play_sheng_li()
    {
        audSource.PlayOneShot(list_audio_clip[19], 1.0f);
    }

    public static void Play_zhu()
    {
        audSource.PlayOneShot(list_audio_clip[20], 1.0f);
    }

    public static void Play_xin_dong_wu()
    {
        audSource.PlayOneShot(list_audio_clip[21], 1.0f);
    }

    public static void Play_jin_dong()
    {
        audSource.PlayOneShot(list_audio_clip[22], 1.0f);
    }

    public static void Play_xiao_chuan()
    {
        audSource.PlayOneShot(list_audio_clip[23], 1.0f);
    }

    /// <summary>
    /// Uses clip 18, which lies between the effect indices 17 and 19 listed above.
    /// </summary>
    public static void Play_321()
    {
        audSource.PlayOneShot(list_audio_clip[18], 1.0f);
    }
}
