/*
 * Static accessor to this border, set in Awake and null until then.
 */
using UnityEngine;

public class LeftBorder : MonoBehaviour
{
    private static LeftBorder mInstance;

    public static LeftBorder GetInstance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }
}
