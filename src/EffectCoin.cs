/*
 * Flies a coin along a cubic Bezier curve from a fixed local start to the gold icon of the result
 * or lobby screen, whichever instance exists. On arrival it credits Gold through
 * commonInfo.UpdateCoin, sends Gold_Effect_End and destroys itself. Start builds the four control
 * points with a random bend and launches the Bazier coroutine. setGold therefore has to be called
 * before the flight ends for the right amount to be credited.
 */
using UnityEngine;
using System.Collections;

public class EffectCoin : MonoBehaviour {


    public int Gold;

    private Vector3 destPos;

    private Vector3 p0;
    private Vector3 p1;
    private Vector3 p2;
    private Vector3 p3;
    private float t;
    
    void Start()
    {
        // Fallback target, used when neither screen instance exists.
        Vector3 worldPos = new Vector3(550, 260, 0);

        if (InGame_Result.inst)
        {
            worldPos = InGame_Result.inst.sprite_gold.position;
        }
        else if (UI_Lobby.inst)
        { 
            worldPos = UI_Lobby.inst.sprite_gold.position;
        }

        // Converts the icon's world position with this transform's world-to-local matrix, then
        // flattens z to keep the path in the UI plane.
        destPos = transform.worldToLocalMatrix.MultiplyPoint(worldPos);
        
        destPos.z = 0;
        
        transform.localPosition = new Vector3(110, 0, 0);

        float randX = 0;
        float randY = 0;

        // Each axis picks a side at random and an integer offset on that side, for example rX = 1
        // gives randX between -150 and -51. Because the offset is never near zero, the curve
        // always bends.
        int rX = Random.Range(0, 2);
        int rY = Random.Range(0, 2);

        if (rX == 0)
        {
            randX = Random.Range(50, 150);
        }
        else
        {
            randX = Random.Range(-150, -50);
        }

        if (rY == 0)
        {
            randY = Random.Range(50, 150);
        }
        else
        {
            randY = Random.Range(-150, -50);
        }

        p0 = transform.localPosition;
        p3 = destPos;
        p1 = new Vector3(p0.x + randX, p0.y + randY, 0);
        // Both inner control points get the same offset, so the curve bows to one side while still
        // starting at p0 and ending at p3.
        p2 = new Vector3(p3.x + randX, p3.y + randY, 0);

        t = 1f;
        StartCoroutine(Bazier());
    }

    public void setGold(int _data)
    {
        Gold = _data;
    }

    IEnumerator Bazier()
    {
        float time = 0;

        while (true)
        {
            yield return new WaitForEndOfFrame();

            // With the factor 2 and t = 1, the flight takes about half a second. The last frame
            // can push time past 1, and that point is still evaluated before the loop exits.
            time += Time.deltaTime * 2;

            transform.localPosition = CommonInfo.GetPointOnBezierCurve(p0, p1, p2, p3, time);

            if (time >= t)
            {
                break;
            }
        }

        DataManager.GetData.commonInfo.UpdateCoin(Gold);
        NJUtil.SendGameEvent(GameEventType.Gold_Effect_End);

        gameObject.SetActive(false);
        NGUITools.Destroy(gameObject);
    }
}
