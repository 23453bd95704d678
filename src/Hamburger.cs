/*
 * Flies a burger icon from its own origin toward the lobby food button along a cubic Bezier and
 * then deactivates it. OnEnable resets the transform, optionally starts a random spin, and
 * computes the target in lobby-local space. The Bezier coroutine then drives the position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hamburger : MonoBehaviour
{
    Vector3 p0;
    Vector3 p1;
    Vector3 p2;
    Vector3 p3;

    float t;
    public bool rotate;

    private void OnEnable()
    {
        transform.localPosition = new Vector3(0, 0, 0);
        transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
        transform.localScale = new Vector3(1f, 1f, 1f);

        if (rotate)
        {
            // Random spin between -720 and 720 degrees around z, finishing in 0.25 s, about as
            // long as the flight.
            float rot = Random.Range(-720f, 720f);

            TweenRotation tween = GetComponent<TweenRotation>();
            tween.ResetToBeginning();
            tween.from = new Vector3(0f, 0f, 0f);
            tween.to = new Vector3(0f, 0f, rot);
            tween.duration = 0.25f;
            tween.PlayForward();
        }

        Vector3 to_pos = new Vector3(520, -10, 0);
        float pos_y = 10;

        if (UI_Lobby.inst)
        {
            //햄버거 타겟 위치 구하기.
            to_pos = UI_Lobby.inst.Button_Food.transform.position;
            to_pos = UI_Lobby.inst.transform.worldToLocalMatrix.MultiplyPoint(to_pos);

            if (EventSingleton<GameManager>.Instance.currentResolution == ResolutionType.resolution_4v3)
            {
                // In 4:3 the target is scaled up by 1/0.75, so an x of 390 becomes 520, and the
                // end height rises to 30.
                to_pos = to_pos / 0.75f;
                pos_y = 30;
            }
        }

        p0 = new Vector3(0, 0, 0);
        p1 = new Vector3(0, 50, 0);
        // The x is negated, so the curve ends at the mirror of the button's x. Both middle points
        // sit at y 50 to give an arc.
        p2 = new Vector3(-to_pos.x, 50, 0);
        p3 = new Vector3(-to_pos.x, pos_y, 0);;

        t = 1f;
        StartCoroutine(Bezier());
    }

    IEnumerator Bezier()
    {
        float time = 0f;

        while (true)
        {
            yield return new WaitForEndOfFrame();

            // Time grows four times faster than real time, so the flight lasts about 0.25 s; the
            // last frame can evaluate the curve slightly past 1 before the loop ends.
            time += Time.deltaTime * 4f;
            transform.localPosition = GetPointOnBezierCurve(p0, p1, p2, p3, time);

            if (time >= t)
                break;
        }

        gameObject.SetActive(false);
    }

    void MoveEnd()
    {
        gameObject.SetActive(false);
    }

    Vector3 GetPointOnBezierCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        // Cubic Bernstein form: at t 0.5 the weights are 0.125, 0.375, 0.375 and 0.125 for p0 to
        // p3.
        var u = 1f - t;
        var tt = t * t;
        var uu = u * u;
        var uuu = uu * u;
        var ttt = tt * t;

        Vector3 p = uuu * p0;
        p += 3f * uu * t * p1;
        p += 3f * u * tt * p2;
        p += ttt * p3;

        return p;
    }
}
