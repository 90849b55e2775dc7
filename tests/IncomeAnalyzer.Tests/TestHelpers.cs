using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IncomeAnalyzer;
using Modules;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IncomeAnalyzer.Tests
{
    /// <summary>
    /// Each test gets its own folder and the settings as the program starts with them.
    /// </summary>
    public abstract class TestBase : IDisposable
    {
        protected readonly string folder = Path.Combine(Path.GetTempPath(), "IncomeAnalyzerTests", Guid.NewGuid().ToString("N"));

        protected TestBase()
        {
            Directory.CreateDirectory(folder);
            IncomeSettings.FileName = "";
            IncomeSettings.DbSource = DbSourceType.LocalSQLiteDb;
            IncomeSettings.ShowEmptyCategories = false;
        }

        protected string PathOf(string fileName)
        {
            return Path.Combine(folder, fileName);
        }

        /// <summary>
        /// A main window, shown, on a new sample database.
        /// </summary>
        protected IncomeView OpenSampleView(string fileName = "sample.db")
        {
            IncomeView view = new IncomeView();
            view.Show();
            Assert.True(view.CreateDatabase(PathOf(fileName), true));
            return view;
        }

        public virtual void Dispose()
        {
            IncomeSettings.FileName = "";
            IncomeSettings.DbSource = DbSourceType.LocalSQLiteDb;
        }
    }

    public static class TestHelpers
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Runs action and answers each modal dialog it opens, the newest first: its text (a message
        /// box's message, else its caption) is recorded, then answer is called with it, or, with no
        /// answer, the dialog is closed.
        /// </summary>
        public static List<string> AnswerDialogs(Action action, Action<Form> answer = null)
        {
            List<string> texts = new List<string>();
            Timer timer = new Timer { Interval = 150 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible);
                if (dialog == null)
                {
                    return;
                }
                FieldInfo messageField = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                texts.Add(messageField != null ? (string)messageField.GetValue(dialog) : dialog.Text);
                if (answer != null)
                {
                    answer(dialog);
                }
                else
                {
                    dialog.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }

        /// <summary>
        /// Types text into a TextInputBox and presses OK; closes any other dialog with result.
        /// </summary>
        public static Action<Form> TypeOr(string text, DialogResult result)
        {
            return dialog =>
            {
                if (dialog is TextInputBox)
                {
                    dialog.Controls.OfType<TextBox>().Single().Text = text;
                    dialog.DialogResult = DialogResult.OK;
                }
                else
                {
                    dialog.DialogResult = result;
                }
            };
        }

        public static void Click(object owner, string buttonName)
        {
            Field<Button>(owner, buttonName).PerformClick();
        }
    }
}
