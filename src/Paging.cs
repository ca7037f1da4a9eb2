/*
 * Draws a row of numbered page buttons along the bottom of a horizontally scrolling view and keeps
 * them in step with the ScrollRect's horizontal normalized position. SetPages must run first: it
 * docks the bar, builds one button per page and sets isInit, which lets Update start polling the
 * scroll position. Each change of position reruns UpdatePageView, which resizes the buttons and,
 * past 11 pages, hides some of them and places two dot markers. A button click goes through
 * GoToPage, which calls BeforeGoto, animates the scroll in GotoAnimation and calls AfterGoto once
 * the animation ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using System;

public class Paging : MonoBehaviour
{
    public RectTransform View;
    public ScrollRect Scroll;
    bool isInit;
    /// <summary>
    /// Height in pixels of the bar docked along the bottom edge of the view.
    /// </summary>
    int mButtonsZoneHeight = 80;
    /// <summary>
    /// Button size at rest; UpdatePageView blends between this and the selected size below.
    /// </summary>
    Vector2 mButtonsSize = new Vector2(20, 40);
    Vector2 mButtonsSize_selected = new Vector2(30, 60);

    public Action<int> BeforeGoto;
    public Action AfterGoto;

    List<Button> mButtons = new List<Button>();

    Transform dot1;
    Transform dot2;

    public void SetPages(RectTransform pView, ScrollRect pScroll, int pagesCount, Sprite pChip, Color pChipColor)
    {
        View = pView;
        Scroll = pScroll;
        transform.SetParent(pView);
        RectTransform lRect = (RectTransform)transform;
        // These anchors stretch the bar across the full width of the view's bottom edge, with its
        // pivot on that edge; the height is then set to mButtonsZoneHeight.
        lRect.anchorMin = Vector2.zero;
        lRect.anchorMax = new Vector2(1, 0);
        lRect.pivot = new Vector2(0.5f, 0);
        lRect.anchoredPosition3D = Vector3.zero;
        lRect.offsetMax = Vector2.zero;
        lRect.offsetMin = Vector2.zero;
        lRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mButtonsZoneHeight);
        nbPages = pagesCount;
        // With 0 or 1 page no bar is needed, so the object is destroyed.
        if (nbPages < 2)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(true);

            for (int i = 0; i < nbPages; i++)
            {
                GameObject lButtonGO = Instantiate(Resources.Load<GameObject>("Page"));
                lButtonGO.transform.Find("Deco").GetComponent<Image>().sprite = pChip;
                lButtonGO.transform.Find("Deco").GetComponent<Image>().color = pChipColor;
                lButtonGO.GetComponentInChildren<Text>().text = (i + 1).ToString();
                lButtonGO.transform.SetParent(transform);
                Button lButton = lButtonGO.GetComponent<Button>();
                mButtons.Add(lButton);
                // A copy made on each iteration, so each listener captures its own 1-based page
                // number rather than the shared loop variable.
                int lPage = i + 1;
                lButton.onClick.AddListener(() => GoToPage(lPage));
                // Beyond 11 pages every button starts hidden; UpdateDotWhenTooMuchPages then
                // chooses which ones to show.
                lButtonGO.SetActive(nbPages <= 11);
            }
            isInit = true;
        }

        // Two dot markers, created hidden, stand in for the runs of hidden buttons.
        if (mButtons.Count > 11)
        {
            dot1 = Instantiate(Resources.Load<GameObject>("Dots")).transform;
            dot1.gameObject.SetActive(false);
            dot1.SetParent(transform);
            dot2 = Instantiate(Resources.Load<GameObject>("Dots")).transform;
            dot2.gameObject.SetActive(false);
            dot2.SetParent(transform);
        }
        UpdatePageView();
    }

    int nbPages;
    float savePosition;
    bool isAnimated;

    void Update()
    {
        // The view is refreshed only when the horizontal position has actually changed since the
        // last frame.
        if (isInit && savePosition != Scroll.normalizedPosition.x)
        {
            savePosition = Scroll.normalizedPosition.x;
            UpdatePageView();
        }
    }

    void UpdatePageView()
    {
        // Scroll x of 0 is page 1, so lGlobalPos runs from 1 at page 1 down to 0 at the last page.
        float lGlobalPos = 1 - Scroll.normalizedPosition.x;
        // Zero-based index of the nearest page; for example, x = 0.4 with 21 pages gives 8, which
        // is page 9.
        int lCurrentPos = Mathf.RoundToInt(Scroll.normalizedPosition.x * (nbPages - 1));
        for (int i = 0; i < mButtons.Count; i++)
        {
            Vector2 lSize = mButtonsSize;
            float lPageNumber = i + 1;
            // Each page has a barycenter on the lGlobalPos scale, with neighbours one page step
            // away. With 5 pages, page 3 has barycenter 0.5, before 0.25 and after 0.75; at
            // lGlobalPos 0.375 the first branch gives lTime 0.5 and a size of 25x50. Vector2.Lerp
            // clamps lTime, so pages more than one step away stay at the rest size.
            float lBarycenter = 1 - (lPageNumber - 1) / (nbPages - 1);
            float lBarycenter_before = 1 - (lPageNumber - 1 + 1) / (nbPages - 1);
            float lBarycenter_after = 1 - (lPageNumber - 1 - 1) / (nbPages - 1);

            if (mButtons.Count <= 11)
            {
                if (lGlobalPos < lBarycenter)
                {
                    float lTime = (lGlobalPos - lBarycenter_before) / (lBarycenter - lBarycenter_before);
                    lSize = Vector2.Lerp(mButtonsSize, mButtonsSize_selected, lTime);
                }
                else
                {
                    float lTime = (lGlobalPos - lBarycenter) / (lBarycenter_after - lBarycenter);
                    lSize = Vector2.Lerp(mButtonsSize_selected, mButtonsSize, lTime);
                }
            }
            else
            {
                // With many pages the smooth blend gives way to an on/off choice: only the nearest
                // page gets the selected size.
                lSize = (lPageNumber - 1) == lCurrentPos ? mButtonsSize_selected : mButtonsSize;
            }

            mButtons[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lSize.x);
            mButtons[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lSize.y);
        }
        UpdateDotWhenTooMuchPages();
    }

    void UpdateDotWhenTooMuchPages()
    {
        if (mButtons.Count > 11)
        {
            int lCurrentPos = Mathf.RoundToInt(Scroll.normalizedPosition.x * (nbPages - 1));
            // Near either end (index below 4 or above nbPages - 5), the first five and last five
            // buttons are shown with one dot placed after the first run; for example, 20 pages
            // show indices 0-4 and 15-19.
            if (lCurrentPos < 4 || lCurrentPos > nbPages - 5)
            {
                for (int i = 0; i < mButtons.Count; i++)
                {
                    mButtons[i].gameObject.SetActive(i < 5 || i > nbPages - 6);
                }
                dot1.gameObject.SetActive(true);
                dot2.gameObject.SetActive(false);
                dot1.SetSiblingIndex(6);
            }
            else
            {
                for (int i = 0; i < mButtons.Count; i++)
                {
                    // In the middle, the first and last buttons stay visible along with a run of
                    // five around the current index, and a dot sits on each side of that run in
                    // sibling order; for example, index 10 of 20 shows 0, 8-12 and 19.
                    mButtons[i].gameObject.SetActive(i == 0 || i == nbPages - 1 || i >= lCurrentPos - 2 && i <= lCurrentPos + 2);
                }
                dot1.gameObject.SetActive(true);
                dot1.SetSiblingIndex(transform.childCount - 3);
                dot2.gameObject.SetActive(true);
                dot2.SetSiblingIndex(2);
            }
        }
    }

    public void GoToPage(float pPage, bool goInstant = false)
    {
        // Clicks are ignored while an animation runs; isAnimated is cleared only at the end of
        // GotoAnimation.
        if (isAnimated)
        {
            return;
        }

        BeforeGoto((int)pPage - 1);
        isAnimated = true;

        // pPage is 1-based, so page 3 of 5 targets x = 2 / 4 = 0.5.
        StartCoroutine(GotoAnimation(new Vector2((pPage - 1) / (nbPages - 1), 0), goInstant));

        UpdatePageView();
    }

    IEnumerator GotoAnimation(Vector2 target, bool instant = false)
    {
        // Waits one frame before reading the start position.
        yield return null;
        Vector2 start = Scroll.normalizedPosition;
        if (!instant)
        {
            float startTime = Time.time;
            float animationSpeed = 0.2f;
            float time = 0;
            while (time < 1)
            {
                // Fraction of the 0.2 s duration that has elapsed; the loop exits once it reaches
                // 1, and the assignment after the loop snaps to the exact target.
                time = (Time.time - startTime) / animationSpeed;
                Scroll.normalizedPosition = Vector2.Lerp(start, target, time);
                yield return null;
            }
        }
        Scroll.normalizedPosition = target;
        isAnimated = false;
        AfterGoto();
    }
}
