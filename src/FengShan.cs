/*
 * Each trigger entry raises sum for three seconds and clears the Animator bool nl; Update sets nl
 * again while sum is below 2.
 */
using UnityEngine;
using System.Collections;

public class FengShan : MonoBehaviour {
    private Animator myAnimator;
    public int sum;

	// Use this for initialization
	void Start () {
        myAnimator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        // A single entry gives sum 1, so nl is set back to true on the next frame.
        if (sum < 2) {
            myAnimator.SetBool("nl", true);
        }
	}

    void OnTriggerEnter2D(Collider2D other) {
        sum++;
        myAnimator.SetBool("nl", false);
        StartCoroutine(Cale());
    }
    IEnumerator Cale() {
        yield return new WaitForSeconds(3f);
        sum--;
    }
}
