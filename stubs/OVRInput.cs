// Stand-in for the Oculus SDK's OVRInput: the buttons of the two Touch controllers, pressed and let go
// by the start for one frame.
using System.Collections.Generic;

public static class OVRInput
{
    public enum Controller { LTouch, RTouch }

    public enum Button { PrimaryIndexTrigger, PrimaryHandTrigger }

    static readonly HashSet<(Button, Controller, bool)> changes = new HashSet<(Button, Controller, bool)>();

    public static bool GetDown(Button button, Controller controller) => changes.Contains((button, controller, true));
    public static bool GetUp(Button button, Controller controller) => changes.Contains((button, controller, false));

    // Stand-in only: a button goes down (or up) in the next frame.
    public static void Set(Button button, Controller controller, bool down) => changes.Add((button, controller, down));

    internal static void EndFrame() => changes.Clear();
}
