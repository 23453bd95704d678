/*
 * Fixed notice panel with a title and body text. Show queues the display through BackProcess
 * instead of touching the UI directly, and OnOK hides the panel again.
 */
using UnityEngine;
using UnityEngine.UI;
using Neon;

//固定的なお知らせパネル
public class NoticePanel : MonoBehaviour
{
    public Text uiTitle;
    public Text uiDesc;

    /// <summary>
    /// title and desc are captured by the lambda and applied when BackProcess runs it.
    /// </summary>
    public static void Show(string title, string desc)
    {
        BackProcess.AddProc(() =>
        {
            BackProcess.inst.notice.ShowDesc(title, desc);
        });
    }

    public void ShowDesc(string title, string desc)
    {
        gameObject.SetActive(true);
        uiTitle.text = title;
        uiDesc.text = desc;
    }

    public void OnOK()
    {
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
