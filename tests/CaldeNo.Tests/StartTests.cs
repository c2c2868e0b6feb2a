using Xunit;

namespace CaldeNo.Tests
{
    public class StartTests
    {
        [Fact]
        public void A_first_start_without_a_server_asks_to_retry_until_it_works()
        {
            using var run = new Run();

            Assert.Contains("Welcome!", run.Screen);
            Assert.Contains("[1] Retry", run.Screen);
            run.Tap("Retry");
            Assert.Contains("Welcome!", run.Screen);
            Assert.False(CaldeNo.Helpers.Settings.IsUpdatedBootstrap);
        }
    }
}
