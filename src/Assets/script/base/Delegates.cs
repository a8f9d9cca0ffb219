/*
 * Declares two shared callback delegate types, one taking a string.
 */
using UnityEngine;

public class Delegates {
    public delegate void CallBackWithStr(string str);

    public delegate void CommonCallBack();
}
