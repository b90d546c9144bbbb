using UnityEngine;

/// <summary>
/// Holds the positions and prop objects for a level, set in the Inspector.
/// </summary>
public class PropManager : MonoBehaviour
{
    public JinDuTiao com_jin_du_tiao;
    [SerializeField]
    public GameObject[] list_pos;
    [SerializeField]
    public GameObject[] list_props;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
