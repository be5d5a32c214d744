/*
 * Static accessor to this border, set in Awake and null until then.
 */
using UnityEngine;

public class RightBorder : MonoBehaviour
{
    private static RightBorder mInstance;

    public static RightBorder GetInstance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }
}
