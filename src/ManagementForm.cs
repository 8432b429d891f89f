/*
 * A Windows Forms window lists the saved servers from ServerRepository and opens a search dialog
 * or an edit dialog, reloading the list whenever either dialog closes with OK.
 * CredentialManagerHelper stores each server's username and password in the Windows Credential
 * Manager as a generic credential. The credential data is a JSON payload encoded as UTF-16 and
 * keyed by a target name built from the server's DeviceId, IP address or custom name.
 * DiscoveredDevice maps JSON fields and labels itself as already added when a saved server matches
 * it. ServerRepository loads the server list from a JSON file on first access and rewrites the
 * file after every change.
 */
using System;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Forms;

namespace OBDATIX
{
    public partial class ManagementForm : Form
    {
        public ManagementForm()
        {
            InitializeComponent();
            // Fills the list as soon as the window is built, so it opens showing the saved
            // servers.
            RefreshServerList();
        }

        private void RefreshServerList()
        {
            listBoxServers.Items.Clear();
            // The items are the SavedServer objects in repository order, so a list index is also
            // an index into ServerRepository.Servers.
            listBoxServers.Items.AddRange(ServerRepository.Servers.ToArray());
        }

        private void buttonSearch_Click(object? sender, EventArgs e)
        {
            // The using declaration disposes the modal dialog once ShowDialog returns.
            using var searchForm = new SearchForm();
            // Only an OK result reloads the list; cancelling leaves it unchanged.
            if (searchForm.ShowDialog() == DialogResult.OK)
                RefreshServerList();
        }

        private void buttonEdit_Click(object? sender, EventArgs e)
        {
            int index = listBoxServers.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected.
            if (index < 0)
            {
                MessageBox.Show("Najprv vyber server.");
                return;
            }

            // The index is valid only because the list mirrors ServerRepository.Servers in the
            // same order.
            using var editForm = new AddServerForm(ServerRepository.Servers[index], index);
            if (editForm.ShowDialog() == DialogResult.OK)
                RefreshServerList();
        }
    }

    /// <summary>
    /// Windows Credential Manager Helper - uchováva prihlasovacie údaje v bezpečnostnom úložisku OS
    /// </summary>
    public static class CredentialManagerHelper
    {
        /// <summary>
        /// Win32 values for a generic credential, persisted on the local machine so that it
        /// outlives the logon session.
        /// </summary>
        private const int CRED_TYPE_GENERIC = 1;
        private const int CRED_PERSIST_LOCAL_MACHINE = 2;

        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CredWrite([In] ref CREDENTIAL userCredential, [In] uint flags);

