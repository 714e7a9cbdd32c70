// Stand-in for the Ximmerse controller SDK (Ximmerse.InputSystem): one controller whose rotation,
// acceleration and buttons the host sets; down and up edges last one frame.
using System.Collections.Generic;
using UnityEngine;

namespace Ximmerse.InputSystem
{
    public enum ControllerRawButton { Start, LeftThumb, LeftTrigger, DpadUp, DpadDown }

    public static class XDevicePlugin
    {
        public static void Init() { }
    }

    public class ControllerInput
    {
        public Quaternion rotation = Quaternion.identity;
        public Vector3 acceleration;
        HashSet<ControllerRawButton> held = new HashSet<ControllerRawButton>(), down = new HashSet<ControllerRawButton>(), up = new HashSet<ControllerRawButton>();

        public Quaternion GetRotation() { return rotation; }
        public Vector3 GetAccelerometer() { return acceleration; }
        public bool GetButton(ControllerRawButton b) { return held.Contains(b); }
        public bool GetButtonDown(ControllerRawButton b) { return down.Contains(b); }
        public bool GetButtonUp(ControllerRawButton b) { return up.Contains(b); }
        public void Recenter() { rotation = Quaternion.identity; }

        // Host side.
        public void Press(ControllerRawButton b) { if (held.Add(b)) down.Add(b); }
        public void Release(ControllerRawButton b) { if (held.Remove(b)) up.Add(b); }
        internal void EndFrame() { down.Clear(); up.Clear(); }
    }

    public class ControllerInputManager
    {
        public static ControllerInputManager instance = new ControllerInputManager();
        public ControllerInput left = new ControllerInput();

        public ControllerInput GetControllerInput(string name) { return name == "LeftController" ? left : null; }
        internal void EndFrame() { left.EndFrame(); }
    }
}
