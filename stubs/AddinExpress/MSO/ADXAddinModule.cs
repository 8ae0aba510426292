// Stand-in for Add-in Express's ADXAddinModule (AddinExpress.MSO): the add-in's module, which Office
// creates and connects through IDTExtensibility2 as it does with a COM add-in. On connection it
// raises AddinInitialize, connects the app-events components of the module's designer container to
// the host application, builds the ribbon (OnRibbonBeforeCreate) and the task panes; on start-up
// completion it raises AddinStartupComplete; on shut-down AddinBeginShutdown and AddinFinalize.
// SendMessage posts to a queue that the host drains (ProcessMessages), as ADX's hidden window does.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Extensibility;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXError_EventHandler(object sender, ADXErrorEventArgs e);
    public delegate void ADXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);
    public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);

    public partial class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error) { ADXError = error; }
        public Exception ADXError { get; private set; }
        public bool Handled { get; set; }
    }

    public partial class ADXSendMessageEventArgs : EventArgs
    {
        public ADXSendMessageEventArgs(int message, IntPtr wParam, IntPtr lParam) { Message = message; WParam = wParam; LParam = lParam; }
        public int Message { get; private set; }
        public IntPtr WParam { get; private set; }
        public IntPtr LParam { get; private set; }
    }

    public enum ADXOfficeHostApp
    {
        ohaNone = 0,
        ohaExcel = 1,
        ohaWord = 2,
        ohaOutlook = 4,
        ohaPowerPoint = 8,
        ohaAccess = 16,
        ohaProject = 32,
        ohaFrontPage = 64,
        ohaMapPoint = 128,
        ohaVisio = 256,
        ohaPublisher = 512,
        ohaInfoPath = 1024
    }

    public partial class ADXAddinModule : Component, IDTExtensibility2
    {
        private readonly Queue<ADXSendMessageEventArgs> messages = new Queue<ADXSendMessageEventArgs>();

        public ADXAddinModule() { }

        public ADXAddinModule(IContainer container) { container.Add(this); }

        public string AddinName { get; set; }
        public string Description { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }

        /// <summary>The Office application object handed over on connection.</summary>
        public object HostApplication { get; private set; }

        public string HostName { get; private set; }

        /// <summary>The host's major version, read from its Version property ("16.0" gives 16).</summary>
        public int HostMajorVersion
        {
            get
            {
                try
                {
                    string v = Convert.ToString(HostApplication.GetType().GetProperty("Version").GetValue(HostApplication, null));
                    return int.Parse(v.Split('.')[0]);
                }
                catch (Exception) { return 0; }
            }
        }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXEvents_EventHandler AddinFinalize;
        public event ADXError_EventHandler OnError;
        public event ADXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate;
        public event ADXSendMessage_EventHandler OnSendMessage;

        /// <summary>The ProgId attribute of the module class, else its full name.</summary>
        public string GetProgID()
        {
            object[] a = GetType().GetCustomAttributes(typeof(ProgIdAttribute), false);
            return a.Length > 0 ? ((ProgIdAttribute)a[0]).Value : GetType().FullName;
        }

        /// <summary>Posts a message that OnSendMessage receives later, when the host processes messages.</summary>
        public void SendMessage(int message, IntPtr wParam, IntPtr lParam)
        {
            lock (messages) messages.Enqueue(new ADXSendMessageEventArgs(message, wParam, lParam));
        }

        public void SendMessage(int message) { SendMessage(message, IntPtr.Zero, IntPtr.Zero); }

        /// <summary>Host side: delivers the posted messages to OnSendMessage; returns how many.</summary>
        public int ProcessMessages()
        {
            int n = 0;
            while (true)
            {
                ADXSendMessageEventArgs m;
                lock (messages)
                {
                    if (messages.Count == 0) return n;
                    m = messages.Dequeue();
                }
                n++;
                Guard(() => { if (OnSendMessage != null) OnSendMessage(this, m); });
            }
        }

        /// <summary>Host side: the components the designer put in the module's container(s).</summary>
        public List<IComponent> GetComponents()
        {
            List<IComponent> list = new List<IComponent>();
            for (Type t = GetType(); t != null && t != typeof(ADXAddinModule); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    IContainer c = f.GetValue(this) as IContainer;
                    if (c == null) continue;
                    foreach (IComponent comp in c.Components)
                    {
                        if (!list.Contains(comp)) list.Add(comp);
                    }
                }
            }
            return list;
        }

        /// <summary>Host side: the components of type T, in designer order.</summary>
        public List<T> GetComponents<T>() where T : class
        {
            List<T> list = new List<T>();
            foreach (IComponent c in GetComponents())
            {
                if (c is T) list.Add((T)(object)c);
            }
            return list;
        }

        /// <summary>Runs an add-in handler as ADX does: an exception goes to OnError, not to Office.</summary>
        public void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ADXErrorEventArgs e = new ADXErrorEventArgs(ex);
                if (OnError != null) OnError(this, e);
                if (!e.Handled) Console.Error.WriteLine("ADX: unhandled add-in exception: " + ex);
            }
        }

        // ------------------------------------------------------------ IDTExtensibility2
        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            HostApplication = Application;
            HostName = Convert.ToString(Application.GetType().GetProperty("Name") != null ? Application.GetType().GetProperty("Name").GetValue(Application, null) : "");
            if (AddinInitialize != null) AddinInitialize(this, EventArgs.Empty);
            foreach (ADXAppEventsBase events in GetComponents<ADXAppEventsBase>())
            {
                events.ConnectTo(this, Application);
            }
            string ribbonId = RibbonIdFor(SupportedApps);
            if (OnRibbonBeforeCreate != null) OnRibbonBeforeCreate(this, ribbonId);
            foreach (ADXRibbonCustomControl c in GetComponents<ADXRibbonCustomControl>())
            {
                c.Module = this;
            }
            foreach (ADXTaskPanesManagerBase m in GetComponents<ADXTaskPanesManagerBase>())
            {
                m.Connect(Application);
            }
        }

        public void OnStartupComplete(ref Array custom)
        {
            if (AddinStartupComplete != null) AddinStartupComplete(this, EventArgs.Empty);
        }

        public void OnBeginShutdown(ref Array custom)
        {
            if (AddinBeginShutdown != null) AddinBeginShutdown(this, EventArgs.Empty);
        }

        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
            foreach (ADXAppEventsBase events in GetComponents<ADXAppEventsBase>())
            {
                events.Disconnect();
            }
            if (AddinFinalize != null) AddinFinalize(this, EventArgs.Empty);
            Dispose();
        }

        public void OnAddInsUpdate(ref Array custom) { }

        private static string RibbonIdFor(ADXOfficeHostApp app)
        {
            switch (app)
            {
                case ADXOfficeHostApp.ohaPowerPoint: return "Microsoft.PowerPoint.Presentation";
                case ADXOfficeHostApp.ohaExcel: return "Microsoft.Excel.Workbook";
                case ADXOfficeHostApp.ohaWord: return "Microsoft.Word.Document";
                case ADXOfficeHostApp.ohaOutlook: return "Microsoft.Outlook.Explorer";
                default: return string.Empty;
            }
        }

        // ------------------------------------------------------------ host-side helpers
        /// <summary>Host side: connects the module to the application as Office does at start-up.</summary>
        public void ConnectToHost(object application)
        {
            Array custom = new object[0];
            OnConnection(application, ext_ConnectMode.ext_cm_Startup, this, ref custom);
            OnStartupComplete(ref custom);
        }

        /// <summary>Host side: shuts the module down as Office does when it quits.</summary>
        public void DisconnectFromHost()
        {
            Array custom = new object[0];
            OnBeginShutdown(ref custom);
            OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }
    }
}
