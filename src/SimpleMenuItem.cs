/*
 * A list item that shows its node's name and today's availability label and, when its Button is
 * clicked, opens that node through the application's MenuManager. Init must run before OnOpen,
 * which reads CurrentData; selection only tints the item's own Image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// An item of a list: shows its node's name and today's availability, and opens the node when clicked.
public class SimpleMenuItem : MonoBehaviour, IMenu<InfosEnum, InfosEnum>
{
    /// <summary>
    /// Indexed by the AvailabilityStatus value, so its order must follow the enum's; each entry is
    /// a key looked up in LanguageManager.
    /// </summary>
    private static readonly string[] AvailabilityTexts = { "Availability_Open", "Availability_Close", "Availability_Unavailable" };
    private static readonly Color SelectedColor = new Color(0.8f, 0.8f, 0.8f, 1);
    private static readonly Color DeselectedColor = new Color(1, 1, 1, 1);

    public DataNode CurrentData
    {
        get;
        set;
    }

    public RectTransform RectTr
    {
        get; set;
    }

    public bool IsPopup
    {
        get
        {
            return false;
        }
    }

    public bool IsSelected
    {
        get;
        set;
    }

    public void Init(DataNode pDesc, Transform pParent, Style pStyle)
    {
        CurrentData = pDesc;
        RectTr = GetComponent<RectTransform>();
        RectTr.SetParent(pParent);
        RectTr.localScale = Vector3.one;
        transform.Find("Text").GetComponent<Text>().text = pDesc.Name;
        // The listener reads CurrentData at click time, and each call of Init adds one more
        // listener.
        GetComponent<Button>().onClick.AddListener(() => BaseApplication.GetInstance().MenuMgr.Open(CurrentData));
    }

    public IEnumerator OnOpen()
    {
        string lLabel = "";
        AvailablityModule lModule;
        if (BaseApplication.GetModule(out lModule))
        {
            var availableData = lModule.GetAvailablity(CurrentData);
            AvailablityModule.AvailabilityStatus lStatus;
            // Today's local date in yyyy-MM-dd form is the key; no dispos module, or no entry for
            // today, leaves the label empty.
            if (availableData != null && availableData.statusByDate.TryGetValue(System.DateTime.Now.ToString("yyyy-MM-dd"), out lStatus))
            {
                lLabel = LanguageManager.GetValue(AvailabilityTexts[(int)lStatus]);
            }
        }
        transform.Find("Dispo/Image/Text").GetComponent<Text>().text = lLabel;
        yield break;
    }

    public IEnumerator OnClose()
    {
        yield break;
    }

    public void Select(DataNode pNode)
    {
        IsSelected = true;
        GetComponent<Image>().color = SelectedColor;
    }

    public void Deselect(DataNode pNode)
    {
        IsSelected = false;
        GetComponent<Image>().color = DeselectedColor;
    }
}
