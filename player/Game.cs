// Stands in for the Unity player: runs frames, turns typed commands into input and button clicks,
// and prints what a player would see.
using System.Globalization;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Each command runs frames of this length, and wait turns its seconds into a count of them:
    /// wait 0.5 gives 0.5 × 60 = 30 frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    public const string Help = "Commands: type TEXT, click Component.Method, mouse X Y, left, right, esc, wait SECONDS";

    /// <summary>A new start of the game: loads MainApp on a 1920x1080 screen and runs a frame.</summary>
    public static string Start()
    {
        // The invariant culture makes float.TryParse in Do and the 0.00 formats in View use a dot
        // as the decimal mark on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Reset();
        Screen.width = 1920;
        Screen.height = 1080;
        // Host.Load calls this builder to make each scene by name, so it has to be set before the
        // first LoadScene.
        Host.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("MainApp");
        // This frame runs any queued scene change and the first Start and Update calls before the
        // first view is printed.
        Host.Frame(FrameTime);
        return View();
    }

    /// <summary>Plays one command, runs a frame (wait runs its seconds of frames) and returns what shows.</summary>
    public static string Do(string line)
    {
        // Splitting into at most two parts keeps everything after the command word together, so
        // "type my name" sets the field to "my name". An empty line gives the word "" and ends at
        // default.
        var words = line.Trim().Split(' ', 2);
        string said = "", rest = words.Length > 1 ? words[1].Trim() : "";
        int frames = 1;
        switch (words[0])
        {
            case "type":
                var field = Object.FindObjectsOfType<TMP_InputField>().FirstOrDefault();
                if (field == null) said = "There is no text field here.\n";
                else field.text = rest;
                break;
            case "click":
                said = Click(rest);
                break;
            case "mouse":
                var xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Exactly two numbers are needed. "mouse 10" or "mouse a b" prints the usage and
                // leaves the position unchanged, but a frame still runs.
                if (xy.Length == 2 && float.TryParse(xy[0], out var x) && float.TryParse(xy[1], out var y))
                    Input.mousePosition = new Vector3(x, y, 0);
                else said = "Usage: mouse X Y\n";
                break;
            case "left":
                // The button counts as pressed for exactly the next frame, because Frame clears
                // Input.buttons and Input.keys at its end.
                Host.Click(0);
                break;
            case "right":
                Host.Click(1);
                break;
            case "esc":
                Host.Press(KeyCode.Escape);
                break;
            // A missing, non-numeric or negative value fails the guard and falls to default as an
            // unknown command. At least one frame always runs: wait 0.01 gives 0.6, which rounds
            // to 1, and wait 0 also gives 1.
            case "wait" when float.TryParse(rest, out var seconds) && seconds >= 0:
                frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
                break;
            default:
                return $"Unknown command: {line}\n{Help}\n";
        }
        for (int i = 0; i < frames; i++) Host.Frame(FrameTime);
        return said + View();
    }

    /// <summary>A button: calls the public method on the active component of that type.</summary>
    static string Click(string button)
    {
        var parts = button.Split('.');
        var target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        // Only text with exactly one dot names a button. The first component whose short type name
        // matches is used, and only public instance methods with no parameters can be clicked.
        var method = parts.Length == 2 ? target?.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes) : null;
        if (method == null) return $"There is no button {button} here.\n";
        try
        {
            method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the clicked method is printed as its type and message,
            // and the command still runs its frame afterwards.
            return $"{e.InnerException.GetType().Name}: {e.InnerException.Message}\n";
        }
        return "";
    }

    static string View()
    {
        var s = new StringBuilder($"[{string.Join(", ", Host.LoadedScenes)}]\n");
        foreach (var go in Host.Objects.Where(go => go.activeInHierarchy))
        {
            var text = go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<TMP_InputField>()?.text;
            if (text != null) s.AppendLine($"{go.name}: {text}");
            var image = go.GetComponent<Image>();
            // Fully transparent images are left out, so Flash, which is built at alpha 0, is not
            // listed until its alpha rises.
            if (image != null && image.color.a > 0)
                s.AppendLine(go.name + Photo(image.sprite) + (image.color.a < 1 ? $" alpha {image.color.a:0.00}" : "")
                             + (go.transform.localScale.x != 1 ? $" scale {go.transform.localScale.x:0.00}" : "") + At(go));
            else if (go.GetComponent<Item>() != null) s.AppendLine(go.name + At(go));
            var audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying)
            {
                s.AppendLine($"{go.name}: playing, volume {audio.volume}");
                // Listing a non-looping sound also stops it, so it shows in one view only. Looping
                // music keeps showing in every view.
                if (!audio.loop) audio.Stop();
            }
        }
        if (!Cursor.visible) s.AppendLine("(cursor hidden)");
        return s.ToString();
    }

    static string Photo(Sprite sprite)
    {
        if (sprite == null) return "";
        var c = sprite.texture.GetPixel(0, 0);
        return $" {sprite.texture.width}x{sprite.texture.height} photo, colour ({c.r:0.00}, {c.g:0.00}, {c.b:0.00})";
    }

    /// <summary>Where a world object shows on the screen, in pixels.</summary>
    static string At(GameObject go)
    {
        var p = go.transform.position;
        var camera = Camera.main;
        if (camera == null || (p.x == 0 && p.y == 0)) return "";
        var origin = camera.ScreenToWorldPoint(Vector3.zero);
        // At 1920x1080 with orthographic size 10, this is 20 / 1080 ≈ 0.0185 units per pixel. The
        // origin is the bottom-left corner of the screen in world space, (-17.78, -10) for a
        // camera at x 0. The Cat at (-12, 6.5) then shows at (312, 891).
        float unitsPerPixel = camera.ScreenToWorldPoint(Vector3.right).x - origin.x;
        return $" at ({(p.x - origin.x) / unitsPerPixel:0}, {(p.y - origin.y) / unitsPerPixel:0})";
    }
}
