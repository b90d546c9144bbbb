/*
 * Lets a finger paint onto the pixels of a UI Image, with several such images under one
 * CanvasScaler competing for the touch. Start runs awake, which sizes the brush and builds lookup
 * tables, then copies the pixels into myColors and records which ones are mostly transparent. Each
 * frame Update calls CalcWhoIam, which hit-tests every painter in list_com from the top down, and
 * each painter sets is_paiting only for itself. The owner's TouchPaint maps the touch into rect
 * space, stamps circles through Calculate, Draw and DrawCircle along a path from the last point,
 * then restores the recorded alpha values and uploads myColors. CalcPowerRadius and CalcAngleValue
 * must run after radius is final and before any stamp, since DrawCircle indexes both tables by
 * radius.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Colours the sprite texture in place, or a copy of it with is_back_up, with a round brush under a
/// single touch; pixels that started with alpha below 0.5 keep their original alpha after every
/// stroke.
/// </summary>
[RequireComponent(typeof(Image))]
public class PainterImageSprite : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler
{
    private enum draw_type
    {
        /// <summary>
        /// The only shape; Draw does nothing for any other value.
        /// </summary>
        circle,
    }
    public bool is_back_up;
    public Transform my_tf;//自身的transformation组件数据，记录位置与大小
    private RectTransform rect;
    public int width;
    public int height;
    public int width_half;
    public int height_half;
    private Texture2D tex2d;//用于接受回馈的透明图片
    public Color color_show;//显示颜色
    [SerializeField]
    draw_type myDrawType;
    public float spce;//平滑相对间隔
	public float spce_vec;//平滑用的采样间距
    /// <summary>
    /// Indices into myColors of pixels whose alpha was below 0.5 when Start read the texture;
    /// list_a_transport holds their alpha at the same positions.
    /// </summary>
    List<int> list_index_tp;
    List<float> list_a_transport;
    Vector3 pos_local,pos_local_tmp;
    /// <summary>
    /// Pixel column and row of the brush centre, written by Calculate and read by DrawCircle and by
    /// FindRightMe's transparency check.
    /// </summary>
    public int center_x,center_x_last, center_y, center_y_last;
    /// <summary>
    /// Brush radius in texture pixels, set in awake from the scale.
    /// </summary>
    public int radius;
    /// <summary>
    /// Working pixels in row-major order from the bottom row, so pixel (x, y) sits at x + y *
    /// width.
    /// </summary>
    Color[] myColors;
    /// <summary>
    /// Local position of the touch at the end of the previous painting frame; the fill in
    /// TouchPaint walks back toward it.
    /// </summary>
    Vector3 pos_last;
    public bool is_draw;
    Vector3 vec_dir,vec_dir_last;
    Color color_tp;
    public Transform hua_bi;
    CanvasScaler canvas_scale;
    float screen_ratio;
    [SerializeField]
    private float canvas_width;
    [SerializeField]
    private float canvas_height;
    Vector3 vec_half_canvas;
    Texture2D painting_tex2d;
    float ratio;
    GameObject gb_forward;
    Vector3 center;
    Vector3 vec_rise,vec_set;
    Dictionary<int,float> dic_angle_value;
    /// <summary>
    /// array_sin[i] is the disc's half-width at row offset i, as a fraction of radius.
    /// </summary>
    float[] array_sin;
    /// <summary>
    /// True while this painter owns the touch; every painter reads the others' flags through
    /// CalcAllComIsPaiting.
    /// </summary>
    public bool is_paiting;
    bool is_changed_list_com;
    [SerializeField]
    Component[] list_com;
    int x_max;
    int x_min;
    int y_max;
    int y_min;
    int index_limit;
    AudioSource audSource;
    /// <summary>
    /// Lowercase, so Unity does not call it as Awake; Start calls it before reading any pixels.
    /// </summary>
    void awake()
    {
        gameObject.AddComponent<AudioSource>();
        audSource = GetComponent<AudioSource>();
        // The clip loops silently from the start; afterwards only its volume switches between 0
        // and 1 while painting.
        audSource.clip = root.list_audio_clip[10];
        audSource.loop = true;
        audSource.volume = 0f;
        audSource.Play();
        // The nearest CanvasScaler above this object gives the reference height and is the root
        // searched for painters.
        canvas_scale = FindInParents<CanvasScaler>(this.gameObject);
        canvas_height = canvas_scale.referenceResolution.y;
        // Canvas width follows the screen aspect at the reference height: for a 720 reference
        // height on a 2340 by 1080 screen, screen_ratio is about 2.167 and canvas_width 1560.
        screen_ratio = (float)Screen.width / (float)Screen.height;
        canvas_width = screen_ratio * canvas_height;
        vec_half_canvas = new Vector3(canvas_width * 0.5f, canvas_height * 0.5f, 0f);
        rect = GetComponent<RectTransform>();
        tex2d = GetComponent<Image>().sprite.texture;
        painting_tex2d = new Texture2D(tex2d.width, tex2d.height, TextureFormat.ARGB32, false);
        if (!is_back_up)
        {
            // Without backup the new texture is dropped and strokes go straight into the sprite's
            // texture.
            painting_tex2d = tex2d;
        }
        else
        {
            // With backup the image shows the working copy and the sprite's own texture stays as it was.
            GetComponent<Image>().sprite = Sprite.Create(painting_tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
        }
        // Rect size is used as pixel size: from here on width and height count texels.
        width = (int)rect.rect.width;
        height = (int)rect.rect.height;
        // Half extents for the hit test in FindRightMe; an odd width of 201 gives 100.
        width_half = Mathf.FloorToInt(rect.rect.width * 0.5f);
        height_half = Mathf.FloorToInt(rect.rect.height * 0.5f);
        list_index_tp = new List<int>();
        list_a_transport = new List<float>();
        my_tf = GetComponent<Transform>();
        myColors=new Color[0];
        radius = 20;
        // Divides by the x scale so the brush keeps its on-screen size: at scale 0.6, 20 / 0.6 =
        // 33.3 becomes 33, and at scale 2 it becomes 10. Convert.ToInt16 rounds to nearest; a zero
        // scale gives infinity, which it cannot convert, so it throws.
        radius = System.Convert.ToInt16(radius / Mathf.Abs(my_tf.localScale.x));//缩放系数

        // Must follow the final radius, as powrs holds the squares of 0 through radius.
        CalcPowerRadius();

        // spce sets the gap that triggers filling: with 0.5 and radius 20 at scale 1, points are
        // filled in once the touch has moved more than 10 pixels.
        if (spce == 0)//防止出错
        {
            spce = 0.5f;
        }
        // A zero spce_vec would give the walk in TouchPaint no step toward pos_last.
        if(spce_vec==0)//防止出错
        {
            spce_vec =1f;
        }
        color_tp = new Color(0f, 0f, 0f, 0f);
        // Serves only as a rotation helper: TouchPaint points it along the stroke to read how the
        // previous direction turned.
        gb_forward = new GameObject();
        vec_dir_last = Vector3.zero;
        // Active painters only, as inactive ones never set up; the order found here decides which
        // painter wins a touch in CalcWhoIam.
        list_com = canvas_scale.GetComponentsInChildren(typeof(PainterImageSprite),false);
        index_limit = 20000;
        x_max = index_limit; x_min = index_limit; y_max = index_limit; y_min = index_limit;
    }
    void Start()
    {
        awake();
        // GetPixels needs a readable texture, and SetPixels below needs the array to match the
        // full texture, so the rect's size must equal the texture's pixel size.
        myColors = tex2d.GetPixels(0, 0, width, height, 0);
        painting_tex2d.SetPixels(myColors);
        painting_tex2d.Apply();

        // The set is built once here and strokes never change it; FindRightMe also treats these
        // pixels as misses.
        for (int i = 0; i < myColors.Length; i++)
        {
            if (myColors[i].a < 0.5f)
            {
                list_index_tp.Add(i);
                list_a_transport.Add(myColors[i].a);
            }
        }
        // Needs the final radius, like CalcPowerRadius.
        CalcAngleValue();
        // Reparents every painter under the first one's parent as consecutive siblings in list
        // order, so later entries draw on top, matching the reverse scan in CalcWhoIam.
        for (int i = 1; i < list_com.Length; i++)
        {
            list_com[i].transform.parent = list_com[0].transform.parent;
            list_com[i].transform.SetSiblingIndex(list_com[i - 1].transform.GetSiblingIndex() + 1);
        }
        
    }

    
    public void CalcAngleValue()
    {
        array_sin = null;
        // array_sin[i] = sqrt(1 - (i / radius)²), the disc's half-width at row i; for radius 20,
        // row 10 gives 0.866, so columns up to 17 pixels from centre pass the test in DrawCircle.
        // Row 0 uses 1 / radius, giving 0.9987, and entry radius stays 0, so the last row draws
        // nothing.
        array_sin = new float[radius + 1];
        for (int i = 0; i < radius; i++)
        {
            if (i == 0)
            {
                array_sin[i] = Mathf.Sin(Mathf.Acos(1f / radius));
            }
            else if (i == radius - 1)
            {
                array_sin[i] = Mathf.Sin(Mathf.Acos((float)(radius - 1) / (float)radius));
            }
            else
            {
                array_sin[i] = Mathf.Sin(Mathf.Acos((float)i / (float)radius));
            }
        }
    }
    public void CalcPowerRadius()
    {
        // powrs[i] = i², the squared-distance lookup for DrawCircle and SetTransportHalf.
        powrs = new float[radius + 1];
        for (int i = 0; i <= radius; i++)
        {
            powrs[i] = i * i;
        }
    }
    float[] powrs;
    void Update()
    {

        // The mouse and touch checks both call CalcWhoIam, which reads the first touch, or the mouse
        // when there is no touch.
        if (Input.GetMouseButtonDown(0))
        {
            CalcWhoIam();
        }
        
        if (Input.touchCount==1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                CalcWhoIam();
            }
        }
        if (!is_paiting)
        {
            // While not painting, a held mouse button or touch keeps re-checking ownership only
            // while no painter in list_com is painting, so a stroke that slides over another image
            // stays with its owner.
            if (Input.GetMouseButton(0)&& !CalcAllComIsPaiting())
            {
                CalcWhoIam();
            }
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase != TouchPhase.Ended && !CalcAllComIsPaiting())
                {
                    CalcWhoIam();
                }
            }
            
        }
        // Only the owner goes on; every other painter keeps its sound muted.
        if (!is_paiting)
        {
            audSource.volume = 0f;
            return;
        }
        if (hua_bi!=null)
        {

        }
        else
        {
            // While painting, the loop sound plays at full volume. A mouse click can claim
            // ownership, but TouchPaint only draws for exactly one touch.
            audSource.volume = 1f;
            TouchPaint();

        }
    }
    void CalcWhoIam()
    {
        // Scans from the last painter, the one drawn on top after Start's sibling order, and stops
        // at the first hit; if nothing is hit, is_paiting keeps its old value.
        for (int i = list_com.Length-1; i >=0; i--)
        {
            var iscom = (PainterImageSprite)list_com[i];
            // FindRightMe also runs Calculate on that painter, so its centre fields move with
            // every check.
            if (iscom.FindRightMe(Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition))
            {
                if(iscom==this)
                {
                    is_paiting = true;
                }
                else
                {
                    is_paiting = false;
                }
                break;
            }
        }
    }
    public bool FindRightMe(Vector3 mouse_pos)
    {
        // Maps a screen point into this rect's space, origin at the rect centre, in unscaled
        // pixels: scale to canvas units, shift to the canvas centre, subtract localPosition (taken
        // as measured from the canvas centre) and the pivot offset, then divide by the scale. With
        // canvas_width 1560 on a 2340-wide screen, a touch at (1170, 540) becomes (780, 360), then
        // (0, 0) before the position and pivot terms.
        var pos_local_tp = ((mouse_pos) * (canvas_width / Screen.width)  - vec_half_canvas - my_tf.localPosition
   - new Vector3((0.5f - rect.pivot.x) * width, (0.5f - rect.pivot.y) * height, 0f) * my_tf.localScale.x) / my_tf.localScale.x;
        Calculate(pos_local_tp);
        // A point over a pixel recorded as transparent counts as a miss, so the scan in CalcWhoIam
        // falls through to a painter further down; Contains searches list_index_tp linearly.
        return Mathf.Abs(pos_local_tp.x) <= width_half && Mathf.Abs(pos_local_tp.y) <= height_half&&!list_index_tp.Contains(center_x + center_y * width);
    }
    public void OnBeginDrag(PointerEventData data)
    {
        
    }


    public void OnDrag(PointerEventData data)
    {
       
    }

    public void OnEndDrag(PointerEventData data)
    {
        
    }

   

    public void OnPointerEnter(PointerEventData eventData)
    {
        
    }

    void TouchPaint()
    {
        // pos_local is only refreshed while the single touch has not ended; otherwise the last
        // value stays.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase != TouchPhase.Ended)
            {
                pos_local = (((Vector3)Input.GetTouch(0).position) * (canvas_width / Screen.width) - vec_half_canvas - my_tf.localPosition 
                  - new Vector3((0.5f - rect.pivot.x) * width, (0.5f - rect.pivot.y) * height, 0f) * my_tf.localScale.x) / my_tf.localScale.x;
            }
        }

        // A strict bound, unlike FindRightMe's. Outside the rect nothing is drawn and pos_last is
        // not updated, so re-entering fills a path from the last inside point.
        if (Mathf.Abs(pos_local.x) < width * 0.5f && Mathf.Abs(pos_local.y) < height * 0.5f && Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase != TouchPhase.Ended)
            {
                Calculate(pos_local);
                Draw();
                if (!is_draw)//初始化
                {
                    is_draw = true;
                    pos_last = pos_local;
                }
                // vec_dir points from the current point back to the previous one; the fill below
                // walks along it.
                vec_dir = pos_last - pos_local;
                pos_local_tmp = pos_local;
                var vec_value_tmp = Vector3.zero;
                // For a move longer than radius * spce, gb_forward faces the move and
                // vec_value_tmp holds the previous move in its frame; the sign of its y tells
                // which side the stroke turns to, and below 0.05 counts as straight.
                if (vec_dir.sqrMagnitude > radius * radius * spce * spce)
                {
                    //旋转操作
                    gb_forward.transform.forward = vec_dir;
                    if (vec_dir_last != Vector3.zero)
                    {
                        vec_value_tmp = gb_forward.transform.InverseTransformDirection(vec_dir_last);
                    }
                }
                float dis_aff_scale = 0f;
                int count = 0;
                // Steps spce_vec along vec_dir from the current point toward pos_last, stamping at
                // each step, until within radius * spce divided by the scale; with radius 20, spce
                // 0.5, spce_vec 1 and scale 1, a 50-pixel move stamps about 40 times.
                while (is_draw && (pos_local - pos_last).sqrMagnitude > radius * radius * spce * spce / (Mathf.Abs(base.transform.localScale.x) * Mathf.Abs(base.transform.localScale.x)))
                {
                    // dis_aff_scale is the remaining fraction of the move minus 0.5: 0.5 at the
                    // start and 0 halfway, so the sideways push along gb_forward.up changes sign
                    // midway and bends the filled path into a curve.
                    dis_aff_scale = (Mathf.Sqrt((pos_last - pos_local).sqrMagnitude / vec_dir.sqrMagnitude) - 0.5f);
                    pos_local += vec_dir.normalized * spce_vec +(-dis_aff_scale*0.5f)* gb_forward.transform.up.normalized * (Mathf.Abs(vec_value_tmp.y) < 0.05f?0f: Mathf.Sign(vec_value_tmp.y));
                   
                    Calculate(pos_local);
                    Draw();
                    count++;
                }
                // pos_last takes the real touch point, not where the walk stopped, so the next
                // frame's path starts from the finger.
                pos_last = (((Vector3)Input.GetTouch(0).position) * (canvas_width / Screen.width) - vec_half_canvas - my_tf.localPosition
                           - new Vector3((0.5f - rect.pivot.x) * width, (0.5f - rect.pivot.y) * height, 0f) * my_tf.localScale.x) / my_tf.localScale.x;
                // Recorded alpha values go back after every stamp of this frame, then the whole
                // array is uploaded with one Apply.
                for (int i = 0; i < list_index_tp.Count; i++)
                {
                    myColors[list_index_tp[i]].a = list_a_transport[i];
                }
                painting_tex2d.SetPixels(myColors);
                painting_tex2d.Apply();
                vec_dir_last = vec_dir;
                SetXYDefault();
            }
        }
        // Any touch count other than one, none included, ends the stroke and gives up ownership
        // until CalcWhoIam claims it again.
        if (Input.touchCount != 1)
        {
            is_draw = false;
            is_paiting = false;
            SetXYDefault();
            audSource.volume = 0f;
        }
    }

    public void Calculate(Vector3 pos)//通过坐标把二维数组的index索引找到
    {
        // GetXvalue shifts the centre-origin coordinate by half the width and floors it: for width
        // 200, x = -30.4 gives column 69. Both axes are clamped to the texture, so a point off the
        // rect stamps at the nearest edge pixel.
        center_x = Mathf.FloorToInt(GetXvalue(pos.x));
        if(center_x<0)
        {
            center_x = 0;
        }
        if (center_x > width-1)
        {
            center_x = width - 1;
        }
        center_y = Mathf.FloorToInt(GetYvalue(pos.y));
        if (center_y < 0)
        {
            center_y = 0;
        }
        if (center_y > height - 1)
        {
            center_y = height - 1;
        }
    }

    void Draw()
    {
        switch (myDrawType)
        {
            case draw_type.circle:
                DrawCircle();
                break;
            default:
                break;
        }
         
    }

    public int countmp;
    float r_c;
    void DrawCircle()
    {
        int index_;
        // Counts the blended ring writes of the current stamp.
        countmp = 0;
        // Walks one quadrant, row offset i from 0 to radius and column offset radius - j from
        // radius down to 0, writing each offset to four mirror pixels; offsets on an axis reach
        // the same pixel from two mirrors, so those pixels are written twice.
        for (int i = 0; i <= radius; i++)//行
        {
            for (int j = 0; j <= radius; j++)//列
            {

                // Squared distance from the centre, read from powrs.
                r_c = powrs[radius-j] + powrs[i];
                index_ = (center_x +radius-j) + ((i + center_y) * width);
                // Each mirror checks its own edges and the array bounds, and the column check
                // keeps a stamp near an edge from wrapping onto the next row; the shape test keeps
                // offsets narrower than array_sin[i] * radius.
                if ((center_x + radius - j) < width && (center_y + i) < height&&index_>=0&&index_<myColors.Length&&radius-j>= 0 && radius - j < array_sin[i] * radius)
                {
                    // Beyond 0.8 radius² the pixel blends from the paint colour toward its old
                    // value by t = (0.9 - (radius² - r_c) / radius²) * 1.1: for radius 20, r_c =
                    // 360 gives t = 0.88, so 12% paint, and r_c = 321 about 0.77. Inside that ring
                    // it takes root.color_sel outright.
                    if (r_c > radius * radius * 0.8f)
                    {
                        myColors[index_] = Color.Lerp(root.color_sel, myColors[index_], (0.9f - (radius * radius - r_c) / (radius * radius)) * 1.1f);
                        countmp++;
                    }
                    else
                    {
                        myColors[index_] =root.color_sel;
                    }
                }
                // Left-upper mirror; left-lower and right-lower follow with the same tests.
                index_ = (center_x - (radius - j)) + ((i + center_y) * width);
                if ((center_x - (radius - j))>= 0 && (center_y + i) < height&&index_>=0&&index_<myColors.Length&&radius-j>= 0 && radius - j < array_sin[i] * radius)
                {
                    if (r_c > radius * radius * 0.8f)
                    {
                        myColors[index_] = Color.Lerp(root.color_sel, myColors[index_], (0.9f - (radius * radius - r_c) / (radius * radius)) * 1.1f);
                        countmp++;

                    }
                    else
                    {
                        myColors[index_] = root.color_sel;

                    }
                }
                index_ = (center_x - (radius - j)) + (((-i) + center_y) * width);
                if ((center_x - (radius - j))>= 0 && (center_y - i) >= 0&&index_>=0&&index_<myColors.Length&&radius-j>= 0 && radius - j < array_sin[i] * radius)
                {
                    if (r_c > radius * radius * 0.8f)
                    {
                        myColors[index_] = Color.Lerp(root.color_sel, myColors[index_], (0.9f - (radius * radius - r_c) / (radius * radius)) * 1.1f);
                        countmp++;
                    }
                    else
                    {
                        myColors[index_] =root.color_sel;
                    }
                }
                index_ = (center_x + (radius - j)) + (((-i) + center_y) * width);
                if ((center_x + (radius - j)) < width && (center_y - i) >= 0&&index_>=0&&index_<myColors.Length&&radius-j>= 0 && radius - j < array_sin[i] * radius)
                {
                    if (r_c > radius * radius * 0.8f)
                    {
                        myColors[index_] = Color.Lerp(root.color_sel, myColors[index_], (0.9f - (radius * radius - r_c) / (radius * radius)) * 1.1f);
                        countmp++;
                    }
                    else
                    {
                        myColors[index_] =root.color_sel;
                    }
                }

            }
        }
    }
    float GetXvalue(float x)
    {

        // Returns a whole number as a float; Calculate's floor leaves it unchanged.
        return Mathf.FloorToInt((0.5f + x / width) * width);
    }
    float GetYvalue(float y)
    {
        return Mathf.FloorToInt((0.5f + y / height) * height);
    }



   

    public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        // Checks go itself first, then each ancestor nearest first; returns null when none has a
        // T.
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;
        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }
    bool CalcAllComIsPaiting()
    {
        // True when any painter in list_com, this one included, has is_paiting set.
        bool mb = false;
        for (int i = 0; i < list_com.Length; i++)
        {
            var iscom = (PainterImageSprite)list_com[i];

            mb |= iscom.is_paiting;
        }
        return mb;
    }
    void SetXYDefault()
    {
        x_max = index_limit; x_min = index_limit; y_max = index_limit; y_min = index_limit;
    }
    /// <summary>
    /// 0.5半边操作
    /// </summary>
    /// <param name="r">当前行数</param>
    /// <param name="c">当前列数</param>
    /// <param name="index_">当前索引</param>
    void SetTransportHalf( int r, int c,int index_)
    {
        // Same edge falloff as DrawCircle for one pixel: r² + c² beyond 0.8 radius² blends,
        // anything inside takes the paint colour.
        r_c = powrs[r] + powrs[c];
        if (r_c > radius * radius * 0.8f)
        {
            myColors[index_] = Color.Lerp(root.color_sel, myColors[index_], (0.9f - (radius * radius - r_c) / (radius * radius)) * 1.1f);
        }
        else
        {
            myColors[index_] =  root.color_sel;
        }
    }
    private float GaussFalloff(float distance, float inRadius)
    {
        // 360 raised to -((distance / inRadius)^2.5 + 0.01), clamped: about 0.943 at distance 0
        // and about 0.0026 at inRadius.
        return Mathf.Clamp01(Mathf.Pow(360.0f, -Mathf.Pow(distance / inRadius, 2.5f) - 0.01f));
    }
}
