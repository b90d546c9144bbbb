using UnityEngine;


public class ChangJingCanvas : MonoBehaviour {

    public GameObject[] list_lock_icon;
    public GameObject[] list_btn;
	// Use this for initialization
	void Awake () {
        // Scenes up to and including index_chang_jing_complete are unlocked. With 2, scenes 0 to 2
        // lose their lock icons and buttons from 3 onward are hidden. list_btn must be at least as
        // long as list_lock_icon.
        for (int i = 0; i < list_lock_icon.Length; i++) {
            if (i <= root.index_chang_jing_complete) {
                list_lock_icon[i].SetActive(false);
            }
            if (i > root.index_chang_jing_complete) {
                list_btn[i].SetActive(false);
            }
        }
        root.tf_select.parent = transform;
        root.tf_select.localScale = Vector3.one;
        // Parks the shared marker 1000 local units up, away from every button.
        root.tf_select.localPosition = Vector3.up * 1000;
    }
	
    void Start () {
     


    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UnityControl.SendShowTableScreen(root.level_paint);
            UnityEngine.SceneManagement.SceneManager.LoadScene(root.level_paint);

        }
	}
}
