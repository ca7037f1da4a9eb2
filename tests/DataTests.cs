/*
 * Checks what nodes and styles read from small content strings: each node's Url joins the names
 * under the root "/", a Style with no value gives the empty Color, 0 or Vector3.zero, and unknown
 * text keys or text style names change nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataTests
{
    [Fact]
    public void NodesReadFromContentHaveUrlsAndDefaultStyleValues()
    {
        Scene.Start("{name:'Root',menu:'SimpleListMenu',children:[{name:'A',menu:'SimpleListMenu',children:[{name:'B',menu:'StatiquePopup'}]}]}");
        DataNode root = Scene.List.CurrentData;
        DataNode b = root.Children[0].Children[0];
        Assert.Equal(new[] { "/", "/A", "/A/B" }, new[] { root.Url, root.Children[0].Url, b.Url });

        Style style = b.Behaviour.MainStyle;
        // B has no style object, so its Style wraps an empty JObject and every lookup finds null.
        Assert.False(style.InfoExist(SimpleListMenuStyle.SeparatorColor));
        Assert.Equal(new Color(), style.GetColor(SimpleListMenuStyle.SeparatorColor));
        Assert.Equal(0, style.GetInteger(StatiquePopupStyle.width));
        Assert.Equal(Vector3.zero, style.GetVec3(StatiquePopupStyle.position));
    }

    [Fact]
    public void UnknownTextsAndTextStylesChangeNothing()
    {
        Scene.Start("{name:'Root',menu:'SimpleListMenu'}");
        Assert.Equal("Missing", LanguageManager.GetValue("Missing"));
        Text text = new GameObject("Text").AddComponent<Text>();
        Style.ApplyOnText("Unknown", text);
        Assert.Equal(new Color(1, 1, 1, 1), text.color);
    }
}
