/*
 * Eases this effect toward the level label on the result screen each frame, shrinking and fading
 * it as it closes in, and destroys it once it is within 5 units. Start needs InGame_Result.inst to
 * exist.
 */
using UnityEngine;

public class EffectHappyPoint : MonoBehaviour {

    private Vector3 destPos;
    private UIPanel uiPanel;
    
	// Use this for initialization
	void Start () {
        
        uiPanel = GetComponent<UIPanel>();
        

        Vector3 worldPos = InGame_Result.inst.Label_Lv.transform.position;

        destPos = transform.worldToLocalMatrix.MultiplyPoint(worldPos);
        destPos.z = 0;

        transform.localPosition = new Vector3(-110, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {

        // Lerp with deltaTime * 5 covers a fixed share of the remaining distance each frame, so
        // the motion slows as it approaches.
        transform.localPosition = Vector3.Lerp(transform.localPosition, destPos, Time.deltaTime * 5);

        float distance = Vector3.Distance(transform.localPosition, destPos);

        float bigRange = 200.0f;
        float hideRange = 100.0f;

        if (distance < bigRange)
        {
            // Scale falls from 1 at 200 units to 0.5 at 0 units, for example 100 units away gives
            // (200 + 100) / 400 = 0.75.
            float v = (bigRange + distance) / (bigRange * 2.0f);

            transform.localScale = Vector3.one * v;
        }

        if (distance < hideRange)
        {
            // Alpha fades linearly from 1 at 100 units to 0 at the target.
            float v = distance / hideRange;

            uiPanel.alpha = v;
        }

        if (distance < 5.0f)
        {
            gameObject.SetActive(false);
            NGUITools.Destroy(gameObject);
        }
	}
}
