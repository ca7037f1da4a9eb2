/*
 * Defines the style and data keys for a static popup, plus the UI component that builds it. Init
 * stretches the component's RectTransform to screen size under the main canvas and stores the
 * given node. It then creates a child "HtmlPart" image with a translucent black fill. That image's
 * size and offset come from the node's main style, read through the width, height and position
 * keys. Closing runs through a coroutine that waits one frame before destroying the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// StatiquePopupStyle :
// -> StatiquePopup_width
// -> StatiquePopup_height

public class StatiquePopupStyle : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType()
    {
        return InfosEnum.EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "StatiquePopup";
    }

    public override InfosEnum.MenuType GetMenuType()
    {
        return InfosEnum.MenuType.Popup;
    }

    public StatiquePopupStyle(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc, InfosEnum.Template.Jalrobex)
    {
    }

    /// <summary>
    /// Width and height are read as integers and become the HtmlPart's size in pixels.
    /// </summary>
    public static StatiquePopupStyle width = new StatiquePopupStyle("StatiquePopup_width", InfosEnum.InfosType.Integer, "largeur de la popup");
    public static StatiquePopupStyle height = new StatiquePopupStyle("StatiquePopup_height", InfosEnum.InfosType.Integer, "Hauteur de la popup");
    public static StatiquePopupStyle position = new StatiquePopupStyle("StatiquePopup_position", InfosEnum.InfosType.Vector3, "position de la popup");
}

// StatiquePopupData :
// -> html

public class StatiquePopupData : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType()
    {
        return InfosEnum.EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "StatiquePopup";
    }

    public override InfosEnum.MenuType GetMenuType()
    {
        return InfosEnum.MenuType.Popup;
    }

    public StatiquePopupData(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc, InfosEnum.Template.Jalrobex)
    {
    }

    public static StatiquePopupData HTML = new StatiquePopupData("html", InfosEnum.InfosType.String, "texte html servant à générer le html");
}

public class StatiquePopup : MonoBehaviour, IMenu<StatiquePopupStyle, StatiquePopupData>
{
    /// <summary>
    /// Pixel size of the HtmlPart, filled in by Init; it stays zero until Init has run.
    /// </summary>
    Vector2 size = Vector2.zero;

    public RectTransform RectTr
    {
        get; set;
    }

    public DataNode CurrentData
    {
        get;
        set;
    }

    public bool IsSelected
    {
        get;
        set;
    }

    public bool IsPopup
    {
        get
        {
            return true;
        }
    }

    public void Select(DataNode pNode)
    {

    }

    public void Deselect(DataNode pNode)
    {

    }

    public void Init(DataNode pDesc, Transform pParent, Style pStyle)
    {
        RectTr = GetComponent<RectTransform>();
        // The popup is always placed under the application's main canvas.
        RectTr.transform.SetParent(BaseApplication.GetInstance().MainCanvas.transform);
        // Offsets are cleared so the rect matches its anchors. The two size calls then set it to
        // exactly the screen's pixel width and height.
        RectTr.offsetMin = Vector2.zero;
        RectTr.offsetMax = Vector2.zero;
        RectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
        RectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);

        CurrentData = pDesc;

        {
            GameObject lHtmlPart = new GameObject("HtmlPart");
            lHtmlPart.transform.SetParent(RectTr);
            Image lImage = lHtmlPart.AddComponent<Image>();
            lImage.color = new Color(0, 0, 0, 0.3f);

            // The style comes from the node just stored, so CurrentData must be assigned before
            // this block.
            Style lStyle = CurrentData.Behaviour.MainStyle;
            size = new Vector2(lStyle.GetInteger(StatiquePopupStyle.width), lStyle.GetInteger(StatiquePopupStyle.height));

            // Anchors and pivot sit at the top-left corner, so position offsets from there. For
            // example, (20, -40, 0) places the panel 20 px right of and 40 px below the overlay's
            // top-left corner.
            lImage.rectTransform.anchorMin = new Vector2(0, 1);
            lImage.rectTransform.anchorMax = new Vector2(0, 1);
            lImage.rectTransform.pivot = new Vector2(0, 1);
            lImage.rectTransform.offsetMin = Vector2.zero;
            lImage.rectTransform.offsetMax = Vector2.zero;


            lImage.rectTransform.anchoredPosition3D = lStyle.GetVec3(StatiquePopupStyle.position);
            lImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
            lImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        }

    }

    private void HtmlCreator_OnClose(object sender, System.EventArgs e)
    {
        // Destruction is deferred to a coroutine rather than done inside the event handler itself.
        StartCoroutine(OnClose());
    }

    public IEnumerator OnClose()
    {
        // Yielding once lets the current frame finish before the object is destroyed.
        yield return null;
        try
        {
            Destroy(gameObject);
        }
        catch
        {

        }
    }

    public IEnumerator OnOpen()
    {
        // Opening has no delay or animation; the coroutine ends immediately.
        yield break;
    }
}
