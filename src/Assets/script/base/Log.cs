/*
 * Writes an info message to the Unity console through Debug.Log.
 */
using UnityEngine;

public class Log {
    public static void i(string info) {
        Debug.Log(info);
    }
}
