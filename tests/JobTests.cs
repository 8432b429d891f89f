using OBDATIX;

namespace OBDATIX.Tests
{
    /// <summary>
    /// The jobs of OBDATIX, through its own forms as the program joins them. The tests share one
    /// class, so they run one at a time against the one static ServerRepository.
    /// </summary>
    public class JobTests
    {
        static JobTests()
        {
            // Every test's data stays in a folder of its own, and discovery stays on this machine.
            string root = Path.Combine(Path.GetTempPath(), "obdatix-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
            Environment.SetEnvironmentVariable("OBDATIX_DISCOVERY_ADDRESS", "127.255.255.255");
        }

        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void StartListsSavedServersThatSurviveARestart()
        {
            var server = new SavedServer { DeviceName = "Dev", DeviceId = "HOST-START", IpAddress = "127.0.0.9", CustomName = "Start" };
            ServerRepository.Add(server);

            using var form = new ManagementForm();
            var list = Find<ListBox>(form, "listBoxServers");
            Assert.Equal(ServerRepository.Servers, list.Items.Cast<SavedServer>());
            Assert.Equal("Start", list.GetItemText(server));

            // A new application domain is a restart: it reads the repository file afresh.
            var restarted = AppDomain.CreateDomain("restart", null, AppDomain.CurrentDomain.SetupInformation);
            restarted.DoCallBack(() => AppDomain.CurrentDomain.SetData("ids", ServerRepository.Servers.Select(s => s.DeviceId).ToArray()));
            Assert.Contains("HOST-START", (string[])restarted.GetData("ids"));
            AppDomain.Unload(restarted);
        }
    }
}
