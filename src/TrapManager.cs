using UnityEngine;
/// <summary>
/// Holds trap spawn points and trap prefabs set in the Inspector; it has no logic of its own.
/// </summary>
public class TrapManager : MonoBehaviour {
    public JinDuTiao com_jin_du_tiao;
    [SerializeField()]
    public GameObject[] list_pos;
    [SerializeField()]
    public GameObject[] list_traps;
    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
