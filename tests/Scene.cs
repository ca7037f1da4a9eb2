using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The stand-in has one scene: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    /// <summary>
    /// Computed once when the class loads, in the date format the content's dispos use.
    /// </summary>
    public static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

    // Starts the program as the example does, on a content file with this root node, and plays a second.
    public static BaseApplication Start(string root, int frames = 60)
    {
        string path = Path.GetTempFileName();
        // The tests assert on these texts and on the red FicheTitle text style.
        File.WriteAllText(path, "{texts:{AvailableJalrobex:'Open today',Availability_Open:'Open',Availability_Close:'Closed',"
            + "Availability_Unavailable:'Unavailable'},textStyles:{FicheTitle:[1,0,0,1]},root:" + root + "}");
        return StartFile(path, frames);
    }

    public static BaseApplication StartFile(string path, int frames = 60)
    {
        Clear();
        BaseApplication app = Example.Start(path);
        PlayerLoop.Run(frames);
        return app;
    }

    public static void Clear()
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToList()) Object.Destroy(t.gameObject);
    }

    // A child shown by a popup, with today's availability.
    public static string Dispo(string name, string status) =>
        "{name:'" + name + "',menu:'StatiquePopup',modules:{dispos:{'" + Today + "':'" + status + "'}}}";

    /// <summary>
    /// Takes the last SimpleListMenu found, which the tests treat as the open list.
    /// </summary>
    public static SimpleListMenu List => Object.FindObjectsOfType<SimpleListMenu>().Last();

    // The texts the list shows, item names and separators, in order.
    public static string[] Shown(SimpleListMenu list) => Enumerable.Range(0, list.transform.childCount)
        .Select(list.transform.GetChild).Where(t => t.gameObject.activeSelf)
        .Select(t => t.GetComponentInChildren<Text>().text).ToArray();

    public static string Label(SimpleMenuItem item) => item.transform.Find("Dispo/Image/Text").GetComponent<Text>().text;
}
