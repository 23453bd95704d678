using UnityEngine;

/// <summary>
/// The lobby's objects, shown once the intro has been seen.
/// </summary>
public class ObjectManager : MonoBehaviour
{
    public static ObjectManager inst;

    public PlayState hasIntro;

    public IntroManager intro;

    void Awake()
    {
        inst = this;
        hasIntro = new PlayState("hasIntro");
    }

    void Start()
    {
        // A new player sees the intro first; IntroManager.ExitIntro shows the lobby's objects again.
        if (hasIntro.value == false)
        {
            gameObject.SetActive(false);
            intro.StartIntro();
        }
    }
}
