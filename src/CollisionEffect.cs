/*
 * Starts the GuoDongEffect on this same object whenever its 2D collider begins touching another
 * collider.
 */
using UnityEngine;

public class CollisionEffect : MonoBehaviour {
    private GuoDongEffect com_guo_dong;

	// Use this for initialization
	void Start () {
        com_guo_dong = GetComponent<GuoDongEffect>();

    }

	void OnCollisionEnter2D(Collision2D coll) {
        com_guo_dong.SetEffectBegin();
    }
}
