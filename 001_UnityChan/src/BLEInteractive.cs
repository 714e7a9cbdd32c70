using UnityEngine;

public class BLEInteractive : MonoBehaviour
{
    public static bool IsPair { get { return isPair; } }
    private static bool isPair = false;
    public void Awake()
    {
        // Survives scene loads, so loading its scene again adds another copy.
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
