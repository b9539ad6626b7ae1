using System;
using System.Linq;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chapter 8, the last: its opening in the corridor, the badges' door, the rooms' shots, door 9 and the end.</summary>
    [Collection("game")]
    public class Chapter8Tests
    {
        public Chapter8Tests(GameFixture game) { }

        /// <summary>Chapter 8's prefab: its first scene is the corridor, with the parts a corridor reads.</summary>
        public static GameObject Mission8(out M8Corridor corridor)
        {
            GameObject prefab = LateChapter.Prefab("Mission8", typeof(Mission8));
            corridor = LateChapter.Add<M8Corridor>(prefab.transform, "过道Corridor");
            LateChapter.Add<DoorClass>(corridor.transform, "DoorClass");
            ScrollRect scroll = LateChapter.Add<ScrollRect>(corridor.transform, "Scroll View", typeof(CorridorScrollView));
            Transform viewport = Scene.Ui("Viewport", scroll.transform).transform;
            Scene.Ui("FgGroup", viewport);
            scroll.content = (RectTransform)Scene.Ui("Content", viewport).transform;
            Scene.Ui("BgGroup", scroll.content, typeof(ContentSizeFitter), typeof(ContentImmediate));
            prefab.GetComponent<Mission8>().m_UIScene = corridor;
            return prefab;
        }
    }
}
