// Stand-in for the Android toast plugin: the toast is printed.
using UnityEngine;

namespace ToastPlugin
{
    public static class ToastHelper
    {
        public static void ShowToast(string text, bool isLong)
        {
            Debug.Log("Toast: " + text);
        }
    }
}
