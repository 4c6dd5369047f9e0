using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KmlTool.Tests
{
    /// <summary>
    /// Plays the user at the modal dialogs the program opens (Mono's own dialog windows): each one
    /// that appears takes the next answer. A file dialog gets the answer typed into its file name
    /// box and its Open/Save button pressed; a message box gets the button with the answer's text
    /// ("OK", "Yes", "No"). Past the last answer, message boxes get OK and file dialogs Cancel.
    /// The texts of the message boxes are kept in Messages.
    /// </summary>
    internal sealed class User : IDisposable
    {
        readonly Queue<string> answers;
        readonly HashSet<Form> answered = new HashSet<Form>();
        readonly Timer timer = new Timer();
        public readonly List<string> Messages = new List<string>();

        public User(params string[] answers)
        {
            this.answers = new Queue<string>(answers);
            timer.Interval = 50;
            timer.Tick += delegate { Answer(); };
            timer.Start();
        }

        void Answer()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!f.Modal || !f.Visible || answered.Contains(f))
                {
                    continue;
                }
                answered.Add(f);
                string answer = answers.Count > 0 ? answers.Dequeue() : null;
                List<Button> buttons = Controls<Button>(f).ToList();
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(f));
                    buttons.First(b => answer == null || b.Text == answer).PerformClick();
                }
                else if (answer == null)
                {
                    buttons.First(b => b.Text == "Cancel").PerformClick();
                }
                else
                {
                    Controls<ComboBox>(f).Last(c => c.GetType() == typeof(ComboBox)).Text = answer;
                    buttons.First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
                }
            }
        }

        static IEnumerable<T> Controls<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                {
                    yield return (T)c;
                }
                foreach (T inner in Controls<T>(c))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>
        /// The tool's 文件 → 打开kml或kmz method (openkmlorkmzfile), the user picking path in the
        /// file dialog and then giving answers; returns the texts of the message boxes.
        /// </summary>
        public static List<string> Import(Form tool, string path, params string[] answers)
        {
            using (User user = new User(new[] { path }.Concat(answers).ToArray()))
            {
                tool.GetType().GetMethod("openkmlorkmzfile").Invoke(tool, null);
                return user.Messages;
            }
        }

        /// <summary>
        /// A private field of a window, such as one of its controls.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// The program's windows of type T that are open now.
        /// </summary>
        public static List<T> Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().ToList();
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }

    /// <summary>
    /// The program's folder as the tests see it (the folder Application.StartupPath names), with
    /// the two cache folders emptied before each test class that asks for it.
    /// </summary>
    public class ProgramFolder
    {
        public readonly string Dir = Application.StartupPath;

        public ProgramFolder()
        {
            foreach (string cache in new[] { "已经导入的数据库", "已经导入的KML或KMZ文件" })
            {
                string path = Path.Combine(Dir, cache);
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                Directory.CreateDirectory(path);
            }
        }
    }
}
