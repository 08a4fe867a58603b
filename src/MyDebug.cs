/*
 * Forwards a message unchanged to Unity's console through Debug.Log.
 */
using UnityEngine;

public class MyDebug
{

    public static void Log(string information)
    {
        Debug.Log(information);
    }
}
