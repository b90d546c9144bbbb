using UnityEngine;

/// <summary>
/// Jelly effect: SetEffectBegin starts a short squash-and-stretch wobble of the scale, which settles
/// back to the scale the object had.
/// </summary>
public class GuoDongEffect : MonoBehaviour {
    // Seconds the wobble lasts; zero in the Inspector means unset, so it falls back to 0.5.
    public float time_effect;
    private Vector3 scale_default;
    private float time_begin;
    private bool is_effect;

    public void SetEffectBegin()
    {
        // A hit during a wobble starts it again from the scale it settles to, not from a squashed one.
        if (!this.is_effect)
        {
            this.scale_default = this.transform.localScale;
        }
        if (this.time_effect == 0)
        {
            this.time_effect = 0.5f;
        }
        this.time_begin = Time.time;
        this.is_effect = true;
    }

	// Update is called once per frame
	void Update () {
        if (!this.is_effect)
        {
            return;
        }
        float t = (Time.time - this.time_begin) / this.time_effect;
        if (t >= 1)
        {
            this.transform.localScale = this.scale_default;
            this.is_effect = false;
            return;
        }
        // Wider and flatter, then narrower and taller, one and a half times, dying away.
        float value = Mathf.Sin(t * Mathf.PI * 3) * (1 - t) * 0.2f;
        this.transform.localScale = new Vector3(this.scale_default.x * (1 + value), this.scale_default.y * (1 - value), this.scale_default.z);
	}
}
