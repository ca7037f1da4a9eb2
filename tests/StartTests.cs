/*
 * Starts the program on the sample content and on a small content string, checking where the root
 * list and a popup are placed and that opening another node removes the popup.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests
{
    [Fact]
    public void StartShowsTheSampleRootListInMenuArea()
    {
        // Goes up from the build output to the sample content.json under src.
        BaseApplication app = Scene.StartFile(Path.Combine(AppContext.BaseDirectory, "../../../../src/StreamingAssets/content.json"));
        Assert.Same(app.MainCanvas.transform, app.MenuMgr.transform.parent);
        SimpleListMenu list = Scene.List;
        Assert.Same(app.MenuMgr.MenuArea, list.transform.parent);
        Assert.Equal(new[] { "Visits", "Castle", "Museum", "Contact", "Food", "Restaurant" }, Scene.Shown(list));
    }

    [Fact]
    public void PopupOpensOverTheCanvasUntilAnotherNodeOpens()
    {
        BaseApplication app = Scene.Start("{name:'Root',menu:'SimpleListMenu',children:[{name:'Sub',menu:'SimpleListMenu'},"
            + "{name:'Pop',menu:'StatiquePopup',style:{StatiquePopup_width:300,StatiquePopup_height:200,StatiquePopup_position:[10,-20,0]}}]}");
        Example.Click("Pop");
        PlayerLoop.Run(1);
        StatiquePopup popup = Object.FindObjectsOfType<StatiquePopup>().Single();
        Assert.Same(app.MainCanvas.transform, popup.transform.parent);
        // The popup covers the whole 1920x1080 canvas, while HtmlPart takes its size and position
        // from the node's style under a translucent black background.
        Assert.Equal(new Vector2(1920, 1080), popup.RectTr.rect.size);
        var html = (RectTransform)popup.transform.Find("HtmlPart");
        Assert.Equal(new Vector2(300, 200), html.rect.size);
        Assert.Equal(new Vector2(10, -20), html.anchoredPosition);
        Assert.Equal(new Color(0, 0, 0, 0.3f), html.GetComponent<Image>().color);
        Assert.True(Object.FindObjectsOfType<SimpleMenuItem>().Single(i => i.CurrentData.Name == "Pop").IsSelected);

        // Opening Sub removes the popup within two frames.
        Example.Click("Sub");
        PlayerLoop.Run(2);
        Assert.True(popup == null);
    }
}
