/*
 * Declares the style and data keys of a list menu and the menu itself, which shows the children of
 * a DataNode as items, slides in and out from the left and keeps per-node state in static
 * dictionaries shared by all instances. The expected order is Init, which binds the node, style
 * and parent and parks the panel 500 units to the left; then OnOpen, which starts CreateAllItems
 * and animates in while reapplying the saved scroll position until every item exists; and finally
 * OnClose, which saves the scroll position, animates out, removes the items and destroys the
 * object. A "dispo" button toggles hiding of items whose availability label reads closed or
 * unavailable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

// SimpleListMenuStyle :
// -> SimpleListMenu_background_color
// -> SimpleListMenu_separator_color
// -> SimpleListMenu_separator_textColor

public class SimpleListMenuStyle : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType()
    {
        return InfosEnum.EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "SimpleListMenu";
    }

    public override InfosEnum.MenuType GetMenuType()
    {
        return InfosEnum.MenuType.Main;
    }

    public SimpleListMenuStyle(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc, InfosEnum.Template.Jalrobex)
    {
    }

    /// <summary>
    /// Each static instance is a style key, identified by its name string, that Style lookups take,
    /// as in GetColor(BackgroundColor) in Init.
    /// </summary>
    public static SimpleListMenuStyle BackgroundColor = new SimpleListMenuStyle("SimpleListMenu_background_color", InfosEnum.InfosType.Color, "Couleur de fond");
    public static SimpleListMenuStyle SeparatorColor = new SimpleListMenuStyle("SimpleListMenu_separator_color", InfosEnum.InfosType.Color, "Couleur des séparateurs");
    public static SimpleListMenuStyle SeparatorTextColor = new SimpleListMenuStyle("SimpleListMenu_separator_textColor", InfosEnum.InfosType.Color, "Couleur du texte des séparateurs");
}

// SimpleListMenuData : aucun

public class SimpleListMenuData : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType()
    {
        return InfosEnum.EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "SimpleListMenu";
    }

    public override InfosEnum.MenuType GetMenuType()
    {
        return InfosEnum.MenuType.Main;
    }

    public SimpleListMenuData(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc, InfosEnum.Template.Jalrobex)
    {
    }
}

public class SimpleListMenu : BaseListBehavior, IMenu<SimpleListMenuStyle, SimpleListMenuData>
{
    /// <summary>
    /// Base height for rows; separators are given itemHeight / 1.5 = 40.
    /// </summary>
    protected const int itemHeight = 60;

    private Style _UsedStyle;
    public Button dispo;
    /// <summary>
    /// Set to false at the start of CreateAllItems and to true at its end; OnOpen keeps reapplying
    /// the scroll position until it turns true.
    /// </summary>
    protected bool mItemCreated;
    /// <summary>
    /// Toggled only by AvailableClicked, so every new instance starts unfiltered.
    /// </summary>
    private bool isFiltering = false;
    private SimpleMenuItem[] items;

    List<DataNode> nodeFiltered = new List<DataNode>();

    /*************************************************** IMENU ****************************************************/

    protected static Dictionary<DataNode, float> saveScrollPositionByData = new Dictionary<DataNode, float>();
    /// <summary>
    /// Clears remembered scroll positions for every node, across all instances.
    /// </summary>
    public static void ClearSavePosition()
    {
        saveScrollPositionByData.Clear();
    }

    /// <summary>
    /// Per-node filter flags, added as false the first time a node with the "dispos" module is
    /// shown; ResetSavePage prunes them together with savePagesByData.
    /// </summary>
    private static Dictionary<DataNode, bool> availableFiltersOn = new Dictionary<DataNode, bool>();
    private static Dictionary<DataNode, int> savePagesByData = new Dictionary<DataNode, int>();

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

    /// <summary>
    /// Calling Init again with the node already shown returns at once and keeps the current state.
    /// </summary>
    public virtual void Init(DataNode pDesc, Transform pParent, Style pStyle)
    {
        if (pDesc == CurrentData)
        {
            return;
        }

        _UsedStyle = pStyle;
        GetComponent<Image>().color = pStyle.GetColor(SimpleListMenuStyle.BackgroundColor);
        mCurrentItems.Clear();
        CurrentData = pDesc;
        RectTr = GetComponent<RectTransform>();

        RectTr.SetParent(pParent);
        // Equal offsets of -500 shift the whole panel left, off its normal place; OnOpen slides it
        // back to zero.
        RectTr.offsetMin = new Vector2(-500, 0);
        RectTr.offsetMax = new Vector2(-500, 0);
        RectTr.localScale = Vector3.one;

        nodeFiltered = FilterAndSortChildren(CurrentData);

        // The availability button is shown only for nodes whose behaviour has a "dispos" module.
        bool available = (CurrentData.Behaviour.ModulesNode["dispos"] != null);
        dispo.gameObject.SetActive(available);
        dispo.GetComponentInChildren<Text>(true).text = LanguageManager.GetValue("AvailableJalrobex");
        Style.ApplyOnText("FicheList_buttons", dispo.GetComponentInChildren<Text>(true));
        dispo.onClick.RemoveAllListeners();
        dispo.onClick.AddListener(AvailableClicked);



        AvailablityModule lModule;

        if (BaseApplication.GetModule(out lModule) && available)
        {
            bool lFilterIsUsefull = false;

            for (int i = 0; i < CurrentData.Children.Count; i++)
            {
                var availableData = lModule.GetAvailablity(CurrentData.Children[i]);
                if (availableData != null)
                {
                    // Status is looked up under today's date formatted as year-month-day, the same
                    // key used in the loops below.
                    if (availableData.statusByDate[System.DateTime.Now.ToString("yyyy-MM-dd")] == AvailablityModule.AvailabilityStatus.CLOSED)
                        lFilterIsUsefull = true;
                }
            }

            // The stored filter is applied only when at least one child is closed today and
            // filtering is currently on.
            if (lFilterIsUsefull && isFiltering)
            {
                if (!availableFiltersOn.ContainsKey(CurrentData))
                {
                    availableFiltersOn.Add(CurrentData, false);
                }
                if (availableFiltersOn[CurrentData])
                {
                    nodeFiltered.Clear();
                    for (int i = 0; i < CurrentData.Children.Count; i++)
                    {
                        var availableData = lModule.GetAvailablity(CurrentData.Children[i]);
                        if (availableData != null && availableData.statusByDate[System.DateTime.Now.ToString("yyyy-MM-dd")] == AvailablityModule.AvailabilityStatus.CLOSED)
                        {
                            nodeFiltered.Add(CurrentData.Children[i]);
                            continue;
                        }
                        Destroy(gameObject);
                    }
                }

                dispo.transform.Find("Block/dispoButtonON").gameObject.SetActive(false);
                dispo.transform.Find("Block/dispoButtonOff").gameObject.SetActive(true);

            }
        }


    }

    /// <summary>
    /// An empty url or "/" forgets all saved pages and filters. Otherwise, nodes are dropped when
    /// their Url has more '/'-separated parts than url: for url "a/b" (2 parts), "a/b/c" (3) is
    /// removed and "x/y" (2) is kept. Only nodes that are keys of savePagesByData are checked.
    /// </summary>
    public static void ResetSavePage(string url)
    {
        if (string.IsNullOrEmpty(url) || url == "/")
        {
            savePagesByData.Clear();
            availableFiltersOn.Clear();
        }
        else
        {
            List<DataNode> temp = new List<DataNode>();
            int lNumberOfAdress = url.Split('/').Length;
            foreach (DataNode node in savePagesByData.Keys)
            {
                if (node.Url.Split('/').Length > lNumberOfAdress)
                {
                    temp.Add(node);
                }
            }

            for (int i = 0; i < temp.Count; i++)
            {
                savePagesByData.Remove(temp[i]);
                availableFiltersOn.Remove(temp[i]);
            }

        }
    }

    protected virtual IEnumerator CreateAllItems()
    {
        // Repeats the button setup from Init, using the "Block/Text" label and the "FicheTitle"
        // text style.
        bool available = (CurrentData.Behaviour.ModulesNode["dispos"] != null);
        dispo.gameObject.SetActive(available);
        Text text = dispo.transform.Find("Block/Text").GetComponent<Text>();
        text.text = LanguageManager.GetValue("AvailableJalrobex");
        Style.ApplyOnText("FicheTitle", text);
        dispo.onClick.RemoveAllListeners();
        dispo.onClick.AddListener(AvailableClicked);

        AvailablityModule lModule;
        if (BaseApplication.GetModule(out lModule) && available)
        {
            if (!availableFiltersOn.ContainsKey(CurrentData))
            {
                availableFiltersOn.Add(CurrentData, false);
            }


            if (isFiltering)
            {
                // While filtering, nodeFiltered is rebuilt to hold only children whose status for
                // today is CLOSED.
                nodeFiltered.Clear();

                for (int i = 0; i < CurrentData.Children.Count; i++)
                {
                    var availableData = lModule.GetAvailablity(CurrentData.Children[i]);
                    if (availableData != null)
                    {
                        if (availableData.statusByDate[System.DateTime.Now.ToString("yyyy-MM-dd")] == AvailablityModule.AvailabilityStatus.CLOSED)
                            nodeFiltered.Add(CurrentData.Children[i]);
                    }
                }

            }

            // The ON and OFF indicators mirror the stored filter flag of this node.
            dispo.transform.Find("Block/dispoButtonON").gameObject.SetActive(availableFiltersOn[CurrentData]);
            dispo.transform.Find("Block/dispoButtonOff").gameObject.SetActive(!availableFiltersOn[CurrentData]);

            GameObject lMenuObj = BaseApplication.GetInstance().MenuMgr.gameObject;  // On considère que l'application ne supporte qu'un seul menu à la fois...

            // Moves the button out of the list into the menu manager's breadcrumb zone, as its
            // last child; OnClose destroys it from there.
            dispo.gameObject.transform.SetParent(lMenuObj.transform.Find("Menu/Tabs/Panel/BreadcrumbZone"));
            dispo.gameObject.transform.SetAsLastSibling();

        }




        mItemCreated = false;
        mCurrentItems.Clear();
        // Children come back grouped under pack names; a separator heads a group only if there is
        // more than one group, the group is not empty and its key is not "nopack".
        Dictionary<string, List<DataNode>> lDicData = FilterSortAndPackChildren(CurrentData);
        foreach (KeyValuePair<string, List<DataNode>> pair in lDicData)
        {
            if (lDicData.Keys.Count > 1 && pair.Value.Count > 0 && pair.Key != "nopack")
            {
                CreateSeparator(pair.Key);
            }
            foreach (DataNode child in pair.Value)
            {
                // A node that appears twice only logs a warning, so each node gets at most one
                // item.
                if (mCurrentItemsByData.ContainsKey(child))
                {
                    Debug.LogWarning("SimpleList : The same data is defined twice : " + child.Url);
                }
                else
                {
                    mCurrentItemsByData.Add(child, CreateItem(child, RectTr));
                    mCurrentItems.Add(mCurrentItemsByData[child]);
                    // Each item's OnOpen runs in a parallel group named after the current node.
                    CoroutineObject.StartCoroutineInParallel(CurrentData.Name, mCurrentItemsByData[child].OnOpen());
                }
                // Throttles creation: while more than 5 coroutines run in that group, waits a
                // frame before creating the next item.
                while (CoroutineObject.GetParallelCoroutine(CurrentData.Name) > 5)
                {
                    yield return null;
                }
            }
        }
        mItemCreated = true;
    }

    private void AvailableClicked()
    {
        // Each indicator flips from its own current activeInHierarchy, so the pair keeps opposite
        // states only if it started that way.
        dispo.transform.Find("Block/dispoButtonON").gameObject.SetActive(!dispo.transform.Find("Block/dispoButtonON").gameObject.activeInHierarchy);
        dispo.transform.Find("Block/dispoButtonOff").gameObject.SetActive(!dispo.transform.Find("Block/dispoButtonOff").gameObject.activeInHierarchy);



        isFiltering = !isFiltering;

        if (isFiltering)
        {
            // Finds every SimpleMenuItem currently in the scene, not only this list's items, and
            // keeps the array so the next click can re-show the same set.
            items = GameObject.FindObjectsOfType<SimpleMenuItem>();
            foreach (SimpleMenuItem item in items)
            {
                string value = item.GetComponent<RectTransform>().Find("Dispo/Image/Text").GetComponent<Text>().text;
                // Items are matched by their displayed "Dispo/Image/Text" label against the
                // localized closed and unavailable strings.
                if (value == LanguageManager.GetValue("Availability_Close") || value == LanguageManager.GetValue("Availability_Unavailable"))
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            foreach (SimpleMenuItem item in items)
            {
                item.gameObject.SetActive(true);
            }
        }
    }

    private void CreateSeparator(string pName)
    {
        GameObject separator = GameObject.Instantiate(Resources.Load<GameObject>("Separator"));
        separator.transform.SetParent(transform);
        separator.transform.localScale = Vector3.one;
        // Keeps the prefab width and sets the height to 40.
        separator.GetComponent<RectTransform>().sizeDelta = new Vector2(separator.GetComponent<RectTransform>().sizeDelta.x, itemHeight / 1.5f);
        separator.GetComponentInChildren<Text>().text = pName;
        // Dark grey is the default, replaced by the style's colours only when those keys exist.
        separator.GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 1);
        if (_UsedStyle.InfoExist(SimpleListMenuStyle.SeparatorColor))
        {
            separator.GetComponent<Image>().color = _UsedStyle.GetColor(SimpleListMenuStyle.SeparatorColor);
        }
        if (_UsedStyle.InfoExist(SimpleListMenuStyle.SeparatorTextColor))
        {
            separator.GetComponentInChildren<Text>().color = _UsedStyle.GetColor(SimpleListMenuStyle.SeparatorTextColor);
        }
    }

    /// <summary>
    /// Items in creation order; mCurrentItemsByData maps each node to its item so Select can find
    /// it.
    /// </summary>
    protected List<IMenu<InfosEnum, InfosEnum>> mCurrentItems = new List<IMenu<InfosEnum, InfosEnum>>();
    protected Dictionary<DataNode, IMenu<InfosEnum, InfosEnum>> mCurrentItemsByData = new Dictionary<DataNode, IMenu<InfosEnum, InfosEnum>>();

    public virtual IEnumerator OnClose()
    {
        Destroy(dispo.gameObject);
        StopCoroutine(CreateAllItems());
        Deselect(CurrentData);
        try
        {
            // Saves the position only for nodes OnOpen has already registered; the empty catch
            // skips the save when there is no parent ScrollRect.
            if (saveScrollPositionByData.ContainsKey(CurrentData))
            {
                saveScrollPositionByData[CurrentData] = GetComponentInParent<ScrollRect>().verticalNormalizedPosition;
            }
        }
        catch
        {

        }

        float startTime = Time.time;
        float animationSpeed = 0.2f;
        float time = 0;
        while (time < 1)
        {
            time = (Time.time - startTime) / animationSpeed;
            // Mirror of the OnOpen slide: over 0.2 s the offsets move from 0 to -500.
            RectTr.offsetMin = Vector2.Lerp(Vector2.zero, new Vector2(-500, 0), time);
            RectTr.offsetMax = Vector2.Lerp(Vector2.zero, new Vector2(-500, 0), time);
            yield return null;
        }
        RectTr.offsetMin = new Vector2(-500, 0);
        RectTr.offsetMax = new Vector2(-500, 0);

        for (int i = 0; i < mCurrentItems.Count; i++)
        {
            StopCoroutine(mCurrentItems[i].OnOpen());
            RemoveItem(mCurrentItems[i]);
        }
        mCurrentItems.Clear();

        // Waits a frame after removing the items, then destroys the menu itself.
        yield return null;
        Destroy(gameObject);
    }

    public virtual IEnumerator OnOpen()
    {
        // Item creation runs alongside the slide-in animation, not before it.
        StartCoroutine(CreateAllItems());

        if (!saveScrollPositionByData.ContainsKey(CurrentData))
        {
            // A node seen for the first time starts at 1, the top of a vertical ScrollRect.
            saveScrollPositionByData.Add(CurrentData, 1);
        }

        float startTime = Time.time;
        float animationSpeed = 0.2f;
        float time = 0;
        while (time < 1)
        {
            time = (Time.time - startTime) / animationSpeed;
            RectTr.offsetMin = Vector2.Lerp(new Vector2(-500, 0), Vector2.zero, time);
            RectTr.offsetMax = Vector2.Lerp(new Vector2(-500, 0), Vector2.zero, time);
            // The layout is rebuilt every frame and the saved position reapplied, so the view
            // stays in place while content is still being added.
            LayoutRebuilder.ForceRebuildLayoutImmediate(RectTr.parent as RectTransform);
            try
            {
                GetComponentInParent<ScrollRect>().verticalNormalizedPosition = saveScrollPositionByData[CurrentData];
            }
            catch
            {

            }
            yield return null;
        }
        // Keeps holding the position after the slide ends until CreateAllItems has finished.
        while (!mItemCreated)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(RectTr.parent as RectTransform);
            try
            {
                GetComponentInParent<ScrollRect>().verticalNormalizedPosition = saveScrollPositionByData[CurrentData];
            }
            catch
            {

            }
            yield return null;
        }
        RectTr.offsetMin = Vector2.zero;
        RectTr.offsetMax = Vector2.zero;
        LayoutRebuilder.ForceRebuildLayoutImmediate(RectTr.parent as RectTransform);
        try
        {
            GetComponentInParent<ScrollRect>().verticalNormalizedPosition = saveScrollPositionByData[CurrentData];
        }
        catch
        {

        }
    }

    /// <summary>
    /// Deselects every other item, selects the matching one, then scrolls it into view. Worked
    /// example: view 800, list 2000, item anchored y -600 and height 60 (×4 = 240) give sizeMax
    /// 1200, position 2000 - 600 - 800 + 120 = 720, and a normalized position of 0.6.
    /// </summary>
    public virtual void Select(DataNode pNode)
    {
        if (mCurrentItemsByData.ContainsKey(pNode))
        {
            IMenu<InfosEnum, InfosEnum> lSelected = mCurrentItemsByData[pNode];
            IMenu<InfosEnum, InfosEnum> lItemToSelect = null;

            for (int i = 0; i < mCurrentItems.Count; i++)
            {
                if (mCurrentItems[i] == lSelected)
                {
                    lItemToSelect = mCurrentItems[i];
                }
                else
                {
                    mCurrentItems[i].Deselect(pNode);
                }
            }

            if (lItemToSelect != null)
            {
                lItemToSelect.Select(pNode);
            }

            if (lSelected != null)
            {
                // The layouts are rebuilt first so the sizes and positions read below are up to
                // date.
                LayoutRebuilder.ForceRebuildLayoutImmediate(RectTr);
                LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponentInParent<ScrollRect>().GetComponent<RectTransform>());
                try
                {
                    float lViewHeight = (GetComponentInParent<ScrollRect>().transform as RectTransform).rect.size.y;
                    float lItemAnchoredPositionY = lSelected.RectTr.anchoredPosition.y;
                    float lItemHeight = lSelected.RectTr.rect.size.y * 4;
                    float lTotalHeight = RectTr.rect.size.y;
                    float lSizeMax = RectTr.rect.size.y - lViewHeight;
                    float lPosInCanvas = lTotalHeight + lItemAnchoredPositionY - lViewHeight + (lItemHeight / 2);
                    GetComponentInParent<ScrollRect>().verticalNormalizedPosition = lPosInCanvas / lSizeMax;
                }
                catch
                {

                }
            }
        }
    }
    /// <summary>
    /// pNode is not used: every item is deselected with its own CurrentData.
    /// </summary>
    public void Deselect(DataNode pNode)
    {
        for (int i = 0; i < mCurrentItems.Count; i++)
        {
            mCurrentItems[i].Deselect(mCurrentItems[i].CurrentData);
        }
    }
}
