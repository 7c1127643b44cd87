// Replacement for Doozy UI (DoozyUI.UIManager.GetUICamera): the camera of the scene's "UICamera" GameObject.
using UnityEngine;

namespace DoozyUI
{
    public static class UIManager
    {
        public static Camera GetUICamera
        {
            get
            {
                var go = GameObject.Find("UICamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }
    }
}
