/*
 * Makes a tk2dSprite act as a colour swatch: clicking its child Button stores the sprite's colour
 * in root.color_sel, moves gb_over onto this swatch and calls root.Play_xuan_yan_se.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorBtn : MonoBehaviour {
    private tk2dSprite tksp;
    public GameObject gb_over;
    private Button btn;
    [SerializeField]
    private Color color_select;
	// Use this for initialization
	void Awake () {
        btn = GetComponentInChildren<Button>();

    }

    void Start () {
        // This runs before color_select is replaced by the sprite colour, so the inspector value
        // is what gets stored here.
        root.color_sel = color_select;

        tksp = GetComponent<tk2dSprite>();
        color_select = tksp.color;

        btn.onClick.AddListener(() =>
        {
            root.color_sel = color_select;
            gb_over.transform.parent = transform;
            gb_over.transform.localPosition = Vector3.zero;
            root.Play_xuan_yan_se();
        });


    }
	
	// Update is called once per frame
	void Update () {

    }
}
