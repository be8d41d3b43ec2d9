// Stand-in for CnControls' CnInputManager (the touch-controls product is not available here): reads the engine
// stand-in's Input, whose axes and buttons the host sets (Host.SetAxis / Host.SetButton).
using UnityEngine;

namespace CnControls
{
    public class CnInputManager
    {
        public static float GetAxis(string axisName)
        {
            return Input.GetAxis(axisName);
        }

        public static bool GetButton(string buttonName)
        {
            return Input.GetButton(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Input.GetButtonDown(buttonName);
        }
    }
}
