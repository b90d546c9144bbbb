/*
 * Only holds inspector-set references to AI positions, AI cars and a JinDuTiao.
 */
using UnityEngine;

public class AIManager : MonoBehaviour {
	public JinDuTiao com_jin_du_tiao;

	[SerializeField]
	public GameObject[] list_ai_pos;
	[SerializeField]
	public GameObject[] list_ai_car;

	void Start () {
		
    }

	void Update () {

	}
}
