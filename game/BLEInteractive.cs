/*
 * Keeps one persistent BLEInteractive across scenes, with a static pairing flag that other code
 * reads through IsPair.
 */
using UnityEngine;

public class BLEInteractive : MonoBehaviour
{
    public static bool IsPair { get { return isPair; } }
    private static bool isPair = false;
    private static BLEInteractive instance;
    public void Awake()
    {
        // Survives scene loads. Loading its scene again destroys the new copy.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        // The first copy to wake claims the slot; later copies see it and remove themselves.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
    }
    private void CallUnity(string type, string data)
    {

    }
    private void ChangeMode(string mode)
    {

    }

    private void PairStatus(string YesOrNo)
    {

    }
}
