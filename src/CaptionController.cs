/*
 * On start, fills the attached UILabel with the table caption for caption_id.
 */
using UnityEngine;

public class CaptionController : MonoBehaviour {

	public string caption_id;

	// Use this for initialization
	void Start () {
        GetComponent<UILabel>().text = MonoSingleton<TableManager>.Instance.GetCaption(caption_id);
	}
}
