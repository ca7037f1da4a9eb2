/*
 * Loads the content file named by ContentPath when Unity calls Start, hands its texts and text
 * styles to LanguageManager and Style, registers the availability module, then puts a MenuManager
 * under the canvas and opens the root node. ContentPath and MainCanvas must be set before that
 * first frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

// The start of the program, on the scene's canvas: reads the content and opens its root node.
public class BaseApplication : MonoBehaviour
{
    public Canvas MainCanvas;
    public string ContentPath;
    public MenuManager MenuMgr;

    private static BaseApplication sInstance;
    private List<object> mModules = new List<object>();

    public static BaseApplication GetInstance()
    {
        return sInstance;
    }

    public static bool GetModule<T>(out T pModule)
    {
        // Gives the first registered module of type T, or false when none is registered.
        pModule = sInstance.mModules.OfType<T>().FirstOrDefault();
        return pModule != null;
    }

    void Start()
    {
        sInstance = this;
        JObject lContent = JObject.Parse(File.ReadAllText(ContentPath));
        LanguageManager.Texts = (JObject)lContent["texts"];
        Style.TextStyles = (JObject)lContent["textStyles"];
        mModules.Add(new AvailablityModule());
        MenuMgr = Instantiate(Resources.Load<GameObject>("MenuManager")).GetComponent<MenuManager>();
        MenuMgr.transform.SetParent(MainCanvas.transform);
        MenuMgr.Open(new DataNode((JObject)lContent["root"]));
    }
}
