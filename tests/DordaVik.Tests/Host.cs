using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DordaVik.Tests
{
    /// <summary>
    /// Calls the plug-in as the HIS does, on an STA thread of its own, while a WinForms timer
    /// answers each dialog that opens with the next answer in line, through the form's own controls.
    /// </summary>
    static class Host
    {
        public static readonly string Examples = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "../../../../../examples"));

        public static JObject Example(string name)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(Examples, name + ".json")));
        }

        /// <summary>
        /// An answer: fills and closes a form of type T.
        /// </summary>
        public static Func<Form, bool> On<T>(Action<T> answer) where T : Form
        {
            return f =>
            {
                if (!(f is T)) return false;
                answer((T)f);
                return true;
            };
        }

        /// <summary>
        /// Clicks the button with the given text on the form of type T (a message box is a form too).
        /// </summary>
        public static Func<Form, bool> Click<T>(string buttonText) where T : Form
        {
            return On<T>(f => Find<Button>(f).First(b => b.Text == buttonText).PerformClick());
        }

        /// <summary>
        /// Answers a message box with the given button (OK, Yes, No), handing its text to seen.
        /// </summary>
        public static Func<Form, bool> MessageBox(string button, Action<string> seen = null)
        {
            return f =>
            {
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text == null) return false;
                if (seen != null) seen((string)text.GetValue(f));
                Find<Button>(f).First(b => b.Text == button).PerformClick();
                return true;
            };
        }

        public static IEnumerable<C> Find<C>(Control parent) where C : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is C) yield return (C)c;
                foreach (C inner in Find<C>(c)) yield return inner;
            }
        }

        /// <summary>
        /// Runs entry(new InsuBusiness(), request) and asserts every answer was used.
        /// </summary>
        public static JObject Call(Func<IInsuBusiness, string, string> entry, JObject request, params Func<Form, bool>[] answers)
        {
            string result = CallText(entry, request, answers);
            return result == "" ? new JObject() : JObject.Parse(result);
        }

        /// <summary>
        /// Call, with the answer as the text it came in.
        /// </summary>
        public static string CallText(Func<IInsuBusiness, string, string> entry, JObject request, params Func<Form, bool>[] answers)
        {
            string result = null;
            Exception error = null;
            LinkedList<Func<Form, bool>> pending = new LinkedList<Func<Form, bool>>(answers);
            Thread thread = new Thread(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
                HashSet<Form> answered = new HashSet<Form>();
                timer.Tick += (s, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Visible && !answered.Contains(o));
                    if (f == null || pending.Count == 0) return;
                    // Taken from the line before it runs, and run after this tick (Mono does not tick
                    // a timer again inside its own Tick), so that a message box it opens gets the next answer.
                    Func<Form, bool> answer = pending.First.Value;
                    pending.RemoveFirst();
                    answered.Add(f);
                    f.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (answer(f)) return;
                        }
                        catch (Exception ex)
                        {
                            error = error ?? ex;
                            f.Close();
                            return;
                        }
                        pending.AddFirst(answer);
                        answered.Remove(f);
                    }));
                };
                timer.Start();
                try
                {
                    result = entry(new InsuBusiness(), request.ToString());
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                }
                timer.Stop();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the call did not return");
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            Assert.Empty(pending);
            return result;
        }

        /// <summary>
        /// The rows of a query on the stand-ins' database (out/services.db), where the platform, the
        /// HIS and the center keep what they were handed.
        /// </summary>
        public static JArray Rows(string sql)
        {
            JArray rows = new JArray();
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(Examples, "../out/services.db") + ";Version=3"))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, conn))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                    {
                        JObject row = new JObject();
                        for (int i = 0; i < reader.FieldCount; i++) row.Add(reader.GetName(i), reader.IsDBNull(i) ? "" : Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                        rows.Add(row);
                    }
            }
            return rows;
        }

        public static void AssertSuccess(JObject answer)
        {
            Assert.True((int?)answer["errorCode"] == 0, answer.ToString());
        }

        public static void AssertError(JObject answer, string messagePart)
        {
            Assert.True((int?)answer["errorCode"] != 0, answer.ToString());
            Assert.Contains(messagePart, (string)answer["errorMessage"]);
        }
    }
}
