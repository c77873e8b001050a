// The start: builds what Unity's scene file would hold, then runs the frame loop and hands typed commands on.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using MilkShake;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Builds by hand the objects a scene file would hold and fills the behaviours' private fields by
/// reflection; Main and the tests drive it through Do and read it through Status.
/// </summary>
public class Scene
{
    public readonly NetCodeUI menu;
    public readonly BuzzerManager buzzer;
    public readonly Button host, client, buzzerButton;
    public readonly TMP_InputField inputField;
    public readonly Volume volume;
    public readonly GameObject erlaubt = new(), vergeben = new(), closed = new(), top = new(), geschafft = new(), timer = new();
    /// <summary>
    /// The tab parent is tagged at creation; a tag lookup returns the newest object with that tag,
    /// so a later Scene's tab parent is found over earlier ones.
    /// </summary>
    public readonly Transform tabParent = new GameObject { tag = "Tab" }.transform;

    public Scene()
    {
        // Clears the behaviours and pending Invokes an earlier Scene left in the shared static
        // lists, so the old Scene's Update and timers stop running.
        MonoBehaviour.UnloadScene();
        foreach (var hidden in new[] { erlaubt, vergeben, closed, timer }) hidden.SetActive(false);
        new GameObject().AddComponent<NetworkManager>();
        menu = new GameObject().AddComponent<NetCodeUI>();
        host = new GameObject().AddComponent<Button>();
        client = new GameObject().AddComponent<Button>();
        host.transform.SetParent(menu.transform);
        client.transform.SetParent(menu.transform);
        inputField = new GameObject().AddComponent<TMP_InputField>();
        Set(menu, ("host", host), ("client", client), ("inputField", inputField), ("erlaubt", erlaubt), ("vergeben", vergeben), ("closed", closed));
        var buzzerObject = new GameObject();
        buzzer = buzzerObject.AddComponent<BuzzerManager>();
        buzzerButton = new GameObject().AddComponent<Button>();
        volume = buzzerObject.AddComponent<Volume>();
        top.transform.position = new Vector2(0, 300);
        Set(buzzer, ("shaker", buzzerObject.AddComponent<Shaker>()), ("shakeData", new ShakeParameters()), ("timer", timer.AddComponent<PunishTimer>()),
            ("top", top.transform), ("activity", true), ("geschafft", geschafft), ("buzzerButton", buzzerButton), ("volume", volume),
            ("ehhh", buzzerObject.AddComponent<AudioSource>()));
    }

    // As the scene file does, fills the [SerializeField] fields.
    static void Set(object target, params (string name, object value)[] fields)
    {
        // Looks up only non-public instance fields declared on the target's own type: a wrong or
        // renamed name makes GetField return null and SetValue throw NullReferenceException.
        foreach (var (name, value) in fields) target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static string Shown(GameObject gameObject) => gameObject.activeSelf ? "shown" : "hidden";
    static string Shown(Button button) => Shown(button.gameObject) + (button.interactable ? "/on" : "/off");

    public string Status()
    {
        // With no ColorAdjustments in the profile, TryGet yields null and the saturation part
        // prints empty.
        volume.profile.TryGet(out ColorAdjustments colorAdjustments);
        return $"host {Shown(host)}, client {Shown(client)} | erlaubt {Shown(erlaubt)}, vergeben {Shown(vergeben)}, closed {Shown(closed)}"
            + $" | top {top.transform.position.y}, saturation {colorAdjustments?.saturation.value}, geschafft {Shown(geschafft)}, timer {Shown(timer)}";
    }

    public void Do(string command)
    {
        // Splits at the first space only, so "name Ann Lee" gives the name "Ann Lee"; a bare
        // "name" clears the text, and unknown or blank commands do nothing.
        var words = command.Trim().Split(' ', 2);
        switch (words[0])
        {
            case "name": inputField.text = words.Length > 1 ? words[1] : ""; menu.NameEntered(); break;
            case "host": host.Click(); break;
            case "join": client.Click(); break;
            case "leave": menu.Disconnect(); break;
            case "buzz": buzzerButton.Click(); break;
            case "open": buzzer.Activate(); break;
            case "close": buzzer.Deactivate(); break;
        }
    }

    public static void Main()
    {
        var scene = new Scene();
        var commands = new ConcurrentQueue<string>();
        // Console.ReadLine blocks, so stdin is read on a pool thread into a thread-safe queue; the
        // task completes at end of input.
        var input = Task.Run(() => { for (string line; (line = Console.ReadLine()) != null;) commands.Enqueue(line); });
        string shown = null;
        var frameTime = Stopwatch.StartNew();
        while (true)
        {
            // The delta is the real time since the last frame, sleep included, so Invoke delays
            // elapse in wall-clock seconds.
            MonoBehaviour.Frame((float)frameTime.Elapsed.TotalSeconds);
            frameTime.Restart();
            var status = scene.Status();
            if (status != shown) Console.WriteLine(shown = status);
            // One command per frame, so behaviours added by one command get Awake and Start before
            // the next runs; the loop ends only once input has ended and the queue is drained.
            if (commands.TryDequeue(out var command)) scene.Do(command);
            else if (input.IsCompleted && commands.IsEmpty) break;
            Thread.Sleep(20);
        }
    }
}
