/*
 * Finds devices on the local network over UDP and lets the user pick one to save through
 * AddServerForm. StartDiscoveryAsync, run on form load and on each Refresh click, sends one
 * discovery datagram, collects JSON replies for about three seconds into the devices list, then
 * fills the list box from it. IsAlreadyAdded checks a device against ServerRepository.Servers and
 * drives both the Add button state and the red marker that the owner-drawn list paints beside
 * saved devices. Choosing Add opens AddServerForm; if that dialog returns OK, this form also
 * returns OK and closes.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace OBDATIX
{
    public partial class SearchForm : Form
    {

        private const int DiscoveryPort = 41234;
        private const string DiscoveryMessage = "OBDATIX_DISCOVERY";

        private ListBox listBoxDevices;
        private Label labelStatus;
        private Button buttonRefresh;
        private Button buttonAdd;

        /// <summary>
        /// Replies from the current search only; cleared at the start of each search and copied
        /// into the list box once the receive window ends.
        /// </summary>
        private readonly List<DiscoveredDevice> devices = new();
        /// <summary>
        /// Stops a Refresh click from starting a second search while the load-time search is still
        /// awaiting replies.
        /// </summary>
        private bool isSearching = false;

        Panel panel1;
        Button buttonCancel;

        public SearchForm()
        {
            InitializeComponent();
            panel1.BackColor = SystemColors.ControlLight;

            // The designer attaches SearchForm_Load_1 inside InitializeComponent, before this
            // line, so the list becomes owner-drawn before discovery begins.
            this.Load += SearchForm_Load;
            listBoxDevices.SelectedIndexChanged += listBoxDevices_SelectedIndexChanged;
        }

        private async void SearchForm_Load(object? sender, EventArgs e)
        {
            await StartDiscoveryAsync();
        }

        private async void buttonRefresh_Click(object? sender, EventArgs e)
        {
            await StartDiscoveryAsync();
        }

        /// <summary>
        /// A device counts as saved when a stored DeviceId equals its Hostname or a stored
        /// IpAddress equals its IpAddress, ignoring case; blank values never match, and an empty
        /// repository gives false.
        /// </summary>
        private bool IsAlreadyAdded(DiscoveredDevice device)
        {
            foreach (var saved in ServerRepository.Servers)
            {
                if (!string.IsNullOrWhiteSpace(saved.DeviceId) &&
                    !string.IsNullOrWhiteSpace(device.Hostname) &&
                    string.Equals(saved.DeviceId, device.Hostname, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (!string.IsNullOrWhiteSpace(saved.IpAddress) &&
                    !string.IsNullOrWhiteSpace(device.IpAddress) &&
                    string.Equals(saved.IpAddress, device.IpAddress, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        private void RefreshDeviceList()
        {
            listBoxDevices.Items.Clear();

            foreach (var device in devices)
            {
                listBoxDevices.Items.Add(device);
            }

            UpdateAddButtonState();
        }

        /// <summary>
        /// Add stays disabled with no selection or when the selected device is already saved.
        /// </summary>
        private void UpdateAddButtonState()
        {
            if (listBoxDevices.SelectedItem is not DiscoveredDevice selectedDevice)
            {
                buttonAdd.Enabled = false;
                return;
            }

            buttonAdd.Enabled = !IsAlreadyAdded(selectedDevice);
        }

        private async Task StartDiscoveryAsync()
        {
            if (isSearching) return;

            isSearching = true;
            // The list is about to be cleared, so any earlier selection is gone.
            buttonAdd.Enabled = false;

            try
            {
                devices.Clear();
                listBoxDevices.Items.Clear();
                labelStatus.Text = "Vyhľadávam zariadenia...";

                // Port 0 binds an ephemeral local port; replies come back to it.
                using var udpClient = new UdpClient(0);
                udpClient.EnableBroadcast = true;

                byte[] requestData = Encoding.UTF8.GetBytes(DiscoveryMessage);
                // OBDATIX_DISCOVERY_ADDRESS, when set, replaces the broadcast address.
                string? address = Environment.GetEnvironmentVariable("OBDATIX_DISCOVERY_ADDRESS");
                // An invalid OBDATIX_DISCOVERY_ADDRESS makes IPAddress.Parse throw, which lands in
                // the outer catch and marks the search as failed.
                await udpClient.SendAsync(
                    requestData,
                    requestData.Length,
                    new IPEndPoint(address == null ? IPAddress.Broadcast : IPAddress.Parse(address), DiscoveryPort)
                );

                var endTime = DateTime.Now.AddSeconds(3);
                Task<UdpReceiveResult>? pendingReceive = null;

                // Each pass waits at most 500 ms, so a pass that starts just before the deadline
                // can run the whole search to roughly 3.5 seconds.
                while (DateTime.Now < endTime)
                {
                    try
                    {
                        // A receive that outlasted the last wait is awaited again, so the datagram
                        // it takes is still read.
                        var receiveTask = pendingReceive ?? udpClient.ReceiveAsync();
                        pendingReceive = null;
                        var delayTask = Task.Delay(500);

                        var completedTask = await Task.WhenAny(receiveTask, delayTask);
                        // Example: with no reply by 0.5 s the delay wins, the same receive is kept
                        // and awaited again next pass with a fresh 500 ms delay.
                        if (completedTask != receiveTask)
                        {
                            pendingReceive = receiveTask;
                            continue;
                        }

                        // The task has already completed here, so reading Result does not block
                        // the UI thread.
                        UdpReceiveResult result = receiveTask.Result;
                        string json = Encoding.UTF8.GetString(result.Buffer);

                        var device = JsonSerializer.Deserialize<DiscoveredDevice>(
                            json,
                            new JsonSerializerOptions
                            {
                                PropertyNameCaseInsensitive = true
                            }
                        );

                        if (device == null)
                            continue;

                        // Several replies from one device at the same IP address and port are
                        // listed once.
                        bool exists = devices.Exists(d =>
                            d.IpAddress == device.IpAddress &&
                            d.Port == device.Port);

                        if (!exists)
                        {
                            devices.Add(device);
                        }
                    }
                    catch (JsonException)
                    {
                    }
                    catch
                    {
                    }
                }

                // The list box is filled only after the full window, so nothing shows while
                // replies arrive.
                RefreshDeviceList();

                if (devices.Count == 0)
                {
                    labelStatus.Text = "Nenašli sa žiadne zariadenia.";
                }
                else
                {
                    labelStatus.Text = $"Nájdené zariadenia: {devices.Count}";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Chyba pri vyhľadávaní: " + ex.Message);
                labelStatus.Text = "Vyhľadávanie zlyhalo.";
            }
            finally
            {
                // Runs on success and failure alike, so Refresh can always start a new search.
                isSearching = false;
            }
        }

        private void listBoxDevices_SelectedIndexChanged(object? sender, EventArgs e)
        {
            UpdateAddButtonState();
        }

        private void buttonAdd_Click(object? sender, EventArgs e)
        {
            if (listBoxDevices.SelectedItem is not DiscoveredDevice selectedDevice)
            {
                MessageBox.Show("Najprv vyber zariadenie.");
                return;
            }

            if (IsAlreadyAdded(selectedDevice))
            {
                MessageBox.Show("Toto zariadenie už je pridané.");
                UpdateAddButtonState();
                return;
            }

            using var addForm = new AddServerForm(selectedDevice);
            if (addForm.ShowDialog() == DialogResult.OK)
            {
                // Returning OK lets the caller know a server was saved.
                DialogResult = DialogResult.OK;
                Close();
            }
        }


        private void SearchForm_Load_1(object sender, EventArgs e)
        {
            listBoxDevices.DrawMode = DrawMode.OwnerDrawFixed;
            listBoxDevices.DrawItem += ListBoxDevices_DrawItem;
        }

        private void ListBoxDevices_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 when the list is empty but still asks to be drawn.
            if (e.Index < 0) return;

            DiscoveredDevice device = (DiscoveredDevice)listBoxDevices.Items[e.Index];

            e.DrawBackground();

            bool isAdded = IsAlreadyAdded(device);

            string mainText = $"{device.Name} | {device.Hostname?.ToUpper()} | {device.IpAddress}";

            string addedText = "      Pridané";

            using (var mainBrush = new SolidBrush(e.ForeColor))
            using (var redBrush = new SolidBrush(Color.Red))
            {
                e.Graphics.DrawString(mainText, e.Font, mainBrush, e.Bounds);

                // The width of the main text places the red marker directly after it on the same
                // row.
                SizeF mainSize = e.Graphics.MeasureString(mainText, e.Font);

                if (isAdded)
                {
                    float x = e.Bounds.Left + mainSize.Width;
                    float y = e.Bounds.Top;

                    e.Graphics.DrawString(addedText, e.Font, redBrush, x, y);
                }
            }

            e.DrawFocusRectangle();
        }
    }
}
