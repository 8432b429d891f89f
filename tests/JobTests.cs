/*
 * Drives the program's forms directly, with no user, and checks the saved-server, login and search
 * jobs through the controls they show. The static constructor points the program's config folder,
 * login store and discovery address at process-wide environment variables before any test runs.
 * The helpers find controls by name, pump the event loop while a search runs, and click buttons
 * while closing whatever modal dialogs open. Data written by one test stays in the repository for
 * the next, so the assertions check positions and ids relative to what each test added.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace OBDATIX.Tests
{
    /// <summary>
    /// The jobs of OBDATIX, through its own forms as the program joins them. The tests share one
    /// class, so they run one at a time against the one static ServerRepository.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Runs once, before the first JobTests instance exists, so every test body reads the
        /// repository and login store from this run's fresh GUID-named folder and not from files
        /// left by an earlier run.
        /// </summary>
        static JobTests()
        {
            // Every test's data stays in a folder of its own, and discovery stays on this machine.
            string root = Path.Combine(Path.GetTempPath(), "obdatix-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
            Environment.SetEnvironmentVariable("ADVAPI32_CREDENTIALS", Path.Combine(root, "credentials"));
            // An address in the loopback range; the responder in the search test listens on
            // IPAddress.Any, so it receives the request sent here.
            Environment.SetEnvironmentVariable("OBDATIX_DISCOVERY_ADDRESS", "127.255.255.255");
        }

        /// <summary>Runs the form's event loop until the search that is under way has ended.</summary>
        private static void AwaitSearch(SearchForm form)
        {
            // The ten-second limit keeps a search that never ends from hanging the run; the loop
            // returns quietly either way and the caller's assertions catch a timeout.
            var deadline = DateTime.Now.AddSeconds(10);
            while (Find<Label>(form, "labelStatus").Text == "Vyhľadávam zariadenia..." && DateTime.Now < deadline)
            {
                // Pumping messages lets the search's continuations, posted to the form's
                // synchronization context, run on this thread and change the label.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Clicks the button and closes each message box that it opens; returns how many.</summary>
        private static int ClickClosingMessages(Form form, string button)
        {
            int closed = 0;
            // Application.Idle is raised while a modal loop waits, so this handler runs even
            // though PerformClick has not yet returned; each pass closes every open modal form and
            // counts it.
            EventHandler close = (sender, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(open => open.Modal).ToList())
                {
                    box.Close();
                    closed++;
                }
            };
            Application.Idle += close;
            Find<Button>(form, button).PerformClick();
            // Unhooked right after the click so later tests keep their dialogs open.
            Application.Idle -= close;
            return closed;
        }

        /// <summary>
        /// Searches nested controls too, such as the buttons inside panel1; Single throws when no
        /// control, or more than one, has the name.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void StartListsSavedServersThatSurviveARestart()
        {
            var server = new SavedServer { DeviceName = "Dev", DeviceId = "HOST-START", IpAddress = "127.0.0.9", CustomName = "Start" };
            ServerRepository.Add(server);

            using var form = new ManagementForm();
            var list = Find<ListBox>(form, "listBoxServers");
            // Compared item by item in order, so the list must hold exactly the repository's
            // servers, including those earlier tests added.
            Assert.Equal(ServerRepository.Servers, list.Items.Cast<SavedServer>());
            // The list's DisplayMember is CustomName, so the item's text is the custom name.
            Assert.Equal("Start", list.GetItemText(server));

            // A new application domain is a restart: it reads the repository file afresh.
            var restarted = AppDomain.CreateDomain("restart", null, AppDomain.CurrentDomain.SetupInformation);
            // The callback runs in the new domain, where ServerRepository starts empty and loads
            // from disk; the ids come back through domain data.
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
            // The hostname is shown upper-cased, and that form becomes the saved DeviceId.
            Assert.Equal("OBD-ADD", Find<Label>(form, "labelHostname").Text);
            Assert.Equal("Kotolňa", Find<TextBox>(form, "textBoxName").Text);

            // Padded input shows which fields are trimmed: name and username lose their spaces,
            // the password keeps them.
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
        public void AddRefusesABlankNameAndALoginThatCannotBeStored()
        {
            var device = new DiscoveredDevice { Name = "Pivnica", Hostname = "obd-refused", IpAddress = "127.0.0.30" };
            using var form = new AddServerForm(device);
            form.Show();
            Find<TextBox>(form, "textBoxName").Text = "  ";
            // A name of only spaces counts as blank: one message and no save.
            Assert.Equal(1, ClickClosingMessages(form, "buttonSave"));

            // The login store's folder lies under a file, so no login can be written.
            string store = Environment.GetEnvironmentVariable("ADVAPI32_CREDENTIALS");
            // The assembly's location is a file, so a folder beneath it cannot be created.
            Environment.SetEnvironmentVariable("ADVAPI32_CREDENTIALS", Path.Combine(typeof(JobTests).Assembly.Location, "credentials"));
            Find<TextBox>(form, "textBoxName").Text = "Pivnica";
            Find<TextBox>(form, "textBoxUsername").Text = "admin";
            int warnings = ClickClosingMessages(form, "buttonSave");
            // Restored before asserting, so a failed assertion cannot leave a broken store for
            // later tests.
            Environment.SetEnvironmentVariable("ADVAPI32_CREDENTIALS", store);
            Assert.Equal(1, warnings);

            Assert.NotEqual(DialogResult.OK, form.DialogResult);
            Assert.DoesNotContain(ServerRepository.Servers, server => server.DeviceId == "OBD-REFUSED");
            Assert.Null(CredentialManagerHelper.GetCredentials(new SavedServer { DeviceId = "OBD-REFUSED" }));
        }

        [Fact]
        public void EditShowsTheLoginAndReplacesTheServerAtItsIndex()
        {
            var server = new SavedServer { DeviceName = "Dev", DeviceId = "OBD-EDIT", IpAddress = "127.0.0.11", CustomName = "Pred" };
            ServerRepository.Add(server);
            // A server after the edited one shows whether saving replaces in place or moves the
            // edited server.
            ServerRepository.Add(new SavedServer { DeviceId = "OBD-AFTER", CustomName = "Za" });
            int index = ServerRepository.Servers.IndexOf(server);
            Assert.True(CredentialManagerHelper.SaveCredentials(server, "user", "pass"));

            // Passing an index opens the form in edit mode.
            using var form = new AddServerForm(server, index);
            form.Show();
            Assert.Equal("Upraviť server", form.Text);
            Assert.Equal("user", Find<TextBox>(form, "textBoxUsername").Text);
            Assert.Equal("pass", Find<TextBox>(form, "textBoxPassword").Text);

            Find<TextBox>(form, "textBoxName").Text = "Po";
            // Emptying both login fields and saving removes the stored login.
            Find<TextBox>(form, "textBoxUsername").Text = "";
            Find<TextBox>(form, "textBoxPassword").Text = "";
            Find<Button>(form, "buttonSave").PerformClick();

            Assert.Equal(("Po", "OBD-EDIT"), (ServerRepository.Servers[index].CustomName, ServerRepository.Servers[index].DeviceId));
            Assert.Equal("Za", ServerRepository.Servers[index + 1].CustomName);
            Assert.Null(CredentialManagerHelper.GetCredentials(server));
        }

        [Fact]
        public void SearchListsEachAnsweringDeviceOnceAndMarksSavedOnes()
        {
            ServerRepository.Add(new SavedServer { DeviceId = "OBD-SAVED", IpAddress = "127.0.0.20", CustomName = "Uložený" });
            // Lets the search's awaits resume on this thread, where AwaitSearch pumps them.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using var form = new SearchForm();
            form.Show();
            // Showing the form starts a search by itself; nothing answers this first one.
            AwaitSearch(form);
            Assert.Equal("Nenašli sa žiadne zariadenia.", Find<Label>(form, "labelStatus").Text);

            // A discovery address that is none fails the search, and the next one still runs.
            Environment.SetEnvironmentVariable("OBDATIX_DISCOVERY_ADDRESS", "nie-adresa");
            int errors = ClickClosingMessages(form, "buttonRefresh");
            Environment.SetEnvironmentVariable("OBDATIX_DISCOVERY_ADDRESS", "127.255.255.255");
            Assert.Equal(1, errors);
            Assert.Equal("Vyhľadávanie zlyhalo.", Find<Label>(form, "labelStatus").Text);

            // Two devices answer on this machine, the new one twice, all after the first 500 ms wait.
            using var responder = new UdpClient(new IPEndPoint(IPAddress.Any, 41234));
            var answering = Task.Run(async () =>
            {
                var request = await responder.ReceiveAsync();
                Assert.Equal("OBDATIX_DISCOVERY", Encoding.UTF8.GetString(request.Buffer));
                // Replying late makes the search keep listening past its first wait.
                await Task.Delay(750);
                // obd-new answers twice so the list must drop the duplicate.
                foreach (var (hostname, ip) in new[] { ("obd-saved", "127.0.0.21"), ("obd-new", "127.0.0.22"), ("obd-new", "127.0.0.22") })
                {
                    byte[] reply = Encoding.UTF8.GetBytes($$"""{"type":"OBDATIX","name":"Zariadenie","hostname":"{{hostname}}","ipAddress":"{{ip}}","port":80}""");
                    await responder.SendAsync(reply, reply.Length, request.RemoteEndPoint);
                }
            });
            Find<Button>(form, "buttonRefresh").PerformClick();
            AwaitSearch(form);

            Assert.Equal("Nájdené zariadenia: 2", Find<Label>(form, "labelStatus").Text);
            // Wait rethrows a failed assertion on the request text from the responder task.
            answering.Wait();
            var list = Find<ListBox>(form, "listBoxDevices");
            // Each item reads name, upper-cased hostname and address; saved devices end with
            // "Pridané".
            Assert.Equal(new[] { "Zariadenie | OBD-SAVED | 127.0.0.21 | Pridané", "Zariadenie | OBD-NEW | 127.0.0.22" },
                         list.Items.Cast<object>().Select(device => device.ToString()));
            list.SelectedIndex = 0;
            // A device already saved cannot be added again, so the button is off for it.
            Assert.False(Find<Button>(form, "buttonAdd").Enabled);
            list.SelectedIndex = 1;
            Assert.True(Find<Button>(form, "buttonAdd").Enabled);
        }
    }
}
