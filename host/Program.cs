// The start: does the host's part of the game. It registers the level's scene, runs the frame loop
// and reads the players' input as commands, one a line, printing what the screens show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One step is 0.02 seconds, which is 50 steps per second.
    /// </summary>
    public const float Frame = 0.02f;

    public static void Main()
    {
        Begin();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    public static void Begin()
    {
        Engine.Reset();
        SceneManager.loader = Level.Build;
        SceneManager.LoadScene(0);
    }

    public static void Run(string line)
    {
        // Anything after # is ignored, and runs of spaces count as one.
        string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            switch (w[0])
            {
                // Seconds become whole steps: wait 1.5 runs 75 steps, while wait 0.005 rounds 0.25
                // to 0 and runs none.
                case "wait": for (int i = (int)Math.Round(F(1) / Frame); i > 0; i--) Engine.Step(Frame); break;
                // The key is held for exactly one frame.
                case "key": Input.Press(w[1]); Engine.Step(Frame); Input.Release(w[1]); break;
                case "hold": Input.Press(w[1]); Engine.Step(Frame); break;
                case "let": Input.Release(w[1]); Engine.Step(Frame); break;
                // The spawn happens at once, without a frame step.
                case "spawn": UnityEngine.Object.FindObjectOfType<SpawnUIManager>().Spawn(int.Parse(w[1])); break;
                // This takes effect at the next command that steps a frame.
                case "mouse": Input.mousePosition = new Vector3(F(1), F(2), 0); break;
                case "rmb":
                    if (w[1] == "down") Input.Press("mouse 1"); else Input.Release("mouse 1");
                    Engine.Step(Frame);
                    break;
                case "scroll": Input.mouseScrollDelta = new Vector2(0, F(1)); Engine.Step(Frame); break;
                case "hand":
                    Transform hand = HandOf(w[1]).transform;
                    // Coordinates are in the grid's space.
                    hand.position = UnityEngine.Object.FindObjectOfType<GridManager>().transform.TransformPoint(new Vector3(F(2), F(3), F(4)));
                    // Only a turn about y is set; the optional fifth word gives its degrees.
                    hand.rotation = Quaternion.Euler(0, w.Length > 5 ? F(5) : 0, 0);
                    break;
                case "grip":
                case "ungrip": OVRInput.Set(OVRInput.Button.PrimaryHandTrigger, HandOf(w[1]).thisController, w[0] == "grip"); Engine.Step(Frame); break;
                case "trigger": OVRInput.Set(OVRInput.Button.PrimaryIndexTrigger, HandOf(w[1]).thisController, true); Engine.Step(Frame); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("incomplete command: " + line); }
        // This runs after every command, even an unknown or incomplete one.
        Debug.Flush();
    }

    /// <summary>
    /// Any other side throws FormatException, which Run reports as an incomplete command.
    /// </summary>
    static Hand HandOf(string side) => side == "left" ? Level.leftHand : side == "right" ? Level.rightHand : throw new FormatException();

    // The screens: the texts shown, then every active object with its pose and look.
    static void Show()
    {
        // Disabled Text is left out; TextMesh has no such filter.
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled)) Console.WriteLine($"{t.name}: {t.text}");
        foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>()) Console.WriteLine($"{t.name}: {t.text}");
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            Material look = t.GetComponent<MeshRenderer>()?.sharedMaterial;
            Console.WriteLine($"{Path(t)} at {t.position} rotation {t.rotation.eulerAngles} scale {t.localScale}" + (look == null ? "" : $" {look.name} {look.color}"));
        }
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
