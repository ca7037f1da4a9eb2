/*
 * Checks Paging, the row of page chips built under a ScrollRect: their labels, sizes following the
 * horizontal scroll, moving to a clicked page with the BeforeGoto and AfterGoto calls around it,
 * and the shortened row past eleven pages.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PagingTests
{
    readonly List<int> log = new List<int>();
    readonly Sprite chip = new Sprite();
    ScrollRect scroll;

    /// <summary>
    /// Each call clears the scene and logs BeforeGoto's page and -1 for AfterGoto into the shared
    /// log.
    /// </summary>
    Paging Pages(int count)
    {
        Scene.Clear();
        scroll = new GameObject("View").AddComponent<ScrollRect>();
        Paging paging = new GameObject("Paging").AddComponent<Paging>();
        paging.BeforeGoto = page => log.Add(page);
        paging.AfterGoto = () => log.Add(-1);
        paging.SetPages((RectTransform)scroll.transform, scroll, count, chip, new Color(0, 1, 0, 1));
        return paging;
    }

    static Transform[] Chips(Paging paging) => Enumerable.Range(0, paging.transform.childCount).Select(paging.transform.GetChild).ToArray();
    static Vector2 Size(Transform chip) => ((RectTransform)chip).rect.size;
    static string[] Shown(Paging paging) =>
        Chips(paging).Where(c => c.gameObject.activeSelf).Select(c => c.GetComponentInChildren<Text>()?.text ?? "...").ToArray();

    [Fact]
    public void ChipsFollowTheScrollAndGoToTheirPage()
    {
        Paging paging = Pages(5);
        Transform[] chips = Chips(paging);
        Assert.Same(scroll.transform, paging.transform.parent);
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Shown(paging));
        Image deco = chips[0].Find("Deco").GetComponent<Image>();
        Assert.Same(chip, deco.sprite);
        Assert.Equal(new Color(0, 1, 0, 1), deco.color);
        Assert.Equal(new[] { new Vector2(30, 60), new Vector2(20, 40), new Vector2(20, 40) }, chips.Take(3).Select(Size));

        // With five pages the chips sit at 0, 0.25, 0.5, 0.75 and 1; 0.125 lies halfway between
        // the first two, so both are halfway between the current size 30x60 and the normal 20x40.
        scroll.normalizedPosition = new Vector2(0.125f, 0);
        PlayerLoop.Run(1);
        Assert.Equal(new[] { new Vector2(25, 50), new Vector2(25, 50), new Vector2(20, 40) }, chips.Take(3).Select(Size));

        chips[2].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { 2 }, log);
        PlayerLoop.Run(20);
        Assert.Equal(0.5f, scroll.normalizedPosition.x);
        Assert.Equal(new[] { 2, -1 }, log);
        Assert.Equal(new Vector2(30, 60), Size(chips[2]));
    }

    [Fact]
    public void PastElevenPagesOnlyChipsAroundThePageShowWithDots()
    {
        Paging paging = Pages(15);
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "...", "11", "12", "13", "14", "15" }, Shown(paging));

        // Only the first move is logged, as 7, the zero-based index of the page labelled 8; the
        // call made during that move adds nothing, and the row then centres on 8.
        paging.GoToPage(8);
        paging.GoToPage(2);
        PlayerLoop.Run(20);
        Assert.Equal(new[] { 7, -1 }, log);
        Assert.Equal(new[] { "1", "...", "6", "7", "8", "9", "10", "...", "15" }, Shown(paging));
    }

    [Fact]
    public void FewerThanTwoPagesDestroyTheIndicator()
    {
        // Unity's == null is true for the destroyed Paging.
        Assert.True(Pages(1) == null);
    }
}