        [DllImport("advapi32.dll", EntryPoint = "CredReadW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CredRead(string target, uint type, uint reservedFlag, out IntPtr credentialPtr);

        [DllImport("advapi32.dll", EntryPoint = "CredDeleteW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CredDelete(string target, uint type, uint flags);

        [DllImport("advapi32.dll", EntryPoint = "CredFree", SetLastError = true)]
        private static extern void CredFree([In] IntPtr cred);

        /// <summary>
        /// Sequential layout with Unicode strings must match the native CREDENTIALW field order,
        /// because the struct is marshalled to CredWrite and read back from CredRead.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CREDENTIAL
        {
            public uint Flags;
            public uint Type;
            public string TargetName;
            public string Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public uint CredentialBlobSize;
            public IntPtr CredentialBlob;
            public uint Persist;
            public uint AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        private static string GetTargetName(SavedServer server)
        {
            if (!string.IsNullOrWhiteSpace(server.DeviceId))
                return $"OBDATIX_{server.DeviceId.Trim().ToUpperInvariant()}";
            else if (!string.IsNullOrWhiteSpace(server.IpAddress))
                return $"OBDATIX_{server.IpAddress.Trim()}";
            return $"OBDATIX_{server.CustomName.Trim()}";
        }

        public static bool SaveCredentials(SavedServer server, string username, string password)
        {
            try
            {
                string target = GetTargetName(server);
                // When both fields are blank, any stored entry is removed and the call reports
                // success whatever the delete returns.
                if (string.IsNullOrWhiteSpace(username) && string.IsNullOrWhiteSpace(password))
                {
                    DeleteCredentials(server);
                    return true;
                }

                // Both values go into the blob so that GetCredentials can restore them; UserName
                // is also set on the credential itself.
                var payload = new CredentialPayload { Username = username ?? "", Password = password ?? "" };
                string json = JsonSerializer.Serialize(payload);
                // UTF-16 bytes, which GetCredentials decodes with the same encoding.
                byte[] blobBytes = Encoding.Unicode.GetBytes(json);
                // CredentialBlob is a pointer, so the bytes are copied to unmanaged memory, which
                // the finally block frees once CredWrite has returned or thrown.
                IntPtr blobPtr = Marshal.AllocCoTaskMem(blobBytes.Length);
                Marshal.Copy(blobBytes, 0, blobPtr, blobBytes.Length);

                try
                {
                    var cred = new CREDENTIAL
                    {
                        TargetName = target,
                        Type = CRED_TYPE_GENERIC,
                        Persist = CRED_PERSIST_LOCAL_MACHINE,
                        CredentialBlobSize = (uint)blobBytes.Length,
                        CredentialBlob = blobPtr,
                        UserName = username ?? "",
                        AttributeCount = 0,
                        Attributes = IntPtr.Zero,
                        Comment = "OBDATIX login",
                        TargetAlias = null
                    };
                    return CredWrite(ref cred, 0);
                }
                finally
                {
                    Marshal.FreeCoTaskMem(blobPtr);
                }
            }
            catch
            {
                return false;
            }
        }

        public static (string Username, string Password)? GetCredentials(SavedServer server)
        {
            try
            {
                string target = GetTargetName(server);
                // A false result, for example when no entry exists for this target, returns null,
                // meaning nothing is saved.
                if (!CredRead(target, CRED_TYPE_GENERIC, 0, out IntPtr credPtr))
                    return null;

                try
                {
                    // credPtr refers to memory allocated by the API, so it is released with
                    // CredFree in the finally block on every path after a successful read.
                    var cred = Marshal.PtrToStructure<CREDENTIAL>(credPtr);
                    if (cred.CredentialBlob == IntPtr.Zero || cred.CredentialBlobSize == 0)
                        return null;

                    // The bytes are copied into managed memory before CredFree releases the native
                    // buffer.
                    byte[] blobBytes = new byte[cred.CredentialBlobSize];
                    Marshal.Copy(cred.CredentialBlob, blobBytes, 0, (int)cred.CredentialBlobSize);
                    string json = Encoding.Unicode.GetString(blobBytes);
                    // A blob that is not valid payload JSON throws here, and the outer catch turns
                    // that into null.
                    var payload = JsonSerializer.Deserialize<CredentialPayload>(json);
                    if (payload == null) return null;
                    return (payload.Username ?? "", payload.Password ?? "");
                }
                finally
                {
                    CredFree(credPtr);
                }
            }
            catch
            {
                return null;
            }
        }

        public static bool DeleteCredentials(SavedServer server)
        {
            try
            {
                string target = GetTargetName(server);
                // CredDelete returns false when no entry exists for the target.
                return CredDelete(target, CRED_TYPE_GENERIC, 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Serialized with the default property names Username and Password, which both save and
        /// read depend on.
        /// </summary>
        private class CredentialPayload
        {
            public string Username { get; set; } = "";
            public string Password { get; set; } = "";
        }
    }

    public class DiscoveredDevice
    {
        [JsonPropertyName("type")]
        public string Type { get; set; } = "";

        [JsonPropertyName("name")]
        public string Name { get; set; } = "";

        [JsonPropertyName("hostname")]
        public string Hostname { get; set; } = "";

        [JsonPropertyName("ipAddress")]
        public string IpAddress { get; set; } = "";

        [JsonPropertyName("port")]
        public int Port { get; set; }

        /// <summary>
        /// A device counts as added when any saved server has a DeviceId equal to Hostname or an
        /// IpAddress equal to IpAddress, compared case-insensitively; blank values never match. For
        /// example, a saved DeviceId "pc01" and Hostname "PC01" give "Name | PC01 | ip | Pridané".
        /// </summary>
        public override string ToString()
        {
            bool isAdded = false;
            foreach (var srv in ServerRepository.Servers)
            {
                if (!string.IsNullOrWhiteSpace(srv.DeviceId) && !string.IsNullOrWhiteSpace(Hostname) &&
                    string.Equals(srv.DeviceId, Hostname, StringComparison.OrdinalIgnoreCase))
                {
                    isAdded = true;
                    break;
                }
                if (!string.IsNullOrWhiteSpace(srv.IpAddress) && !string.IsNullOrWhiteSpace(IpAddress) &&
                    string.Equals(srv.IpAddress, IpAddress, StringComparison.OrdinalIgnoreCase))
                {
                    isAdded = true;
                    break;
                }
            }

            string baseText = $"{Name} | {Hostname.ToUpper()} | {IpAddress}";
            if (isAdded) baseText += " | Pridané";
            return baseText;
        }
    }

    public class SavedServer
    {
        public string DeviceName { get; set; } = "";
        public string DeviceId { get; set; } = "";
        public string IpAddress { get; set; } = "";
        public string CustomName { get; set; } = "";
        public DateTime? LastOpened { get; set; }
    }

    /// <summary>
    /// The saved servers, kept as JSON in the user's application data folder under OBDATIX. The
    /// file is read on first use and written by every Add and Update.
    /// </summary>
    public static class ServerRepository
    {
        /// <summary>
        /// Resolves to OBDATIX\servers.json under the roaming application data folder.
        /// </summary>
        private static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OBDATIX", "servers.json");

        /// <summary>
        /// Initialized once, when the class is first used. A file that holds JSON null gives an
        /// empty list, and malformed JSON makes that first access throw.
        /// </summary>
        public static List<SavedServer> Servers { get; } = File.Exists(FilePath)
            ? JsonSerializer.Deserialize<List<SavedServer>>(File.ReadAllText(FilePath)) ?? new()
            : new();

        public static void Add(SavedServer server)
        {
            Servers.Add(server);
            Save();
        }

        public static void Update(int index, SavedServer server)
        {
            // index must lie within Servers; the stored object is replaced, not modified.
            Servers[index] = server;
            Save();
        }

        private static void Save()
        {
            // WriteAllText does not create missing folders, so the folder is created first; if it
            // already exists, this does nothing.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            // The whole list is rewritten on every save.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Servers));
        }
    }
}
