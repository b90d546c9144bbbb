/*
 * A water gun and its droplets. ShuiQiang pools 200 ShuiElement droplets as its own children and
 * turns toward the touch or mouse point. While the screen is pressed and the scene is not counting
 * time, it fires one droplet per frame, cycling through the pool; each droplet flies until it
 * touches the boundary, the goal or a role, then returns hidden to the gun. The gun's trigger
 * pushes any qi_che inside by writing vec_rig and refilling speed, scaled by prop_force; a force
 * pickup holds prop_force at 5 for 10 s, then it decays back to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class ShuiElement : MonoBehaviour {

    private Vector3 vel;
    public Vector3 vec_direction;
    public float speed;
    private Vector3 vel2;
    private Vector3 vel3;
    public Vector3 vec_default;
    private Rigidbody2D my_rig;
    public Transform tf_parent;
    public Scene com_scene;
    public bool is_in;
    public Vector3 vec_scale_default;
    // Use this for initialization
    void Start()
    {
        // A speed of 0 from the inspector means the default of 10.
        if (this.speed == 0)
        {
            this.speed = 10;
        }
        this.my_rig = this.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {

        // Eases size toward 2× while the force pickup is active, otherwise 1×, so the 0.5 pool
        // scale grows once a droplet is shown. ShuiQiang sets com_scene when it fires the droplet.
        this.transform.localScale = Vector3.SmoothDamp(this.transform.localScale, Vector3.one * ((this.com_scene.is_prop_force == true) ? (2) : (1)), ref this.vel3, 0.5f);
    }
    void FixedUpdate()
    {
        if (root.is_pause)
        {
            this.my_rig.Sleep();
            return;
        }
        if (!this.is_in)
        {
            // Velocity eases over 0.25 s toward direction × speed, for example (0,10) straight up
            // at speed 10. The droplet also spins 2° each physics step. A pooled droplet (is_in)
            // is not steered.
            this.my_rig.velocity = Vector3.SmoothDamp(this.my_rig.velocity, this.vec_direction * speed, ref vel2, 0.25f);
            this.transform.Rotate(0, 0, 2, Space.Self);
        }
        
    }
    void OnTriggerEnter2D(Collider2D other)
    {

        // Hitting the boundary, the goal or a role, matched by object name, returns the droplet to
        // the pool: it goes back under the gun at its rest position and scale, and is made
        // inactive.
        if (other.transform.name.Equals(root.tag_bian_jie)||other.transform.name.Equals(root.tag_IN)|| other.transform.name.Equals(root.tag_role))
        {
            this.is_in = true;
            this.transform.parent = tf_parent;
            this.transform.localPosition = this.vec_default;
            this.transform.localScale = this.vec_scale_default;
            this.gameObject.SetActive(false);
        }

        if (other.transform.name.Equals("feng_shan"))
        {
            other.GetComponent<Animator>().Play("feng_shan");
        }

        if (other.GetComponent<qi_che>() != null)
        {
            // Opens a 0.5 s window in which that vehicle's Update plays its sound through the
            // shared canvas source.
            other.GetComponent<qi_che>().time_next_audio_play = Time.time + 0.5f;
        }
    }
}
public class ShuiQiang : MonoBehaviour {
    public GameObject gb_shui;
    private List<GameObject> list_shui_element;
    public GameCanvas game_canvas;
    private Vector2 vec_pos_drag;
    private Vector3 vel;
    private float time_next;
    private float time_space;
    public JinDuTiao com_jin_du_tiao;
    private int index_shui_element;
    public Scene com_scene;
    public BoxCollider2D my_collider_box2d;
    private Vector3 pos_collider;
    private float prop_force;
    // Use this for initialization
    void Start()
    {
        this.my_collider_box2d = this.GetComponent<BoxCollider2D>();
        this.list_shui_element = new List<GameObject>();
        this.com_scene = this.transform.parent.GetComponentInChildren<Scene>();
        GameObject gb_temp;
        // Each pooled droplet rests under the gun at x = 0 and the prefab's local y, at half size,
        // and is marked as in the pool.
        for (int i = 0; i < 200; i++)
        {
            gb_temp = GameObject.Instantiate(this.gb_shui);
            gb_temp.transform.SetParent(this.transform);
            gb_temp.transform.localPosition = new Vector3(0, this.gb_shui.transform.localPosition.y, 0);
            gb_temp.transform.localScale = Vector3.one * 0.5f;
            gb_temp.GetComponent<ShuiElement>().is_in = true;
            gb_temp.GetComponent<ShuiElement>().vec_scale_default = gb_temp.transform.localScale;
            gb_temp.GetComponent<ShuiElement>().vec_default = gb_temp.transform.localPosition;
            this.list_shui_element.Add(gb_temp);
        }
        this.pos_collider = Vector3.one * 10000;
        this.time_space = 0.02f;
        this.time_next = Time.time;
        // Starting at 2, the force falls to 1 in about 1 s unless a pickup is active.
        this.prop_force = 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (root.is_pause)
        {
            return;
        }
        if (this.com_scene.is_prop_force)
        {
            // One 10 s timer a pickup: it starts on the frame the force rises to 5, and clears the
            // flag when it ends.
            if (this.prop_force < 5)
            {
                StartCoroutine(SetForce());
            }
            this.prop_force = 5;
        }
        else
        {
            // Without the pickup, the force falls by 1 per second and stops at 1, so from 5 it
            // takes about 4 s.
            if (this.prop_force > 1)
            {
                this.prop_force -= Time.deltaTime;
            }
            if (this.prop_force < 1)
            {
                this.prop_force = 1;
            }
        }
        if (this.com_scene.is_count_time)
        {
            this.my_collider_box2d.enabled = false;
        }
        else
        {
            this.my_collider_box2d.enabled = true;
        }
        if (this.com_jin_du_tiao != null && this.com_jin_du_tiao.is_begin)
        {
            if (Input.touchCount > 0)
            {
                // Touch wins over mouse. The aim is the point in the canvas's local space minus
                // the gun's localPosition, and transform.up eases toward it over 0.5 s.
                RectTransform rect = this.game_canvas.GetComponent<RectTransform>();
                var myTouch = Input.GetTouch(0);
                if (
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, myTouch.position, Camera.main, out vec_pos_drag)
                    )
                {
                    this.transform.up = Vector3.SmoothDamp(this.transform.up, (Vector3)vec_pos_drag - this.transform.localPosition, ref this.vel, 0.5f);

                }
            }
            else if (Input.GetMouseButton(0))
            {
                if (
                     RectTransformUtility.ScreenPointToLocalPointInRectangle(this.game_canvas.GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out vec_pos_drag)
                )
                {
                    this.transform.up = Vector3.SmoothDamp(this.transform.up, (Vector3)vec_pos_drag - this.transform.localPosition, ref this.vel, 0.5f);

                }
            }
            else
            {
                this.transform.up = Vector3.SmoothDamp(this.transform.up, Vector3.up, ref this.vel, 0.5f);
            }
            if (!this.com_scene.is_count_time)
            {
                if (Input.touchCount > 0)
                {
                    // One droplet leaves per frame, so 60 fps gives 60 droplets a second. The
                    // index wraps with modulo, so after 200 shots slot 0 is reused whether or not
                    // it has returned.
                    this.list_shui_element[this.index_shui_element].GetComponent<ShuiElement>().vec_direction = this.transform.up;
                    this.list_shui_element[this.index_shui_element].GetComponent<ShuiElement>().is_in = false;
                    this.list_shui_element[this.index_shui_element].SetActive(true);
                    // Putting the droplet under the gun's parent stops it from turning with the
                    // gun, and tf_parent tells it where to return.
                    this.list_shui_element[this.index_shui_element].transform.parent = this.transform.parent;
                    this.list_shui_element[this.index_shui_element].GetComponent<ShuiElement>().tf_parent = this.transform;
                    this.list_shui_element[this.index_shui_element].GetComponent<ShuiElement>().com_scene = this.com_scene;
                    this.index_shui_element = (this.index_shui_element + 1) % this.list_shui_element.Count;

                }
                else if (Input.GetMouseButton(0))
                {
                    this.list_shui_element[this.index_shui_element].GetComponent<ShuiElement>().vec_direction = this.transform.up;
                    this.list_shui_element[this.index_shui_element].GetComponent<ShuiElement>().is_in = false;
                    this.list_shui_element[this.index_shui_element].SetActive(true);
                    this.list_shui_element[this.index_shui_element].transform.parent = this.transform.parent;
                    this.list_shui_element[this.index_shui_element].GetComponent<ShuiElement>().tf_parent = this.transform;
                    this.list_shui_element[this.index_shui_element].GetComponent<ShuiElement>().com_scene = this.com_scene;
                    this.index_shui_element = (this.index_shui_element + 1) % this.list_shui_element.Count;

                }
            }
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.GetComponent<qi_che>() != null)
        {
            qi_che temp = other.GetComponent<qi_che>();
            // Side is judged in the gun's local space. Right of its axis pushes along (1,1), left
            // along (-1,1), and exactly on the axis along the gun's up × 1.414, so the length
            // matches the diagonals. Normal size at force 1 gives (1.5,1.5); a big scene
            // multiplies by 0.75, and force 5 gives (7.5,7.5).
            Vector3 vec3 = this.transform.InverseTransformPoint(other.transform.position);
            if (vec3.x > 0)
            {
                temp.vec_rig = new Vector3(1, 1, 0) * 1.5f * ((this.com_scene.is_big==false)?(1):(0.75f))*this.prop_force;
            }
            else if (vec3.x < 0)
            {
                temp.vec_rig = new Vector3(-1, 1, 0) * 1.5f * ((this.com_scene.is_big == false) ? (1) : (0.75f)) * this.prop_force;
            }
            else
            {
                temp.vec_rig = this.transform.up.normalized* 1.414f * 1.5f * ((this.com_scene.is_big == false) ? (1) : (0.75f)) * this.prop_force;
            }
            // Refills speed to speed_max, and qi_che runs it down again in FixedUpdate.
            temp.speed = temp.speed_max;
            this.pos_collider = other.transform.position;
        }

    }
    void OnTriggerExit2D(Collider2D other)
    {
        this.pos_collider = Vector3.one * 10000;
    }
    IEnumerator SetForce()
    {
        // Ends the pickup after 10 s, after which Update starts the decay.
        yield return new WaitForSeconds(10);
        if (this.com_scene != null)
        {
            this.com_scene.is_prop_force = false;
        }
        
    }
}
