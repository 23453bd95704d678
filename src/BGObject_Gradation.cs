/*
 * Each time this object is enabled, it slides from a local x of 1440 to 0, moving left at the
 * speed held by BGManager, then snaps to exactly 0 and stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGObject_Gradation : MonoBehaviour
{
    void OnEnable()
    {
        gameObject.transform.localPosition = new Vector3(1440, 0, 0);
        StartCoroutine(GradationMove());
    }

    IEnumerator GradationMove()
    {
        while(true)
        {
            yield return new WaitForEndOfFrame();

            Vector3 move = gameObject.transform.localPosition;
            
            if (move.x > 0)
            {
                gameObject.transform.Translate(-EventSingleton<BGManager>.Instance.speed * Time.deltaTime, 0, 0);
            }

            // Snapping keeps the object from ending below zero when the last step is larger than
            // the distance left.
            if (gameObject.transform.localPosition.x <= 0)
            {
                gameObject.transform.localPosition = new Vector3(0, 0, 0);
                break;
            }
        }
    }
}
