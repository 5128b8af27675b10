/*
 * Hosts the Manager's MainForm on one background STA thread, which runs the actions that Ui puts
 * in a blocking queue. Ui waits for each action and rethrows any exception on the caller with its
 * original stack. Each instance creates its own temporary folder and an editor settings file that
 * points at it, then opens the form. A 100 ms timer on the UI thread closes modal dialogs and
 * records their captions. The helpers reach private fields and protected methods by reflection,
 * and most actions are followed by Pump, so posted messages and watcher events reach the form
 * before the test checks anything.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Quadetix.LayoutUtilities.Common;
using Quadetix.LayoutUtilities.Manager;

namespace Tests
{
    /// <summary>
    /// The Manager's window as Program creates it, on one UI thread shared by all tests, over a
    /// folder of its own: a.clf, b.cla, notes.txt and the folder sub.
    /// </summary>
    public sealed class ManagerWindow : IDisposable
    {
        /// <summary>
        /// Only one thread consumes this queue, so actions run one at a time in the order they were
        /// added.
        /// </summary>
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        /// <summary>
        /// The static constructor starts the UI thread once for all instances. It is a background
        /// thread, so it does not keep the test process alive, and it is STA, as Windows Forms
        /// requires.
        /// </summary>
        static ManagerWindow()
        {
            var thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Runs action on the UI thread and waits for it.
        /// </summary>
        public static void Ui(Action action)
        {
            // The finally block always signals, so the caller never stays blocked when the action
            // throws. Ui must not be called from inside another Ui action, because the queue's
            // only thread would then wait for itself.
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// The GUID makes each instance's folder unique, so tests never share files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "manager-" + Guid.NewGuid().ToString("N"));
        public MainForm Form;
        /// <summary>
        /// The caption of each dialog that Answer closed.
        /// </summary>
        public readonly List<string> Dialogs = new List<string>();
        private DialogResult answer = DialogResult.OK;
        /// <summary>
        /// Called with each dialog before Answer closes it.
        /// </summary>
        public Action<Form> OnDialog;

        /// <summary>
        /// When keepFolder is false, the Manager settings file is deleted before the optional
        /// settings are saved, so no earlier test's layout carries over. The recent files include
        /// gone.clf, which never exists.
        /// </summary>
        public ManagerWindow(bool labelPrinter = false, ManagerSettings manager = null, bool keepFolder = false)
        {
            Directory.CreateDirectory(Path.Combine(Root, "sub"));
            File.Copy(Path.Combine(Exporter.Examples, "label.clf"), Path.Combine(Root, "a.clf"));
            File.Copy(Path.Combine(Exporter.Examples, "label.clf"), Path.Combine(Root, "b.cla"));
            File.WriteAllText(Path.Combine(Root, "notes.txt"), "not a layout");
            Directory.CreateDirectory(UserSettings.SettingsFolder);
            File.WriteAllText(UserSettings.EditorFile, JsonConvert.SerializeObject(new EditorSettings
            {
                InitialDirectory = Root,
                IsLabelPrinter = labelPrinter,
                RecentFiles = { Path.Combine(Root, "a.clf"), Path.Combine(Root, "gone.clf") },
            }));
            if (!keepFolder) File.Delete(UserSettings.ManagerFile);
            manager?.Save();
            Open();
        }

        public void Open()
        {
            Ui(() =>
            {
                // Each Open creates a new form and its own dialog timer, and the timer is disposed
                // when that form closes. Timer ticks still fire during a modal dialog's message
                // loop.
                Form = new MainForm();
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => CloseDialogs();
                timer.Start();
                Form.FormClosed += (s, e) => timer.Dispose();
                Form.Show();
            });
            Pump();
        }

        private void CloseDialogs()
        {
            // Only one dialog is closed per tick; a dialog opened by another is handled on a later
            // tick.
            foreach (Form f in Application.OpenForms)
            {
                if (f != Form && f.Modal && f.Visible)
                {
                    Dialogs.Add(f.GetType().Name + ": " + f.Text);
                    OnDialog?.Invoke(f);
                    f.DialogResult = answer;
                    f.Close();
                    return;
                }
            }
        }

        /// <summary>
        /// Later dialogs are answered with result.
        /// </summary>
        public void Answer(DialogResult result)
        {
            answer = result;
        }

        public void Pump(int milliseconds = 400)
        {
            // Each 20 ms slice runs DoEvents once on the UI thread. The pause between slices lets
            // other threads, such as the folder watcher, post their messages.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Ui(Application.DoEvents);
                Thread.Sleep(20);
            }
        }

        public T Get<T>(string field)
        {
            // Reads a private MainForm field by name; an unknown name makes GetField return null,
            // which ends in a NullReferenceException.
            return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>
        /// Calls a protected or private method of target (the form when null).
        /// </summary>
        public object Call(object target, string method, params object[] args)
        {
            object result = null;
            target = target ?? Form;
            Ui(() =>
            {
                // The search goes from the runtime type up through its base types, one level at a
                // time. The first method with a matching name and parameter count is invoked, so
                // among overloads with the same count, the one found first wins.
                for (Type t = target.GetType(); t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == method && m.GetParameters().Length == args.Length)
                        {
                            result = m.Invoke(target, args);
                            return;
                        }
                    }
                }
                // This exception is thrown on the UI thread, and Ui rethrows it to the test.
                throw new MissingMethodException(method);
            });
            Pump();
            return result;
        }

        /// <summary>
        /// Gives focus to the control as a click would (its Enter handler runs).
        /// </summary>
        public void Enter(string control)
        {
            Call(Get<Control>(control), "OnEnter", EventArgs.Empty);
        }

        public void Click(string item)
        {
            Ui(() => Get<ToolStripItem>(item).PerformClick());
            Pump();
        }

        /// <summary>
        /// A toolbar button clicked as the mouse does (Mono's PerformClick skips ItemClicked).
        /// </summary>
        public void ClickTool(string button)
        {
            Call(Get<ToolStrip>("toolStrip1"), "OnItemClicked", new ToolStripItemClickedEventArgs(Get<ToolStripItem>(button)));
        }

        public ListView List
        {
            get { return Get<ListView>("sortListView1"); }
        }

        public List<string> Names()
        {
            var names = new List<string>();
            // Unlike the other actions, Names only reads the list and does not pump.
            Ui(() => { foreach (ListViewItem item in List.Items) names.Add(item.Text); });
            return names;
        }

        public void Select(string name)
        {
            Ui(() =>
            {
                foreach (ListViewItem item in List.Items)
                {
                    // Exactly the items with a matching name end up selected; an unknown name
                    // clears the selection.
                    item.Selected = item.Text == name;
                }
            });
            Pump();
        }

        public void Close()
        {
            Ui(() => Form.Close());
            Pump(200);
        }

        public void Dispose()
        {
            // Checking IsDisposed first covers tests whose Exit has already disposed the form. The
            // folder is then deleted with everything in it.
            Ui(() => { if (!Form.IsDisposed) { Form.Close(); Form.Dispose(); } });
            Directory.Delete(Root, true);
        }
    }
}
