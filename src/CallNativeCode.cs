/*
 * Each GUI pass writes a label showing 3 plus 10 as returned by the add entry point of the native
 * library.
 */
using UnityEngine;

public class CallNativeCode : MonoBehaviour
{
    [System.Runtime.InteropServices.DllImport("native", EntryPoint = "add")]
    static extern float add(float x, float y);

    //add two numbers and print them out

    void OnGUI()
    {
        float x = 3;
        float y = 10;

        GUI.Label(new Rect(15, 125, 450, 100), "adding " + x + " and " + y + " in native code equals " + add(x, y));
    }
}
