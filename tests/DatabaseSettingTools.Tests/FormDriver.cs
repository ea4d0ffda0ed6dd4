using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DatabaseSettingTools.Tests
{
    [CollectionDefinition("forms")]
    public class FormsCollection : ICollectionFixture<Display>
    {
    }

    /// <summary>
    /// Starts an Xvfb display for the forms when none is set.
    /// </summary>
    public class Display
    {
        public Display()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                return;
            }
            int display = Enumerable.Range(90, 9).First(n => !File.Exists("/tmp/.X11-unix/X" + n) && !File.Exists("/tmp/.X" + n + "-lock"));
            // The display lives as long as this test process.
            string script = string.Format("Xvfb :{0} -nolisten tcp & x=$!; while kill -0 {1} 2>/dev/null; do sleep 1; done; kill $x", display, Process.GetCurrentProcess().Id);
            Process.Start(new ProcessStartInfo("sh", "-c \"" + script + "\"") { UseShellExecute = false });
            for (int i = 0; i < 50 && !File.Exists("/tmp/.X11-unix/X" + display); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Environment.SetEnvironmentVariable("DISPLAY", ":" + display);
        }
    }

    /// <summary>
    /// Drives a tool's form as a user would: fills its fields, raises a button's handler, and
    /// answers each message box the handler shows, keeping the boxes' texts.
    /// </summary>
    internal static class FormDriver
    {

        /// <summary>
        /// Makes sure the stand-in holds the database the tool connects to.
        /// </summary>
        public static void CreateDatabase(string name)
        {
            using (SqlConnection connection = new SqlConnection("Data Source=127.0.0.1;Initial Catalog=master;User ID=sa;Password=sa;Pooling=false"))
            using (SqlCommand command = new SqlCommand(string.Format("IF DB_ID('{0}') IS NULL CREATE DATABASE {0}", name), connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        public static void Fill(object form, string host, string instance, bool windowsAuth, string account = "", string password = "", string confirm = null)
        {
            Get<TextBox>(form, "txtHostName").Text = host;
            Get<TextBox>(form, "txtInstanceName").Text = instance;
            Get<RadioButton>(form, windowsAuth ? "rdWinAuth" : "rdSQLAuth").PerformClick();
            Get<TextBox>(form, "txtAccountName").Text = account;
            Get<TextBox>(form, "txtPassword").Text = password;
            Get<TextBox>(form, "txtConfirmPassword").Text = confirm ?? password;
        }

        /// <summary>
        /// Raises the named handler; each message box it shows is answered with answer. Returns the
        /// boxes' texts in order.
        /// </summary>
        public static List<string> Click(Form form, string handler, DialogResult answer = DialogResult.OK)
        {
            List<string> texts = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        if (answered.Add(box))
                        {
                            texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                            box.DialogResult = answer;
                        }
                    }
                };
                timer.Start();
                form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
            }
            return texts;
        }
    }
}
