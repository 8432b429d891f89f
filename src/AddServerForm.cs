/*
 * A dialog that either registers a discovered network device as a saved server or edits the custom
 * name and credentials of an existing saved server. The constructor used fixes the mode. The Load
 * handler fills the labels and text boxes from whichever source was given. The Save handler builds
 * a fresh SavedServer, stores the credentials through CredentialManagerHelper, and then adds it to
 * or updates it in ServerRepository. The dialog closes with OK only when both steps succeed, and
 * Cancel closes it with Cancel.
 */
namespace OBDATIX
{
    public partial class AddServerForm : Form
    {
        /// <summary>
        /// Set only by the add constructor, so it stays null in edit mode.
        /// </summary>
        private readonly DiscoveredDevice device;
        private readonly SavedServer editingServer;
        /// <summary>
        /// Entry position later passed to ServerRepository.Update; stays -1 when adding.
        /// </summary>
        private readonly int editingIndex = -1;
        private readonly bool isEditMode = false;

        public AddServerForm(DiscoveredDevice selectedDevice)
        {
            InitializeComponent();

            device = selectedDevice;
            panel1.BackColor = SystemColors.ControlLight;
            // Filling the controls is deferred to the Load handler, so both constructors share one
            // filling path.
            this.Load += AddServerForm_Load;
        }

        /// <summary>
        /// Edit-mode constructor; index picks which stored entry is replaced on save.
        /// </summary>
        public AddServerForm(SavedServer server, int index)
        {
            InitializeComponent();

            editingServer = server;
            editingIndex = index;
            isEditMode = true;
            panel1.BackColor = SystemColors.ControlLight;
            this.Load += AddServerForm_Load;
        }

        private void AddServerForm_Load(object sender, EventArgs e)
        {
            if (isEditMode && editingServer != null)
            {
                this.Text = "Upraviť server";

                labelName.Text = editingServer.DeviceName;
                labelHostname.Text = editingServer.DeviceId;
                labelIpAddress.Text = editingServer.IpAddress;

                textBoxName.Text = editingServer.CustomName;

                // Stored credentials are read back; if none exist, the username and password boxes
                // stay empty.
                var credentials = CredentialManagerHelper.GetCredentials(editingServer);

                if (credentials.HasValue)
                {
                    textBoxUsername.Text = credentials.Value.Username;
                    textBoxPassword.Text = credentials.Value.Password;
                }
            }
            else if (device != null)
            {
                this.Text = "Pridať server";

                labelName.Text = device.Name;
                // Uppercased the same way as the DeviceId saved below, so the shown value matches
                // the stored one.
                labelHostname.Text = device.Hostname.ToUpper();
                labelIpAddress.Text = device.IpAddress;

                textBoxName.Text = device.Name;
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only name is rejected before anything is stored.
            if (string.IsNullOrWhiteSpace(textBoxName.Text))
            {
                MessageBox.Show("Zadaj názov.");
                textBoxName.Focus();
                return;
            }

            SavedServer savedServer;

            if (isEditMode && editingServer != null)
            {
                // Identity fields and LastOpened are copied from the edited entry; only CustomName
                // takes the user's input.
                savedServer = new SavedServer
                {
                    DeviceName = editingServer.DeviceName,
                    DeviceId = editingServer.DeviceId,
                    IpAddress = editingServer.IpAddress,
                    CustomName = textBoxName.Text.Trim(),
                    LastOpened = editingServer.LastOpened,
                };

                // The username is trimmed but the password is passed verbatim, so spaces at its
                // ends are kept.
                bool credentialsSaved = CredentialManagerHelper.SaveCredentials(savedServer,
                                                                                textBoxUsername.Text.Trim(),
                                                                                textBoxPassword.Text);

                if (!credentialsSaved)
                {
                    MessageBox.Show("Nepodarilo sa uložiť prihlasovacie údaje do Windows Credential Manager.",
                                    "OBDATIX",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    // Returning here skips the repository update, so a failed credential store
                    // leaves the list unchanged and the dialog open.
                    return;
                }

                ServerRepository.Update(editingIndex, savedServer);
            }
            else if (device != null)
            {
                // LastOpened starts null because a newly added server has not been opened yet.
                savedServer = new SavedServer
                {
                    DeviceName = device.Name,
                    DeviceId = device.Hostname.ToUpper(),
                    IpAddress = device.IpAddress,
                    CustomName = textBoxName.Text.Trim(),
                    LastOpened = null,
                };

                bool credentialsSaved = CredentialManagerHelper.SaveCredentials(savedServer,
                                                                                textBoxUsername.Text.Trim(),
                                                                                textBoxPassword.Text);

                if (!credentialsSaved)
                {
                    MessageBox.Show("Nepodarilo sa uložiť prihlasovacie údaje do Windows Credential Manager.",
                                    "OBDATIX",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    return;
                }

                ServerRepository.Add(savedServer);
            }
            else
            {
                // Reached only when neither a device nor an edited server was supplied.
                MessageBox.Show("Chýbajú údaje zariadenia.");
                return;
            }

            // The caller of ShowDialog reads OK here to learn that the entry was saved.
            DialogResult = DialogResult.OK;
            Close();

        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
