// Does the Unity editor's part: builds the scene, plays frames, clicks buttons by their text and
// prints the active objects.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
    /// <summary>
    /// Treats args[0] as the content path and each later argument as a button label to click in
    /// order, playing 60 frames after the start and after each click, then prints the tree under
    /// every active root.
    /// </summary>
    public static void Main(string[] args)
    {
        // Only creates the objects; BaseApplication's own Start, which loads the content, runs on
        // the first of the frames that follow.
        Start(args[0]);
        PlayerLoop.Run(60);
        foreach (string label in args.Skip(1))
        {
            if (!Click(label)) Console.WriteLine("No active button shows " + label);
            PlayerLoop.Run(60);
        }
        foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Print(root, "");
    }

    // The scene: a GameObject "Canvas" holding the Canvas and the BaseApplication.
    public static BaseApplication Start(string contentPath)
    {
        var canvas = new GameObject("Canvas");
        BaseApplication app = canvas.AddComponent<BaseApplication>();
        app.MainCanvas = canvas.AddComponent<Canvas>();
        app.ContentPath = contentPath;
        return app;
    }

    public static bool Click(string label)
    {
        // Picks the first active button whose first active Text at or below it reads the label
        // exactly, so a hidden button is never clicked.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.GetComponentInChildren<Text>()?.text == label);
        button?.onClick.Invoke();
        return button != null;
    }

    static void Print(Transform t, string indent)
    {
        var rt = (RectTransform)t;
        Text text = t.GetComponent<Text>();
        Graphic image = t.GetComponent<Image>();
        Console.WriteLine(indent + t.gameObject.name + (text != null ? " \"" + text.text + "\"" : "")
            + (image != null ? " " + image.color : "") + " " + rt.rect.size + " at " + rt.anchoredPosition);
        // Inactive children are skipped together with their whole subtree.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), indent + "  ");
    }
}
