using UnityEngine;

/// <summary>
/// Progress bar shown before play: it fills over time_fill seconds, and is_begin, the sign that play
/// has begun, turns on once it is full.
/// </summary>
public class JinDuTiao : MonoBehaviour {
    public bool is_begin;
    // Seconds to fill; zero in the Inspector means unset, so it falls back to 1.
    public float time_fill;
    public float value_jin_du;

	void Start () {
        if (this.time_fill == 0)
        {
            this.time_fill = 1;
        }
        this.value_jin_du = 0;
	}

	// Update is called once per frame
	void Update () {
        // Fullness is checked before this frame's fill, so play never begins in the first frame,
        // while round 1 is still being set.
        if (this.value_jin_du >= 1)
        {
            this.is_begin = true;
            return;
        }
        this.value_jin_du = Mathf.Clamp01(this.value_jin_du + Time.deltaTime / this.time_fill);
	}
}
