using UnityEngine;

/// <summary>
/// The lobby's objects, shown once the intro has been seen.
/// </summary>
public class ObjectManager : MonoBehaviour
{
    public static ObjectManager inst;

    public PlayState hasIntro;

    void Awake()
    {
        inst = this;
        hasIntro = new PlayState("hasIntro");
    }
}
