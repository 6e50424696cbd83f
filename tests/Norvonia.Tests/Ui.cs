using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Norvonia.Tests
{
    /// <summary>
    /// Drives the programs' forms as a user does: a form runs on its own UI thread, the test acts
    /// on it through Do (waits) or Begin (for actions that open a dialog), then waits for the
    /// dialog or message box with WaitFor / Answer.
    /// </summary>
    public static class Ui
    {
        const int Timeout = 30000;
        static readonly List<Thread> threads = new List<Thread>();
        static readonly List<Form> shown = new List<Form>();

        /// <summary>Starts a UI thread once the earlier ones have ended.</summary>
        public static Thread Start(ThreadStart start)
        {
            lock (threads)
            {
                AwaitThreads();
                Thread thread = new Thread(start);
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                threads.Add(thread);
                return thread;
            }
        }

        /// <summary>Waits for an open form of type T (that match accepts) whose Load has run, and returns it.</summary>
        public static T WaitFor<T>(Func<T, bool> match = null) where T : Form
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < Timeout)
            {
                T form = null;
                try { form = Application.OpenForms.OfType<T>().LastOrDefault(f => match == null || match(f)); }
                catch (InvalidOperationException) { }
                if (form != null && IsReady(form))
                {
                    lock (shown)
                        shown.Add(form);
                    return form;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("no " + typeof(T).Name + " opened");
        }

        /// <summary>Waits for a message box, answers it with result and returns its text.</summary>
        public static string Answer(DialogResult result)
        {
            Form box = WaitFor<Form>(f => f.GetType().Name == "MessageBoxForm");
            string text = (string)Do(box, () => (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
            Do(box, () => box.DialogResult = result);
            // Its ShowDialog destroys its window when it returns to the code that showed it.
            Stopwatch watch = Stopwatch.StartNew();
            while (box.IsHandleCreated && watch.ElapsedMilliseconds < Timeout)
                Thread.Sleep(20);
            return text;
        }

        /// <summary>
        /// Waits for the UI threads started so far to end: with two threads reading Mono's X11
        /// connection, one may take the event that the other waits for (a scroll waits forever).
        /// </summary>
        public static void AwaitThreads()
        {
            lock (threads)
            {
                foreach (Thread earlier in threads)
                    earlier.Join(Timeout);
                threads.Clear();
            }
        }

        /// <summary>Disposes the forms WaitFor has returned, once their UI threads have ended.</summary>
        public static void DisposeShown()
        {
            AwaitThreads();
            lock (shown)
            {
                foreach (Form form in shown)
                    form.Dispose();
                shown.Clear();
            }
        }

        /// <summary>Runs action on the form's UI thread and waits for it.</summary>
        public static void Do(Control control, Action action)
        {
            control.Invoke(action);
        }

        public static TResult Do<TResult>(Control control, Func<TResult> function)
        {
            return (TResult)control.Invoke(function);
        }

        /// <summary>Starts action on the form's UI thread without waiting, for actions that open a dialog.</summary>
        public static void Begin(Control control, Action action)
        {
            control.BeginInvoke(action);
        }

        /// <summary>Closes the form and waits until it is gone (a dialog: until its ShowDialog has returned).</summary>
        public static void Close(Form form)
        {
            bool modal = form.Modal;
            Stopwatch watch = Stopwatch.StartNew();
            // Mono ends a thread's Application.Run with a quit message that a dialog's loop, still
            // ending on that thread, would take: a main form is closed once only its loop runs.
            while (!modal && watch.ElapsedMilliseconds < Timeout && Loops(form) > 1)
                Thread.Sleep(50);
            if (!form.IsDisposed)
                Begin(form, () => form.Close());
            watch.Restart();
            // A dialog is hidden at once; its ShowDialog destroys its window when it returns.
            while (!form.IsDisposed && (form.Visible || modal && form.IsHandleCreated) && watch.ElapsedMilliseconds < Timeout)
                Thread.Sleep(50);
        }

        /// <summary>A user's click on the control (a button or link that has no PerformClick), run on the calling thread.</summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        static int Loops(Form form)
        {
            try
            {
                return Do(form, () => new StackTrace().GetFrames().Count(frame => frame.GetMethod().Name == "RunLoop"));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>The value of a private field of the form, e.g. a designer control.</summary>
        public static TField Field<TField>(object owner, string name)
        {
            return (TField)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        // Mono lists a form before its window exists (Invoke then runs on the calling thread), and
        // handles calls from other threads while a Load waits in a nested loop: a form is ready
        // once its window exists, it is shown and no Load of its own type is running (a dialog
        // opened from another form's Load is ready while that Load waits for it).
        static bool IsReady(Form form)
        {
            try
            {
                return form.IsHandleCreated && form.InvokeRequired && (bool)form.Invoke(new Func<bool>(() => form.Visible
                    && !new StackTrace().GetFrames().Any(frame => frame.GetMethod().Name.EndsWith("_Load") && frame.GetMethod().DeclaringType == form.GetType())));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
