// The start: loads the scene and runs its frames. Each argument is a time in seconds from the
// start: a tap then, or with :Name a click on that active button then. It runs until 3 s after
// the last one.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

var events = args.Select(a => a.Split(':')).Select(a => (time: float.Parse(a[0], CultureInfo.InvariantCulture), button: a.Length > 1 ? a[1] : null)).ToList();
float end = events.Select(e => e.time).DefaultIfEmpty(0).Max() + 3;
Scene.Load();
while (Engine.time <= end)
{
    var due = events.Where(e => e.time <= Engine.time + 0.001f).ToList();
    events.RemoveAll(due.Contains);
    foreach (var (_, name) in due.Where(e => e.button != null))
    {
        var button = GameObject.Find(name)?.GetComponent<Button>();
        Console.WriteLine(button == null ? "no active button " + name : "click: " + name);
        button?.onClick.Invoke();
    }
    Engine.Frame(due.Any(e => e.button == null));
}
