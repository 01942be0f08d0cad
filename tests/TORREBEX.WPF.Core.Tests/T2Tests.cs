/*
 * Checks that UcfContext.T2 hands out one shared handler, that connecting it sets T2Status to 1
 * and writes to the business log, and that SetT2SdkData swaps in another handler and resets the
 * status to 0.
 */
using TORREBEX.Communication;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// Message-bus access through UcfContext without a call-back handler.
    /// </summary>
    [Collection(UcfCollection.Name)]
    public class T2Tests
    {
        [Fact]
        public void T2_is_made_once_and_reports_to_the_business_log_and_SetT2SdkData_replaces_it()
        {
            IT2DataHandler t2 = UcfContext.T2;
            Assert.Same(t2, UcfContext.T2);
            Assert.NotNull(UcfContext.GetSubscriber("topic"));
            Assert.NotNull(UcfContext.GetPublisher("topic"));

            t2.Connect(1000);
            Assert.Equal(1, UcfContext.T2Status);
            Assert.Contains("[T2DataHandler.Connect] connected", BizLog.Text());

            var other = new T2DataHandler();
            UcfContext.SetT2SdkData(other);
            Assert.Same(other, UcfContext.T2);
            Assert.Equal(0, UcfContext.T2Status);
            // The first handler is no longer the context's T2, so the test disposes it itself.
            t2.Dispose();
        }
    }
}
