/*
 * Runs a once-per-second counter kept in the shared commonInfo.DronTime and slides the drone in or
 * out with its TweenPosition as the counter passes set values. The counter lives in shared data
 * rather than on this object. OnEnable therefore snaps the drone to the place that matches the
 * current count and restarts the timer. At count 1 the drone slides in, at 21 it slides out, and
 * at 61 the count wraps to 0, so the next tick shows it again.
 */
using UnityEngine;
using System.Collections;


public class Dron 
	: MonoSingleton<Dron>
{
    enum Drone_State
    {
        Appear,         //나타남
        Hide,           //숨김
        Talking         //1Line
        
    }
    Drone_State m_State;
    
	void OnEnable()
	{
        // Counts 2 to 20 mean the drone should be visible, so it is snapped on screen, and counts
        // above 21 snap it off screen. Counts of exactly 0, 1 and 21 leave the current position
        // untouched.
        if (DataManager.GetData.commonInfo.DronTime < 21 && DataManager.GetData.commonInfo.DronTime > 1)
        {
            transform.localPosition = new Vector3(264, 264, 0);
        }
        else if (DataManager.GetData.commonInfo.DronTime > 21)
        {
            transform.localPosition = new Vector3(500, 500, 0);
        }

        StartCoroutine(DronTimer());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

	IEnumerator DronTimer()
	{
        while (true)
        {
            // The count is increased only after the wait, so the first check after enabling
            // happens one second later.
            yield return new WaitForSeconds(1);
            
            DataManager.GetData.commonInfo.DronTime++;

            if (DataManager.GetData.commonInfo.DronTime == 1)
            {
                Drone_Show();
            }

            if (DataManager.GetData.commonInfo.DronTime == 21)
            {
                Drone_Bye();


            }
            else if (DataManager.GetData.commonInfo.DronTime == 61)
            {
                DataManager.GetData.commonInfo.DronTime = 0;
            }
        }
	}

    public void Drone_Exit()
    {
        // Setting 20 makes the next tick reach 21 and run Drone_Bye, so the drone leaves through
        // the normal timer path.
        DataManager.GetData.commonInfo.DronTime = 20;
    }

    public void Drone_Bye()
    {
        TweenPosition tp = GetComponent<TweenPosition>();
        tp.enabled = true;
        tp.ResetToBeginning();
        tp.from = new Vector3(264, 264, 0);
        tp.to = new Vector3(500, 500, 0);
        tp.duration = 1.0f;
        tp.PlayForward();
        // This stops coroutines on the TweenPosition component, not on the drone, so DronTimer
        // keeps running.
        tp.StopAllCoroutines();
    }

    public void Drone_Show()
    {
        TweenPosition tp = GetComponent<TweenPosition>();
        tp.enabled = true;
        tp.ResetToBeginning();
        tp.from = new Vector3(500, 500, 0);
        tp.to = new Vector3(264, 264, 0);
        tp.duration = 1.0f;
        tp.PlayForward();
        tp.StopAllCoroutines();
    }

    void Drone_HideEnd()
    {
        gameObject.SetActive(false);
    }

    void Drone_ShowEnd()
    {
        StartCoroutine(DronTimer());
 
    }
}
