/*
 * Button handlers that move between scenes and panels. Each scene change first passes the scene
 * name, built from root's static names, to UnityControl.SendShowTableScreen and then loads that
 * scene, mostly after a short coroutine delay of 0.3 to 0.5 s. State shared with the rest of the
 * game lives in root: the selected role, the chosen scene index and the pause flag. gb_level and
 * gb_painter are shown as opposites; SelectRole swaps them one way and ReturnSelectRole swaps them
 * back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class UIEvent : MonoBehaviour {
    public GameObject gb_level;
    public GameObject gb_painter;
    public void ReturnHome()
    {
        UnityControl.SendShowTableScreen(root.level_home);
        SceneManager.LoadScene(root.level_home);
    }
    /// <summary>
    /// Makes tf the selected role, shows the painting panel and lets that role be painted.
    /// </summary>
    public void SelectRole(Transform tf)
    {
        root.tf_select = tf;
        this.gb_painter.SetActive(true);
        this.gb_level.SetActive(false);
        tf.GetComponent<qi_che>().SetPaintScriptEnable(true);
    }
    public void SelectSomeCar()
    {
        // Needs root.tf_select from an earlier SelectRole, and switches painting off before the
        // scene is left.
        root.tf_select.GetComponent<qi_che>().SetPaintScriptEnable(false);
        StartCoroutine(LoadChangJing());
    }
    IEnumerator LoadChangJing()
    {
        yield return new WaitForSeconds(0.3f);
        UnityControl.SendShowTableScreen(root.level_scene);
        SceneManager.LoadScene(root.level_scene);
    }
    public void ChangJingBtn(Transform tf)
    {
       // The position of the button's parent among its siblings picks the scene: the third entry
       // gives 2, which loads root.level_game + "_2".
       int index = tf.parent.GetSiblingIndex();
        root.index_chang_jing = index;
        
        StartCoroutine(LoadGame());
    }


    IEnumerator LoadGame()
    {
        yield return new WaitForSeconds(0.45f);
        root.index_scene = root.index_chang_jing;

        UnityControl.SendShowTableScreen(root.level_game+"_"+root.index_chang_jing.ToString());
        SceneManager.LoadScene(root.level_game + "_" + root.index_chang_jing.ToString());
    }

    public void NextScene()
    {
        this.StartCoroutine(LoadSelectCar());
    }
    IEnumerator LoadSelectCar()
    {
        yield return new WaitForSeconds(0.5f);
        UnityControl.SendShowTableScreen(root.level_level);
        SceneManager.LoadScene(root.level_level);
    }
    public void ReTry()
    {
        // Reuses root.index_chang_jing, so the same game scene loads again.
        StartCoroutine(LoadGame());
        
    }
    public void PauseClick()
    {
        // ShuiElement, ShuiQiang and qi_che skip their movement while this flag is set.
        root.is_pause = true;
    }
    public void FanHuiXuanChe()
    {      
        root.Play_pu_tong_an_niu();
        StartCoroutine(LoadSelectCar());

    }
    public void JiXuClick()
    {
        root.is_pause = false;
    }
    public void ReturnPaintCar()
    {
        StartCoroutine(ReturnPaint());
    }
    IEnumerator ReturnPaint()
    {
        yield return new WaitForSeconds(0.5f);
        UnityControl.SendShowTableScreen(root.level_paint);
        SceneManager.LoadScene(root.level_paint);
    }
    public void ReturnSelectRole()
    {
        StartCoroutine(return_select_role());
    }
    IEnumerator return_select_role()
    {
        yield return new WaitForSeconds(0.5f);
        this.gb_level.SetActive(true);
        this.gb_painter.SetActive(false);
    }
}
