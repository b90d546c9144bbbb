/*
 * Runs the rounds of one scene: Awake pools 70 inactive copies of the role prefab chosen by
 * root.index_scene, and each round SetRoundState activates a share of that pool through SetRole,
 * placing roles just off the left and right edges with targets at distinct anchors. Update waits
 * for com_jin_du_tiao.is_begin, then each time list_cur_role is empty starts the next round, or at
 * round root.all_scene_count shows the game-over object and plays its sound once. is_setted blocks
 * a second transition until SetRoundState has refilled the list and cleared it. Rounds 2, 3 and 5
 * also place one prop each, and LateUpdate raises the wave while is_hai_lang is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Scene : MonoBehaviour
{
    public Color color_hu_shui;
    public Image img_hu_shui;
    public List<Transform> list_pos_left;
    public List<Transform> list_pos_right;
    public List<GameObject> list_role;
    /// <summary>
    /// Anchor indices taken by the current SetRole call, so no two roles on one side share an
    /// anchor.
    /// </summary>
    List<int> list_index_left_random;
    List<int> list_index_right_random;
    /// <summary>
    /// Roles sent in by SetRole; Update moves on once this list is empty.
    /// </summary>
    public List<GameObject> list_cur_role;
    public int round;
    public JinDuTiao com_jin_du_tiao;
    public Animator anime_letgo;

    /// <summary>
    /// True from the moment a transition starts until SetRoundState finishes it, and for good after
    /// game over.
    /// </summary>
    public bool is_setted;
    public GameObject gb_game_over;
    public Animator anim_shui_qiang;
    public bool is_count_time;
    public GameObject gb_jiang_li;
    public GameObject P1;
    public GameObject P2;
    public GameObject P3;
    public GameObject prop_more;
    public GameObject prop_force;
    public GameObject prop_hai;
    public bool is_big;

    AudioSource auds;
    /// <summary>
    /// The role pool, handed out in order by SetRole.
    /// </summary>
    List<GameObject> list_animal;

    /// <summary>
    /// Next unused pool entry, never reset: rounds 1 to 5 take 42 entries and each FuncMore 10
    /// more, and a call past 70 runs off the pool.
    /// </summary>
    int index_animal = 0;
    public bool is_prop_force;
    public bool is_hai_lang;
    public GameObject gb_hai_lang;
    public GameObject gb_hai_lang_pos;
    void Awake()
    {
        img_hu_shui.color = color_hu_shui;
        round = 1;
        // The coroutine stops at its first yield, so list_cur_role below exists before SetRole
        // adds to it.
        StartCoroutine(SetRoundState(round, 0));
        list_cur_role = new List<GameObject>();
        // Hides every reward child except the last.
        for (int i = 0; i < gb_jiang_li.transform.childCount - 1; i++)
        {
            gb_jiang_li.transform.GetChild(i).gameObject.SetActive(false);
        }

        gameObject.AddComponent<AudioSource>();
        auds = GetComponent<AudioSource>();
        // Not looped; played once through PlayOneShot at game over.
        auds.clip = root.list_audio_clip[19];
        auds.loop = false;

        list_animal = new List<GameObject>();
        // Seventy inactive copies of one prefab.
        for (int i = 0; i < 70; i++)
        {
            var gb_animal = Instantiate(list_role[root.index_scene]);
            gb_animal.SetActive(false);
            list_animal.Add(gb_animal);

        }
        // The wave starts at its anchor.
        gb_hai_lang.transform.position = gb_hai_lang_pos.transform.position;
    }
    void Start()
    {
        // One second in, LetGo plays the countdown; is_count_time turns false three seconds after
        // that.
        StartCoroutine(LetGo(1f));

    }

    IEnumerator LetGo(float time)
    {
        yield return new WaitForSeconds(time);
        root.Play_321();
        anime_letgo.Play("letsgo");
        // is_count_time, set true by Update when a later round starts, stays true through these
        // three seconds.
        yield return new WaitForSeconds(3f);
        is_count_time = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (com_jin_du_tiao != null)
        {
            if (com_jin_du_tiao.is_begin)
            {
                // Before the last round an empty list starts the next one; at the last round it
                // ends the game.
                if (round < root.all_scene_count)
                {
                    if (list_cur_role.Count == 0 && !is_setted)
                    {
                        // Set before the coroutine, so the frames it waits, while the list is
                        // still empty, start nothing more.
                        is_setted = true;
                        // round += 1 raises round first and passes the new value, so from round 1
                        // this sets up round 2, and SetRole already reads the new number.
                        StartCoroutine(SetRoundState(round += 1, 0));
                        is_count_time = true;
                        StartCoroutine(LetGo(0f));
                    }
                }
                else
                {
                    if (list_cur_role.Count == 0 && !is_setted)
                    {
                        anime_letgo.gameObject.SetActive(false);
                        anim_shui_qiang.Play("shui_qiang");
                        gb_game_over.SetActive(true);
                        auds.PlayOneShot(root.list_audio_clip[19]);
                        // is_setted stays true from here, so game over runs once.
                        is_setted = true;
                    }
                }
               
            }
        }
    }
    void LateUpdate()
    {
        if (is_hai_lang)
        {
            // One ten-second reset a wave: it starts on the frame the wave comes up and turns it off.
            if (!gb_hai_lang.activeSelf)
            {
                StartCoroutine(SetHaiLang());
            }
            gb_hai_lang.SetActive(true);
            // The wave rises 1.25 units a second.
            gb_hai_lang.transform.position += Vector3.up * Time.deltaTime * 1.25f;
        }
        else
        {
            // While off, the wave waits at its anchor so the next rise starts there.
            gb_hai_lang.SetActive(false);
            gb_hai_lang.transform.position = gb_hai_lang_pos.transform.position;
        }
    }
    IEnumerator SetRoundState(int index, int time_yield)
    {
        // Every caller passes 0, which still defers the setup to a later frame.
        yield return new WaitForSeconds(time_yield);

        // Role counts per round are 4, 6, 8, 10, then 14; P1 to P3 are shown one at a time in
        // rounds 2 to 4, and round 5 sets is_big before SetRole, so its first eight roles are
        // larger. Any other round number only clears is_setted.
        switch (index)
        {
            case 1:
                SetRole(4);
                break;
            case 2:
                SetRole(6);
                GenerateMore();
                P1.SetActive(true);
                P2.SetActive(false);
                P3.SetActive(false);
                break;
            case 3:
                SetRole(8);
                GenerateForce();
                P1.SetActive(false);
                P2.SetActive(true);
                P3.SetActive(false);
                break;
            case 4:
                SetRole(10);
                P1.SetActive(false);
                P2.SetActive(false);
                P3.SetActive(true);
                break;
            case 5:
                is_big = true;
                SetRole(14);
                GenerateHaiLang();
                break;
            default:
                break;
        }
        // Cleared last, after the new roles are in list_cur_role.
        is_setted = false;
    }
    void SetRole(int count)
    {
        // New lists each call, so anchors are only kept distinct within one call.
        list_index_left_random = new List<int>();
        list_index_right_random = new List<int>();
        GameObject gb_role;
        for (int i = 0; i < count; i++)
        {
            // Even i goes left and odd i right: count 4 sends two to each side, count 14 seven.
            if (i % 2 == 0)
            {
                gb_role = list_animal[index_animal++];
                gb_role.transform.parent = transform;
                // 0.2, or 0.25 for the first eight roles once is_big is set.
                gb_role.transform.localScale = Vector3.one * 0.2f * (is_big && i < 8 ? 1.25f : 1f);
                gb_role.GetComponent<PolygonCollider2D>().enabled = false;
                gb_role.SetActive(true);
                gb_role.GetComponent<qi_che>().SetPaintScriptEnable(false);
                int index_random = Random.Range(0, list_pos_left.Count);
                // Rerolls until an unused anchor turns up; a side needs at least as many anchors
                // as roles sent to it, or this never ends.
                while (list_index_left_random.Contains(index_random))
                {
                    index_random = Random.Range(0, list_pos_left.Count);
                }
                list_index_left_random.Add(index_random);

                // Starts 100 units past the left edge of the canvas, with the anchor's world y
                // used as a local y; vec_inter holds the anchor's world position as the target.
                gb_role.transform.localPosition = new Vector3(-(root.canvas_width * 0.5f + 100f),
                    list_pos_left[index_random].transform.position.y, 0f);
                gb_role.GetComponent<qi_che>().vec_inter = list_pos_left[index_random].transform.position;
                gb_role.GetComponent<qi_che>().com_scene = this;
                list_cur_role.Add(gb_role);
            
            }
            else
            {
                gb_role = list_animal[index_animal++];
                gb_role.transform.parent = transform;
                gb_role.transform.localScale = Vector3.one * 0.2f * (is_big && i < 8 ? 1.25f : 1f);
                gb_role.GetComponent<PolygonCollider2D>().enabled = false;
                gb_role.SetActive(true);
                gb_role.GetComponent<qi_che>().SetPaintScriptEnable(false);
                int index_random = Random.Range(0, list_pos_right.Count);
                while (list_index_right_random.Contains(index_random))
                {
                    index_random = Random.Range(0, list_pos_right.Count);
                }
                list_index_right_random.Add(index_random);

                gb_role.transform.localPosition = new Vector3(root.canvas_width * 0.5f + 100f,
                    list_pos_right[index_random].transform.position.y, 0f);
                gb_role.GetComponent<qi_che>().vec_inter = list_pos_right[index_random].transform.position;
                gb_role.GetComponent<qi_che>().com_scene = this;
                list_cur_role.Add(gb_role);
              
            }
            gb_role.name = root.tag_role;
        
        }
        // On the last round, with root.index_scene below root.all_scene_count, one extra role from
        // the next prefab in list_role is instantiated rather than taken from the pool, scaled 0.3
        // and flagged is_new_role. It draws from the same right anchor list, so the right side
        // then needs one more anchor.
        if (round == root.all_scene_count&& root.index_scene< root.all_scene_count)
        {
            gb_role = Instantiate(list_role[root.index_scene+1]);
            gb_role.transform.parent = transform;
            gb_role.transform.localPosition = new Vector3(root.canvas_width * 0.5f + 100f,0f,
                0f);
            gb_role.transform.localScale = Vector3.one*0.3f;
            gb_role.GetComponent<PolygonCollider2D>().enabled = false;
            gb_role.SetActive(true);
            gb_role.GetComponent<qi_che>().SetPaintScriptEnable(false);
            int index_random = Random.Range(0, list_pos_right.Count);
            while (list_index_right_random.Contains(index_random))
            {
                index_random = Random.Range(0, list_pos_right.Count);
            }
            list_index_right_random.Add(index_random);

            gb_role.transform.localPosition = new Vector3(root.canvas_width * 0.5f + 100f,
                list_pos_right[index_random].transform.position.y, 0f);
            gb_role.GetComponent<qi_che>().vec_inter = list_pos_right[index_random].transform.position;
            gb_role.GetComponent<qi_che>().com_scene = this;
            gb_role.GetComponent<qi_che>().is_new_role = true;

            list_cur_role.Add(gb_role);
            gb_role.name = root.tag_role;
        }
    }
    public void FuncMore()
    {
        // Sends ten more pooled roles, five a side, without waiting for the list to empty.
        SetRole(10);
    }
    IEnumerator SetHaiLang()
    {

        // Clears the flag after ten seconds; LateUpdate then hides the wave and puts it back.
        yield return new WaitForSeconds(10f);
        is_hai_lang = false;
    }

    /// <summary>
    /// 美人鱼的道具
    /// </summary>
    void GenerateMore()
    {
        // Random.Range(0, 10) > 4 holds for 5 of the 10 values, so each branch runs half the time.
        // The first takes one of the last three right anchors: with eight anchors, index 5, 6 or
        // 7.
        if (Random.Range(0, 10) >4)
        {
            int index_limit = Random.Range(list_pos_right.Count - 3, list_pos_right.Count);
            prop_more.transform.SetParent(transform);
            prop_more.transform.position= list_pos_right[index_limit].transform.position;
            // vec_inter is read before localPosition moves the prop off the right edge, so it
            // keeps the anchor's world position as the target.
            prop_more.GetComponent<qi_che>().vec_inter = prop_more.transform.position;
            prop_more.transform.localPosition = new Vector3(root.canvas_width * 0.5f + 100f, list_pos_right[index_limit].transform.position.y, 0f);
            prop_more.SetActive(true);
        }
        else
        {
            // This branch takes the target from a left anchor but still starts the prop off the
            // right edge at a right anchor's height.
            int index_limit = Random.Range(list_pos_right.Count - 3, list_pos_left.Count);
            prop_more.transform.SetParent(transform);
            prop_more.transform.position = list_pos_left[index_limit].transform.position;
            prop_more.GetComponent<qi_che>().vec_inter = prop_more.transform.position;
            prop_more.transform.localPosition = new Vector3(root.canvas_width * 0.5f + 100f,list_pos_right[index_limit].transform.position.y, 0f);
            prop_more.SetActive(true);
        }
        // The collider starts off, as for roles.
        prop_more.GetComponent<PolygonCollider2D>().enabled = false;
    }
    /// <summary>
    /// 大力士的道具
    /// </summary>
    void GenerateForce()
    {
        // Same placement as GenerateMore, for prop_force.
        if (Random.Range(0,10)>4)
        {
            int index_limit = Random.Range(list_pos_right.Count-3, list_pos_right.Count);
            prop_force.transform.SetParent(transform);
            prop_force.transform.position = list_pos_right[index_limit].transform.position;
            prop_force.GetComponent<qi_che>().vec_inter = prop_force.transform.position;
            prop_force.transform.localPosition = new Vector3(root.canvas_width * 0.5f + 100f, list_pos_right[index_limit].transform.position.y, 0f);
            prop_force.SetActive(true);
        }
        else
        {
            int index_limit = Random.Range(list_pos_right.Count - 3, list_pos_left.Count);
            prop_force.transform.SetParent(transform);
            prop_force.transform.position = list_pos_left[index_limit].transform.position;
            prop_force.GetComponent<qi_che>().vec_inter = prop_force.transform.position;
            prop_force.transform.localPosition = new Vector3(root.canvas_width * 0.5f + 100f, list_pos_right[index_limit].transform.position.y, 0f);
            prop_force.SetActive(true);
        }
        prop_force.GetComponent<PolygonCollider2D>().enabled = false;
    }
    /// <summary>
    /// 海浪的道具
    /// </summary>
    void GenerateHaiLang()
    {
        // Same placement as GenerateMore, for prop_hai.
        if (Random.Range(0, 10) >4)
        {
            int index_limit = Random.Range(list_pos_right.Count - 3, list_pos_right.Count);
            prop_hai.transform.SetParent(transform);
            prop_hai.transform.position = list_pos_right[index_limit].transform.position;
            prop_hai.GetComponent<qi_che>().vec_inter = prop_hai.transform.position;
            prop_hai.transform.localPosition = new Vector3(root.canvas_width * 0.5f + 100f, list_pos_right[index_limit].transform.position.y, 0f);
            prop_hai.SetActive(true);
        }
        else
        {
            int index_limit = Random.Range(list_pos_right.Count - 3, list_pos_left.Count);
            prop_hai.transform.SetParent(transform);
            prop_hai.transform.position = list_pos_left[index_limit].transform.position;
            prop_hai.GetComponent<qi_che>().vec_inter = prop_hai.transform.position;
            prop_hai.transform.localPosition = new Vector3(root.canvas_width * 0.5f + 100f, list_pos_right[index_limit].transform.position.y, 0f);
            prop_hai.SetActive(true);
        }
        prop_hai.GetComponent<PolygonCollider2D>().enabled = false;
    }
}
