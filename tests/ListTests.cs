/*
 * Checks SimpleListMenu over whole runs of the program: its slide-in, the children it lists under
 * pack separators, today's availability labels and filter button, selection with scrolling, and
 * the scroll position kept per node; the last test counts CoroutineObject's parallel routines.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ListTests
{
    [Fact]
    public void ListSlidesInShowingItsChildrenSortedAndPacked()
    {
        // x names no menu and is dropped; by name the rest run a(P2), b(P1), c, d(P1), and
        // grouping in that order gives P2:[a], P1:[b,d], then c with no pack and no separator.
        Scene.Start("{name:'Root',menu:'SimpleListMenu',style:{SimpleListMenu_background_color:[0,0,1,1],SimpleListMenu_separator_color:[0,1,0,1]},"
            + "children:[{name:'d',menu:'StatiquePopup',pack:'P1'},{name:'c',menu:'StatiquePopup'},{name:'x'},"
            + "{name:'b',menu:'StatiquePopup',pack:'P1'},{name:'a',menu:'SimpleListMenu',pack:'P2'}]}", 1);
        SimpleListMenu list = Scene.List;
        // With one starting frame the list is caught at -500; six frames on it is about halfway,
        // and after thirteen in all it rests at 0.
        Assert.Equal(-500, list.RectTr.offsetMin.x);
        PlayerLoop.Run(6);
        Assert.InRange(list.RectTr.offsetMin.x, -251, -249);
        PlayerLoop.Run(7);
        Assert.Equal(0, list.RectTr.offsetMin.x);

        Assert.Equal(new Color(0, 0, 1, 1), list.GetComponent<Image>().color);
        Assert.Equal(new[] { "P2", "a", "P1", "b", "d", "c" }, Scene.Shown(list));
        Transform separator = list.transform.GetChild(1);
        Assert.Equal(new Color(0, 1, 0, 1), separator.GetComponent<Image>().color);
        Assert.Equal(new Color(1, 1, 1, 1), separator.GetComponentInChildren<Text>().color);
        // No node has a dispos module, so the availability button stays hidden.
        Assert.False(list.dispo.gameObject.activeSelf);
    }

    [Fact]
    public void ItemsShowTodaysAvailability()
    {
        // By name: a, b and c show the content's text for today's status; d's only date is not
        // today and e has no module, so both are blank.
        Scene.Start("{name:'Root',menu:'SimpleListMenu',children:[" + Scene.Dispo("a", "OPEN") + "," + Scene.Dispo("b", "CLOSED") + ","
            + Scene.Dispo("c", "UNAVAILABLE") + ",{name:'d',menu:'StatiquePopup',modules:{dispos:{'2000-01-01':'OPEN'}}},{name:'e',menu:'StatiquePopup'}]}");
        string[] labels = Object.FindObjectsOfType<SimpleMenuItem>().OrderBy(i => i.CurrentData.Name).Select(Scene.Label).ToArray();
        Assert.Equal(new[] { "Open", "Closed", "Unavailable", "", "" }, labels);
    }

    [Fact]
    public void DispoButtonHidesWhatIsClosedOrUnavailable()
    {
        // The root has a status for today, so its list shows the availability button in
        // BreadcrumbZone, with red text, the content's only text style.
        Scene.Start("{name:'Root',menu:'SimpleListMenu',modules:{dispos:{'" + Scene.Today + "':'OPEN'}},children:["
            + Scene.Dispo("a", "OPEN") + "," + Scene.Dispo("b", "CLOSED") + "," + Scene.Dispo("c", "UNAVAILABLE") + "]}");
        SimpleListMenu list = Scene.List;
        Transform on = list.dispo.transform.Find("Block/dispoButtonON"), off = list.dispo.transform.Find("Block/dispoButtonOff");
        Assert.Equal("BreadcrumbZone", list.dispo.transform.parent.gameObject.name);
        Assert.True(list.dispo.gameObject.activeInHierarchy);
        Assert.Equal(new Color(1, 0, 0, 1), list.dispo.transform.Find("Block/Text").GetComponent<Text>().color);
        Assert.False(on.gameObject.activeSelf);

        // The first click on this AvailableJalrobex text keeps only the OPEN child and swaps the
        // ON image in for Off; the second brings all three back.
        Assert.True(Example.Click("Open today"));
        Assert.Equal(new[] { "a" }, Scene.Shown(list));
        Assert.True(on.gameObject.activeSelf);
        Assert.False(off.gameObject.activeSelf);

        Example.Click("Open today");
        Assert.Equal(new[] { "a", "b", "c" }, Scene.Shown(list));
        Assert.True(off.gameObject.activeSelf);
    }

    [Fact]
    public void SelectHighlightsAndScrollsToOneItem()
    {
        Scene.Start("{name:'Root',menu:'SimpleListMenu',children:[{name:'a',menu:'StatiquePopup'},{name:'b',menu:'StatiquePopup'},{name:'c',menu:'StatiquePopup'}]}");
        SimpleListMenu list = Scene.List;
        SimpleMenuItem[] items = Object.FindObjectsOfType<SimpleMenuItem>();
        ScrollRect scroll = list.GetComponentInParent<ScrollRect>();
        // Only the last item selected stays selected and recoloured, and the view moves down, as a
        // lower verticalNormalizedPosition means.
        list.Select(items[0].CurrentData);
        float firstPosition = scroll.verticalNormalizedPosition;
        list.Select(items[2].CurrentData);
        Assert.Equal(new[] { false, false, true }, items.Select(i => i.IsSelected));
        Assert.NotEqual(items[0].GetComponent<Image>().color, items[2].GetComponent<Image>().color);
        Assert.True(scroll.verticalNormalizedPosition < firstPosition);

        list.Deselect(items[2].CurrentData);
        Assert.DoesNotContain(true, items.Select(i => i.IsSelected));
        Assert.Equal(items[0].GetComponent<Image>().color, items[2].GetComponent<Image>().color);
    }

    [Fact]
    public void ClosedListKeepsItsScrollPositionForItsNode()
    {
        BaseApplication app = Scene.Start("{name:'Root',menu:'SimpleListMenu',children:[{name:'Sub',menu:'SimpleListMenu',children:[{name:'s',menu:'StatiquePopup'}]}]}");
        SimpleListMenu root = Scene.List;
        DataNode rootNode = root.CurrentData;
        ScrollRect scroll = root.GetComponentInParent<ScrollRect>();
        scroll.verticalNormalizedPosition = 0.3f;

        Example.Click("Sub");
        // Opening Sub slides the root list out, halfway after six frames and destroyed after
        // sixteen, which Unity's == null reports.
        PlayerLoop.Run(6);
        Assert.InRange(root.RectTr.offsetMin.x, -251, -249);
        PlayerLoop.Run(10);
        Assert.True(root == null);
        Assert.Equal("/Sub", Scene.List.CurrentData.Url);
        Assert.Equal(new[] { "s" }, Object.FindObjectsOfType<SimpleMenuItem>().Select(i => i.CurrentData.Name));

        // Reopening the root node brings back 0.3; once saved positions are cleared it starts at
        // the top, 1.
        app.MenuMgr.Open(rootNode);
        PlayerLoop.Run(20);
        Assert.Equal(0.3f, scroll.verticalNormalizedPosition);

        SimpleListMenu.ClearSavePosition();
        app.MenuMgr.Open(rootNode);
        PlayerLoop.Run(20);
        Assert.Equal(1, scroll.verticalNormalizedPosition);
    }

    [Fact]
    public void CoroutineObjectCountsRoutinesStillRunning()
    {
        // Frames(0) ends at once, leaving two; Frames(1) ends after one frame and Frames(3) after
        // three in all.
        CoroutineObject.StartCoroutineInParallel("count", Frames(1));
        CoroutineObject.StartCoroutineInParallel("count", Frames(3));
        CoroutineObject.StartCoroutineInParallel("count", Frames(0));
        Assert.Equal(2, CoroutineObject.GetParallelCoroutine("count"));
        PlayerLoop.Run(1);
        Assert.Equal(1, CoroutineObject.GetParallelCoroutine("count"));
        PlayerLoop.Run(2);
        Assert.Equal(0, CoroutineObject.GetParallelCoroutine("count"));
    }

    static IEnumerator Frames(int count)
    {
        for (int i = 0; i < count; i++) yield return null;
    }
}
