/*
 * On Awake, tags every descendant at any depth, but not this object itself, with the name of the
 * chosen tag_enum value.
 */
using UnityEngine;

public class BianJieSetting : MonoBehaviour {

	public enum tag_enum
	{
		bian_jie,
		xuan_ya,
		hai_bian
	}

	public tag_enum my_tag;

    void Awake () {
		SetChildsTag (transform);
    }

	void SetChildsTag(Transform parent)
	{
		for (int i = 0; i < parent.childCount; i++) {
			parent.GetChild (i).tag = my_tag.ToString();
			SetChildsTag(parent.GetChild(i));
		}
	}
}
