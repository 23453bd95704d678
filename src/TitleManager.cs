/*
 * Runs the title sequence: after two seconds it hides the logo, and after two more it sends
 * StartGame; stopping coroutines on destroy keeps that event from firing if the object is
 * destroyed first.
 */
using System.Collections;

using UnityEngine;

public class TitleManager : MonoBehaviour {

    [SerializeField]
    public GameObject Title;
    [SerializeField]
    public GameObject Logo;

	// Use this for initialization
	void Awake () {
	
	}

    void Start()
    {
        StartCoroutine(TitleAction());
    }

    public void OnDestroy()
    {
        StopAllCoroutines();
    }

    IEnumerator TitleAction()
    {
        yield return new WaitForSeconds(2f);
        Logo.SetActive(false);
        yield return new WaitForSeconds(2f);
        NJUtil.SendGameEvent(GameEventType.StartGame);
    }
}
