/*
 * On Awake, stores every Canvas on this object and its children in a static array, adds a
 * non-looping full-volume AudioSource and clears tf_cur_role; on Start, calls the root music
 * method that matches root.index_scene.
 */
using UnityEngine;


public class GameCanvas : MonoBehaviour {

    /// <summary>
    /// Static, so the latest GameCanvas to wake overwrites it.
    /// </summary>
    public static Component[] com_canvas;
  
    public AudioSource audSource;
    //当前台子上角色身上的新功能道具所挂载的tr
    public Transform tf_cur_role;
    // Use this for initialization
    void Awake() {
        com_canvas = GetComponentsInChildren<Canvas>();
        audSource = gameObject.AddComponent<AudioSource>();
        audSource.volume = 1;
        audSource.loop = false;

        tf_cur_role = null;
        
    }

	void Start () {
       // Values outside 0 to 5 match no branch, so no method is called.
       if (root.index_scene == 0)
            root.PlayBmghaiyang();
        if(root.index_scene == 1)
            root.PlayBmgsenlin();
        if (root.index_scene == 2)
            root.PlayBmgshengdan();
        if (root.index_scene == 3)
            root.PlayBmgsenlin2();
        if (root.index_scene == 4)
          root.PlayBmgshamo();
        if(root.index_scene == 5)
            root.PlayBmghaiyang2();
    }

    // Update is called once per frame
    void Update () {
   

    }
}
