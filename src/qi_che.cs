/*
 * A playable role that survives scene loads and can be painted. It first glides to vec_inter and
 * enables its polygon collider once there. In play, each physics step eases its velocity toward
 * vec_rig × speed, which ShuiQiang sets and refills, plus a sideways drift for auto-driven new
 * roles, while speed runs down. Touching the object named root.tag_IN ends the role: it slides to
 * that object's first child, shrinks, leaves com_scene.list_cur_role and is destroyed. Its flags
 * trigger progress saving or the scene's more, force or wave effects, each followed by a delayed
 * sound. root.is_pause freezes both update loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class qi_che : MonoBehaviour {
    private Component[] list_com;
    public Canvas game_canvas;
    private Vector2 vec_pos_drag;

    public JinDuTiao com_jin_du_tiao;
    private AudioSource audSource;

    public float speed;
    public float speed_max;
    private Rigidbody2D my_rig;

      private PolygonCollider2D my_poly;
    private Vector3 vec_up;
    private Vector3 velocity;
    private Vector3 velocity2;
    private Vector3 velocity3;
    private Vector3 velocity4;
    private Vector3 velocity5;
    private bool is_move;
    private float f_velocity;

    public GameCanvas com_game_canvas;
    private float distance;

    public Vector3 vec_trap;

    private Vector3 scale_default;
    private float value_big;
    private float value_small;
    private Vector3 rig_velocity_before_pause;
    private Vector3 dir_hai_bian;
    public Vector3 vec_inter;
    private bool is_in;
    public Vector3 vec_rig;
    private bool is_up_down;
    public Scene com_scene;
    public bool is_new_role;
    private bool is_over;
    public bool is_auto_drive;
    private float time_next_auto_change;
    private int dir_auto_sign;
    private int speed_auto;

    public float time_next_audio_play;

    public bool is_more;
    public bool is_force;
    public bool is_hai;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // Gathered in Awake so painting can be switched before Start, as UIEvent.SelectRole does.
        this.list_com = this.GetComponentsInChildren<PainterImageSprite>();
        this.SetPaintScriptEnable(false);
        this.my_rig = this.GetComponent<Rigidbody2D>();
        this.my_poly = this.GetComponent<PolygonCollider2D>();
        // speed_max is always 2 here, whatever the inspector held.
        this.speed_max = 2;
        this.distance = float.PositiveInfinity;
        this.time_next_auto_change = Time.time;
        this.time_next_audio_play = 0;
        this.audSource = this.GetComponent<AudioSource>();
        if (this.audSource != null)
        {
            // The role's own source is muted, and its clip is played through the canvas's shared
            // source instead.
            this.audSource.volume = 0;
        }
    }
    // Use this for initialization
    void Start () {

        this.scale_default = this.transform.localScale;
        value_big = 1.5f;
        value_small = 0.5f;
        this.dir_auto_sign = 1;

    }
    public void SetPaintScriptEnable(bool value)
    {
        for(int i=0;i< this.list_com.Length;i++)
        {
            PainterImageSprite com = this.list_com[i] as PainterImageSprite;
            com.enabled = value;
       }
        
    }
    // Update is called once per frame
    void Update () {
        if (root.is_pause)
        {
            return;
        }
        if (!this.is_in)
        {
            // Entry glide with 1 s smoothing. Within 1 unit of vec_inter the collider is enabled
            // and play begins.
            this.transform.position = Vector3.SmoothDamp(this.transform.position, vec_inter, ref  this.velocity, 1);
            if ((this.transform.position - vec_inter).sqrMagnitude < 1)
            {
                this.my_poly.enabled = true;
                this.is_in = true;
            }
        }
        if (!this.is_over && this.is_in)
        {
            // The role bobs only while moving slower than 1 unit per second.
            if (this.my_rig.velocity.sqrMagnitude < 1.0f)
            {
                // A near-still vehicle bobs up and down by ±0.15 over a 2 s cycle: each frame moves it
                // by the change of that offset since the last frame.
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + (Mathf.PingPong(Time.time * 2, 2) - Mathf.PingPong((Time.time - Time.deltaTime) * 2, 2))*0.15f, this.transform.localPosition.z);
            }
            
        }

        if (this.is_over)
        {
           
            // Within about 1.73 units (squared distance 3) the role starts shrinking toward almost
            // nothing. Within 1 unit it leaves the role list and is destroyed.
            this.transform.position = Vector3.SmoothDamp(this.transform.position, vec_inter, ref this.velocity, 1);
            if ((this.transform.position - vec_inter).sqrMagnitude < 3)
            {
                this.transform.localScale = Vector3.SmoothDamp(this.transform.localScale, Vector3.one * 0.0001f, ref this.velocity3, 0.75f);
            }
            if ((this.transform.position - vec_inter).sqrMagnitude < 1)
            {
                // The Contains check keeps the removal to once, since this block runs every frame
                // near the target.
                if (this.com_scene.list_cur_role.Contains(this.gameObject))
                {
                    this.com_scene.list_cur_role.Remove(this.gameObject);
                }
                if (this.is_new_role == true)
                {
                    this.com_scene.gb_jiang_li.SetActive(true);
                    this.com_scene.gb_jiang_li.transform.GetChild(root.index_chang_jing).gameObject.SetActive(true);
                    // For a new role, the reward panel for the scene played shows for 3 s; index_scene
                    // may already point at the next one.
                    this.com_scene.StartCoroutine(DestroyObj(3, this.com_scene.gb_jiang_li));
                }
                // Coroutines stop when their object is destroyed. That is why the 3 s panel timer
                // runs on com_scene and not on this vehicle, which goes after 1 s.
                StartCoroutine(DestroyObj(1.0f,this.gameObject));
            }
        }
        // Kept upright every frame, and FixedUpdate does the same.
        this.transform.up = Vector3.up;
       
        if (this.audSource != null)
        {
            if (Time.time < this.time_next_audio_play)
            {
                // While a droplet hit's window is open, a vehicle that is not the canvas's current
                // one hands its clip to the shared source. It starts the source if idle and marks
                // itself as current.
                if (this.com_game_canvas.tf_cur_role == null || this.com_game_canvas.tf_cur_role != this.transform)
                {
                    this.com_game_canvas.audSource.clip = audSource.clip;
                    if (!this.com_game_canvas.audSource.isPlaying)
                    {
                        this.com_game_canvas.audSource.Play();
                    }

                    this.com_game_canvas.tf_cur_role = this.transform;
                }
            }
        }
    }
    void FixedUpdate()
    {
        if (root.is_pause)
        {
            this.my_rig.Sleep();
            return;
        }
        if(this.is_over)
        {
            // An ending vehicle has no physics velocity; Update moves it through its transform
            // instead.
            this.my_rig.velocity =Vector3.zero;
        }
        if(this.is_new_role==true)
        {
            if(!this.is_auto_drive)
            {
                this.is_auto_drive = true;
            }
        }
        // Only new roles drift sideways. For other roles speed_auto stays 0 even when
        // is_auto_drive is set.
        if(this.is_new_role==false)
        {
            this.speed_auto = 0;
        }
        if (com_jin_du_tiao != null && com_jin_du_tiao.is_begin && is_in&&!is_over)
        {

            if (this.is_auto_drive && Time.time > this.time_next_auto_change)
            {
                // Every 2 to 4 s the drift flips side at speed 2, since the int Range excludes 5.
                this.time_next_auto_change = Time.time + Random.Range(2, 5);
                this.dir_auto_sign = -this.dir_auto_sign;
                this.speed_auto =2;
            }
            // With vec_rig (1.5,1.5), speed 2 and a leftward drift of 2, the target is (1,3),
            // reached with 0.5 s smoothing.
            my_rig.velocity = Vector3.SmoothDamp(my_rig.velocity, vec_rig* speed+Vector3.right*this.dir_auto_sign* this.speed_auto  , ref velocity2, 0.5f);

            // Speed falls by 0.6 per second, from 2 to 0 in about 3.3 s, so the push fades without
            // fresh water.
            this.speed -= Time.fixedDeltaTime * this.speed_max*0.3f;
            if(speed<0)
            {
                this.speed = 0;
            }
        }
        this.transform.up = Vector3.up;
    }
    void OnCollisionEnter2D(Collision2D coll)
    {

        if (coll.transform.name.Equals(root.tag_IN))
        {
            this.is_over = true;
            this.vec_inter = coll.transform.GetChild(0).position;
            // As a trigger, the collider lets the vehicle move through to that point without being
            // stopped.
            this.my_poly.isTrigger = true;
            if (this.is_new_role)
            {

               // Progress moves only when the furthest unlocked scene is played, and both counters
               // are saved either way.
               if(root.index_scene== root.index_scene_completed)
                {
                    root.index_scene_completed++;
                    root.index_chang_jing_complete++;
                    root.index_scene++;
                }
                PlayerPrefs.SetInt("CompletedScene", root.index_scene_completed);
                PlayerPrefs.SetInt("index_chang_jing_complete",root.index_chang_jing_complete);
                StartCoroutine(AudXinDongWu());
            }
            if(this.is_more)
            {
                this.com_scene.FuncMore();
                StartCoroutine(AudMore());
            }
            if(this.is_force)
            {
                this.com_scene.is_prop_force = true;
                StartCoroutine(AudBig());
            }
            if(this.is_hai==true)
            {
                this.com_scene.is_hai_lang = true;
                // The wave starts from its set start position.
                this.com_scene.gb_hai_lang.transform.position = this.com_scene.gb_hai_lang_pos.transform.position;
                StartCoroutine(AudHai());
            }
        }

    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if(coll.gameObject.GetComponent<qi_che>()!=null)
        {
            // Touching vehicles drift apart at 2 units per second along the line between their
            // centres, by moving the transform.
            this.my_rig.transform.position += (this.transform.position - coll.transform.position).normalized * Time.fixedDeltaTime * 2;
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if(other.name.Equals("hai_lang"))
        {
            // Inside the wave, upward velocity grows by 0.25 each physics step.
            this.my_rig.velocity += Vector2.up * 0.25f;
        }
    }
    IEnumerator RecoveryRig()
    {
        yield return new WaitForSeconds(2);
        this.my_rig.isKinematic = false;
        this.my_poly.enabled = true;
    }
    IEnumerator RecoveryScale()
    {
        yield return new WaitForSeconds(10);
    }
    IEnumerator XuanYun()
    {
        yield return  new WaitForSeconds(2);
    }
    IEnumerator DestroyObj(float value,GameObject gb)
    {
        yield return new WaitForSeconds(value);
        GameObject.Destroy(gb);
    }
    IEnumerator RecoveryRig(float value)
    {
        yield return new WaitForSeconds(value);
        this.my_rig.isKinematic = false;
        this.my_poly.enabled = true;
    }
    IEnumerator AudMore()
    {
        yield return new WaitForSeconds(0.5f);
        root.Play_jin_chang();
    }
    IEnumerator AudBig()
    {
        yield return new WaitForSeconds(1.0f);
        root.Play_big();
    }
    IEnumerator AudHai()
    {
        yield return new WaitForSeconds(1.0f);
        root.Play_hai_lang();
    }
    IEnumerator AudXinDongWu()
    {
        yield return new WaitForSeconds(1);
        root.Play_xin_dong_wu();
    }
}
