using System;
using System.Linq;
using System.Windows.Forms;
using App.Reporting;
using SelnoNia.Desktop_Core.UI;
using Xunit;

namespace LivePolling.Tests.Sessions
{
    /// <summary>
    /// The session upload dialog (SessionUploadPresenter with the program's SessionUploadView) over
    /// the stand-in client of the cloud session store, on session.xml; the test acts in the dialog
    /// while it is shown, as a user would.
    /// </summary>
    [Collection("Presentation004")]
    public class SessionUploadTests : IDisposable
    {
        private readonly SessionServices services = new SessionServices("session.xml");
        private readonly PageRepository store = new PageRepository();
        private readonly SessionUploadPresenter upload;

        public SessionUploadTests()
        {
            ServiceLocator.Register<IStartable>(new ProxyConfigurator());
            ServiceLocator.Register<IDetailView>(new SessionUploadView());
            upload = new SessionUploadPresenter(store);
            upload.Start();
        }

        public void Dispose()
        {
            services.Dispose();
        }

        /// <summary>
        /// Opens the dialog and runs act in it once it shows; act ends by closing it.
        /// </summary>
        private void Open(Action<Form> act)
        {
            EventHandler idle = null;
            idle = delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Upload session" && f.Visible);
                if (form == null)
                    return;
                Application.Idle -= idle;
                try
                {
                    act(form);
                }
                finally
                {
                    Button("Close", form).PerformClick();
                }
            };
            Application.Idle += idle;
            upload.Stop();
        }

        private static Button Button(string text, Form form)
        {
            return form.Controls.OfType<Button>().Single(b => b.Text == text);
        }

        private static TextBox Box(int index, Form form)
        {
            return form.Controls.OfType<TextBox>().ElementAt(index);
        }

        [Fact]
        public void UploadAsksForTheUserThenFindsTheStoreUnreachableAndKeepsTheUserWhenAsked()
        {
            int refusedWithoutUser = 0, refusedBySignIn = 0;
            Open(form =>
            {
                Button("Upload", form).PerformClick();
                refusedWithoutUser = services.Invoker.Messages.Count;
                Box(0, form).Text = "ann";
                Box(1, form).Text = "secret";
                form.Controls.OfType<CheckBox>().Single().Checked = true;
                Button("Upload", form).PerformClick();
                refusedBySignIn = services.Invoker.Messages.Count - refusedWithoutUser;
            });
            // Each refusal is a message (its UiStrings text reads blank).
            Assert.Equal(1, refusedWithoutUser);
            Assert.Equal(1, refusedBySignIn);
            Assert.Equal("ann", store.GetDescription());

            string user = null, sessionName = null;
            bool remembered = false, fileBoxEnabled = false;
            Open(form =>
            {
                user = Box(0, form).Text;
                remembered = form.Controls.OfType<CheckBox>().Single().Checked;
                form.Controls.OfType<RadioButton>().ElementAt(1).Checked = true;
                fileBoxEnabled = Box(2, form).Enabled;
                sessionName = Box(3, form).Text;
                form.Controls.OfType<CheckBox>().Single().Checked = false;
            });
            Assert.Equal("ann", user);
            Assert.True(remembered);
            // Choosing a session file enables its box and clears the name.
            Assert.True(fileBoxEnabled);
            Assert.Equal(string.Empty, sessionName);
            // Closed without Remember: the user is forgotten.
            Assert.Equal(string.Empty, store.GetDescription());
        }
    }
}
