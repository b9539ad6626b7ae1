/*
 * Checks that the ad and purchase managers report back only after time passes. The rewarded ad
 * ends in success, while a purchase ends unpaid with nothing bought and no purchase flag set.
 */
using RENRINEX;
using Xunit;

namespace Game.Tests
{
    [Collection("game")]
    public class SdkTests
    {
        public SdkTests(GameFixture game) { }

        [Fact]
        public void RewardedAdEndsInItsRewardCallback()
        {
            bool? rewarded = null;
            Assert.True(AdManager.Instance.IsRewardAdOk());
            AdManager.Instance.ShowRewardAd(ok => rewarded = ok);
            // Null here shows the reward callback is not invoked inside ShowRewardAd itself but
            // only after the wait.
            Assert.Null(rewarded);
            Program.Wait(1);
            Assert.True(rewarded);
        }

        [Fact]
        public void PurchaseEndsInItsNotPaidCallback()
        {
            bool? paid = null;
            IAPResult result = null;
            IAPManager.Instance.BuyProduct(1, (ok, r) => { paid = ok; result = r; });
            Program.Wait(1);
            Assert.False(paid);
            Assert.Equal(0, result.BuyNum);
            Assert.False(IAPManager.Instance.IsIAPBuy);
        }
    }
}
