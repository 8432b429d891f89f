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
            Environment.SetEnvironmentVariable("ADVAPI32_CREDENTIALS", Path.Combine(root, "credentials"));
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
        [Fact]
        public void AddSavesTheDeviceAsAServerWithItsLogin()
        {
            var device = new DiscoveredDevice { Name = "Kotolňa", Hostname = "obd-add", IpAddress = "127.0.0.10", Port = 5000 };
            using var form = new AddServerForm(device);
            form.Show();
            Assert.Equal("OBD-ADD", Find<Label>(form, "labelHostname").Text);
            Assert.Equal("Kotolňa", Find<TextBox>(form, "textBoxName").Text);

            Find<TextBox>(form, "textBoxName").Text = " Kotolňa 1 ";
            Find<TextBox>(form, "textBoxUsername").Text = " admin ";
            Find<TextBox>(form, "textBoxPassword").Text = " heslo ";
            Find<Button>(form, "buttonSave").PerformClick();

            Assert.Equal(DialogResult.OK, form.DialogResult);
            var saved = ServerRepository.Servers.Last();
            Assert.Equal(("Kotolňa 1", "OBD-ADD", "127.0.0.10"), (saved.CustomName, saved.DeviceId, saved.IpAddress));
            Assert.Equal(("admin", " heslo "), CredentialManagerHelper.GetCredentials(saved));
        }

        [Fact]
        public void EditShowsTheLoginAndReplacesTheServerAtItsIndex()
        {
            var server = new SavedServer { DeviceName = "Dev", DeviceId = "OBD-EDIT", IpAddress = "127.0.0.11", CustomName = "Pred" };
            ServerRepository.Add(server);
            ServerRepository.Add(new SavedServer { DeviceId = "OBD-AFTER", CustomName = "Za" });
            int index = ServerRepository.Servers.IndexOf(server);
            Assert.True(CredentialManagerHelper.SaveCredentials(server, "user", "pass"));

            using var form = new AddServerForm(server, index);
            form.Show();
            Assert.Equal("Upraviť server", form.Text);
            Assert.Equal("user", Find<TextBox>(form, "textBoxUsername").Text);
            Assert.Equal("pass", Find<TextBox>(form, "textBoxPassword").Text);

            Find<TextBox>(form, "textBoxName").Text = "Po";
            Find<TextBox>(form, "textBoxUsername").Text = "";
            Find<TextBox>(form, "textBoxPassword").Text = "";
            Find<Button>(form, "buttonSave").PerformClick();

            Assert.Equal(("Po", "OBD-EDIT"), (ServerRepository.Servers[index].CustomName, ServerRepository.Servers[index].DeviceId));
            Assert.Equal("Za", ServerRepository.Servers[index + 1].CustomName);
            Assert.Null(CredentialManagerHelper.GetCredentials(server));
        }
    }
}
