/*
 * Checks the state the shared game fixture leaves after start-up, and two save behaviours:
 * clearing a mission deletes its bag file, and the ad-removal flag keeps what is assigned. Every
 * test reads the same running game through GameFixture, so each one depends on the start-up the
 * fixture has already performed.
 */
using System.IO;
using RENRINEX;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Sharing the "game" collection gives these tests the one GameFixture instance, and xUnit runs
    /// tests of a collection one at a time, not in parallel.
    /// </summary>
    [Collection("game")]
    public class StartTests
    {
        readonly GameFixture game;
        public StartTests(GameFixture game) { this.game = game; }

        [Fact]
        public void StartOpensWindowStartWithTheDataLoadedAndTheSavesWritten()
        {
            // Start-up must wait for the logo to finish, and its transition object must already be
            // destroyed.
            Assert.False(game.StartedBeforeTheLogoEnded);
            Assert.True(GameManager.Instance.IsGameStart);
            Assert.Null(GameObject.Find("LogoTransition(Clone)"));
            Window_Start start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            Assert.NotNull(start);
            Assert.True(start.IsOpen);
            Assert.True(start.gameObject.activeInHierarchy);
            Assert.NotNull(GameObject.Find("GameManager/UIRoot(Clone)/Region/Panels/Depth0/Window_Start(Clone)/Center/BtnStart"));
            // A populated bag item table shows the game data was loaded before the start window
            // appeared.
            Assert.True(GameDataManager.m_BagItemDic.ContainsKey("RENRINEX_M1_Orange"));
            Assert.True(File.Exists(Path.Combine(game.SaveFolder, "RENRINEX_Setting")));
            Assert.Equal(3, GameDataManager.Gold);
        }

        [Fact]
        public void ClearingAMissionDeletesTheSavesItsPlayWrote()
        {
            string bag = Path.Combine(game.SaveFolder, "RENRINEX_1_Mission2_Bag");
            // Loading mission 2 first points the bag save at that mission, so the next save writes
            // RENRINEX_1_Mission2_Bag.
            GameDataManager.GetMissionDatas(2);
            GameDataManager.SaveGetBagData("RENRINEX_M1_Orange");
            Assert.True(File.Exists(bag));
            GameDataManager.ClearMissionDatas(2);
            Assert.False(File.Exists(bag));
            // Reloading after the clear proves the bag is empty in memory as well as gone from
            // disk.
            GameDataManager.GetMissionDatas(2);
            Assert.Empty(GameDataManager.m_BagData);
        }

        [Fact]
        public void RemovedAdsStayRemoved()
        {
            GameDataManager.IsBuyAd = true;
            Assert.True(GameDataManager.IsBuyAd);
            GameDataManager.IsBuyAd = false;
            Assert.False(GameDataManager.IsBuyAd);
        }
    }
}
