using System;
using System.Linq;
using System.Windows.Forms;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// Keeps an OAuth client list file: start a new list or open one, add clients (OAuthClients),
    /// find a client by name or ID (ClientLookup) and save the list.
    /// </summary>
    public class OAuthClientWindow : Form
    {
        private const string XmlFilter = "XML documents (*.xml)|*.xml|All files (*.*)|*.*";

        private readonly ContextWrapper<OAuthClientListType> clients = new ContextWrapper<OAuthClientListType>();
        private readonly TextBox clientName = new TextBox();
        private readonly TextBox clientId = new TextBox();
        private readonly TextBox secretHash = new TextBox();
        private readonly TextBox scopes = new TextBox { Width = 200 };
        private readonly TextBox listing = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

        public OAuthClientWindow()
        {
            Text = "OAuth client list";
            Width = 760;
            Height = 420;
            FlowLayoutPanel fields = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            AddField(fields, "Name", clientName);
            AddField(fields, "ID", clientId);
            AddField(fields, "Secret hash", secretHash);
            AddField(fields, "Scopes (comma separated)", scopes);
            AddButton(fields, "New list", delegate { Act(NewList); });
            AddButton(fields, "Open...", delegate { Act(OpenList); });
            AddButton(fields, "Add client", delegate { Act(() => ShowList("Added: " + Describe(AddClient(clients.Document, clientName.Text, clientId.Text, secretHash.Text, scopes.Text)))); });
            AddButton(fields, "Find by name", delegate { Act(() => Show(ClientLookup.FindClientByName(clientName.Text, clients.Document), "named " + clientName.Text)); });
            AddButton(fields, "Find by ID", delegate { Act(() => Show(ClientLookup.FindClientById(clientId.Text, clients.Document), "with ID " + clientId.Text)); });
            AddButton(fields, "Save as...", delegate { Act(SaveList); });
            Controls.Add(listing);
            Controls.Add(fields);
            ActiveControl = clientName;
            NewList();
        }

        /// <summary>
        /// Adds a client to the list; the scopes are given comma separated.
        /// </summary>
        public static ClientType AddClient(OAuthClientListType list, string name, string id, string secretHash, string scopes)
        {
            ClientType client = OAuthClients.CreateClient(name, id, secretHash,
                scopes.Split(',').Select(scope => scope.Trim()).Where(scope => scope.Length > 0).ToList());
            list.cl = ArrayHelper.Append(client, list.cl);
            return client;
        }

        private void NewList()
        {
            clients.CreateNew();
            OAuthClients.ResetOAuthClientList(clients.Document);
            ShowList(null);
        }

        private void OpenList()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = XmlFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    clients.LoadFromFile(dialog.FileName);
                    ShowList("Opened " + dialog.FileName);
                }
            }
        }

        private void SaveList()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = XmlFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    clients.SaveToFile(dialog.FileName);
                    ShowList("Saved " + dialog.FileName);
                }
            }
        }

        private void Show(ClientType client, string wanted)
        {
            ShowList(client == null ? "No client " + wanted : "Found: " + Describe(client));
        }

        private void ShowList(string message)
        {
            ClientType[] list = clients.Document.cl ?? new ClientType[0];
            listing.Lines = new[] { list.Length + " clients (list version " + clients.Document.OAuthClientListVersion + ")" }
                .Concat(list.Select(Describe))
                .Concat(message == null ? new string[0] : new[] { string.Empty, message })
                .ToArray();
        }

        private static string Describe(ClientType client)
        {
            return client.pn + ", ID " + client.id + ", secret hash " + client.sh + ", scopes " + string.Join(" ", client.sc ?? new string[0]);
        }

        private void Act(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, XmlDocumentMenu.Describe(ex), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void AddField(FlowLayoutPanel panel, string label, TextBox box)
        {
            panel.Controls.Add(new Label { Text = label, AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            panel.Controls.Add(box);
        }

        private static void AddButton(FlowLayoutPanel panel, string text, EventHandler onClick)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += onClick;
            panel.Controls.Add(button);
        }
    }
}
