/*
 * Glides this object toward vec_target at no more than speed units per second while spinning it
 * speed_angle degrees about Z each frame, then destroys it two seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class GenerateRole : MonoBehaviour {
    public int speed_angle;
    public int speed;
    private Vector3 vel;
    public Vector3 vec_target;

	// Use this for initialization
	void Start () {
        StartCoroutine(DestroyObj());
	}
	
	// Update is called once per frame
	void Update () {
        transform.localPosition = Vector3.SmoothDamp(transform.localPosition, vec_target, ref vel, 0.01f, speed);
        transform.Rotate(0, 0, speed_angle, Space.Self);
    }

    IEnumerator DestroyObj() {
        yield return new WaitForSeconds(2f);
        GameObject.Destroy(gameObject);
    }
}
