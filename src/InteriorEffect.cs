/*
 * Flies the mission reward interior sprite from its spawn point to a fixed local point along a
 * cubic Bezier. On arrival it raises the InteriorEffect event and destroys itself. Start reads the
 * reward, builds the curve and starts the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InteriorEffect : MonoBehaviour
{
    public UISprite sprite_interior;

    Vector3 destpos;

    Vector3 p0;
    Vector3 p1;
    Vector3 p2;
    Vector3 p3;
    float t;

    TableContext_Mission.Reward_Node Reward_Node;
	
	private void Start()
	{
        Reward_Node = DataManager.GetData.commonInfo.missionRewardItem;

        sprite_interior.spriteName = DataManager.GetData.commonInfo.GetInteriorImageName(DataManager.GetData.commonInfo.missionRewardItem);

        float posX = -514;
        float posY = -208;

        destpos = new Vector3(posX, posY);

        float randX = 0;
        float randY = 0;

        // Each axis gets an offset of 50 to 149 with a random sign. For example, rx 0 and ry 1
        // might give (100, -80).
        int rx = Random.Range(0, 2);
        int ry = Random.Range(0, 2);

        if(rx == 0)
        {
            randX = Random.Range(50, 150);
        }
        else
        {
            randX = Random.Range(-150, -50);
        }

        if (ry == 0)
        {
            randY = Random.Range(50, 150);
        }
        else
        {
            randY = Random.Range(-150, -50);
        }
        
        p0 = transform.localPosition;
        p3 = destpos;
        p1 = new Vector3(p0.x + randX, p0.y + randY, 0f);
        // Both control points take the same offset; with (100, -80) the point p2 is (-414, -288),
        // which bends the path into an S or C.
        p2 = new Vector3(p3.x + randX, p3.y + randY, 0f);

        t = 1f;
        StartCoroutine(Bazier());
    }

    IEnumerator Bazier()
    {
        float time = 0f;

        while (true)
        {
            yield return new WaitForEndOfFrame();

            // At twice real time the flight lasts about 0.5 s.
            time += Time.deltaTime * 2f;
            transform.localPosition = CommonInfo.GetPointOnBezierCurve(p0, p1, p2, p3, time);

            if (time >= t)
                break;
        }

        // The landing effect reads type, int x, float y, in that order.
        NJUtil.SendGameEvent(GameEventType.InteriorEffect, null, Reward_Node.type, (int)p3.x, p3.y);
        gameObject.SetActive(false);

        NGUITools.Destroy(gameObject);
    }
}
