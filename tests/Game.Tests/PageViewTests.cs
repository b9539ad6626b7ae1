/*
 * Drives a PageView on a bare ScrollRect in the running game, checking through SotpMoveCall and
 * the content position that each move shifts one viewport width and reports the page index only
 * after the motion stops.
 */
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("game")]
    public class PageViewTests
    {
        public PageViewTests(GameFixture game) { }

        /// <summary>The book's and photo album's pager, built as their views hold it: a ScrollRect with one page a child.</summary>
        [Fact]
        public void PagerMovesOnePageAndReportsThePageWhereItStops()
        {
            // The 400-wide root is the viewport, so page n is expected at content x of -400 × n.
            GameObject go = new GameObject("Pages", typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(400, 300);
            RectTransform content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
            content.SetParent(go.transform);
            for (int i = 0; i < 3; i++)
                new GameObject("Page" + i, typeof(RectTransform)).transform.SetParent(content);
            go.AddComponent<ScrollRect>().content = content;
            PageView pages = go.AddComponent<PageView>();
            int stopped = -1;
            pages.SotpMoveCall = i => stopped = i;

            pages.NextPage();
            Program.Wait(0.1f);
            // Still -1 after 0.1 s, so nothing is reported mid-move.
            Assert.Equal(-1, stopped);
            Program.Wait(0.3f);
            Assert.Equal(1, stopped);
            Assert.Equal(-400f, content.anchoredPosition.x, 2);

            // Two quick calls with three pages end on the last index, 2.
            pages.NextPage();
            pages.NextPage();
            Program.Wait(0.5f);
            Assert.Equal(2, stopped);
            Assert.Equal(-800f, content.anchoredPosition.x, 2);

            pages.PrePage();
            Program.Wait(0.5f);
            Assert.Equal(1, stopped);
            Object.Destroy(go);
        }
    }
}
