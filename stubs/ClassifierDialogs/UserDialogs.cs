// Managed side of the native dialog helper stand-in (ClassifierDialogs.c): lets whoever plays the
// user (OfficeHost, a test) answer the dialogs the add-ins open -- the native helper's dialogs, and
// the WinForms message boxes the add-ins show themselves (MessageBox.Show), which are answered and
// closed from a WinForms timer on the thread that registered.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ClassifierDialogs
{
    /// <summary>One dialog an add-in opened: the native function ("SelectFileClassification", ...) or "MessageBox",
    /// and its arguments; a list or pattern argument keeps its NUL separators.</summary>
    public class DialogRequest
    {
        public string Function;
        public string[] Args;

        /// <summary>The NUL-separated fields of argument i (a list's items, or a pattern's key/value pairs).</summary>
        public List<string> Fields(int i)
        {
            List<string> f = new List<string>((Args[i] ?? string.Empty).Split('\0'));
            while (f.Count > 0 && f[f.Count - 1].Length == 0) f.RemoveAt(f.Count - 1);
            return f;
        }

        /// <summary>The dialog as one line for printing.</summary>
        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (string a in Args) parts.Add("[" + (a ?? string.Empty).TrimEnd('\0').Replace('\0', '|') + "]");
            return Function + " " + string.Join(" ", parts.ToArray());
        }
    }

    /// <summary>What the user answered: Result is the index chosen (negative for none), nonzero for a cancelled
    /// justification, or a DialogResult for a message box; Text is the justification typed.</summary>
    public class DialogAnswer
    {
        public int Result;
        public string Text = string.Empty;

        public DialogAnswer() { }
        public DialogAnswer(int result, string text = "") { Result = result; Text = text ?? string.Empty; }
    }

    public static class UserDialogs
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int NativeCallback(IntPtr function, IntPtr args, int argsLength, IntPtr answer, int answerCapacity);

        [DllImport("ClassifierDialogs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ClassifierDialogs_SetCallback(NativeCallback cb);

        [DllImport("ClassifierDialogs", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void ClassifierDialogs_SetForegroundWindow(string title);

        /// <summary>The window the user has in front (its title), as user32's GetForegroundWindow/GetWindowText
        /// report it to the add-ins; null or empty for none.</summary>
        public static void SetForegroundWindow(string title)
        {
            ClassifierDialogs_SetForegroundWindow(title ?? string.Empty);
        }

        private static NativeCallback native;   // kept alive while registered
        private static Func<DialogRequest, DialogAnswer> user;
        private static Timer messageBoxTimer;

        /// <summary>Every dialog asked so far, in order (for printing and for tests).</summary>
        public static readonly List<DialogRequest> Asked = new List<DialogRequest>();

        /// <summary>Registers who answers the dialogs. Call it on the thread that runs the add-in (the UI thread):
        /// message boxes are found from a WinForms timer on it. Null unregisters.</summary>
        public static void Register(Func<DialogRequest, DialogAnswer> answer)
        {
            user = answer;
            if (answer == null)
            {
                ClassifierDialogs_SetCallback(null);
                native = null;
                if (messageBoxTimer != null) { messageBoxTimer.Stop(); messageBoxTimer.Dispose(); messageBoxTimer = null; }
                return;
            }
            native = OnNative;
            ClassifierDialogs_SetCallback(native);
            if (messageBoxTimer == null)
            {
                messageBoxTimer = new Timer { Interval = 50 };
                messageBoxTimer.Tick += OnMessageBoxTimer;
                messageBoxTimer.Start();
            }
        }

        private static DialogAnswer Ask(DialogRequest request)
        {
            lock (Asked) Asked.Add(request);
            return user != null ? (user(request) ?? new DialogAnswer(-1)) : new DialogAnswer(-1);
        }

        private static int OnNative(IntPtr function, IntPtr args, int argsLength, IntPtr answer, int answerCapacity)
        {
            DialogRequest request = new DialogRequest
            {
                Function = Marshal.PtrToStringUni(function),
                Args = argsLength == 0 ? new string[] { string.Empty } : Marshal.PtrToStringUni(args, argsLength).Split('\x1e')
            };
            DialogAnswer a = Ask(request);
            string text = a.Text ?? string.Empty;
            if (text.Length > answerCapacity - 1) text = text.Substring(0, answerCapacity - 1);
            char[] chars = (text + "\0").ToCharArray();
            Marshal.Copy(chars, 0, answer, chars.Length);
            return a.Result;
        }

        // Mono's MessageBox.Show runs a MessageBoxForm modally; its text and buttons are private fields.
        private static void OnMessageBoxTimer(object sender, EventArgs e)
        {
            foreach (Form f in new List<Form>(FormsOpen()))
            {
                if (f.GetType().Name != "MessageBoxForm" || !f.Visible || f.Tag as string == "answered") continue;
                f.Tag = "answered";
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                FieldInfo buttons = f.GetType().GetField("msgbox_buttons", BindingFlags.Instance | BindingFlags.NonPublic);
                DialogRequest request = new DialogRequest
                {
                    Function = "MessageBox",
                    Args = new[] { f.Text, text == null ? "" : (string)text.GetValue(f), buttons == null ? "" : buttons.GetValue(f).ToString() }
                };
                DialogAnswer a = Ask(request);
                f.DialogResult = (DialogResult)a.Result;
            }
        }

        private static IEnumerable<Form> FormsOpen()
        {
            foreach (Form f in Application.OpenForms) yield return f;
        }
    }
}
