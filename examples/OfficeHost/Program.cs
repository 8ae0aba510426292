// OfficeHost: plays Office and its user for one of the four add-ins.
//   mono OfficeHost.exe powerpoint|excel|word|outlook [script]
// (under xvfb-run when no display is there: the add-ins' task panes are WinForms forms.)
// It prepares the host (its application stand-in, the add-in's policy and folders), starts the
// agent stand-in, creates the add-in's AddinModule and connects it as Office does, then runs the
// commands of the script, or of the console, one a line, printing after each what changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AddinExpress.MSO;
using ClassifierDialogs;

namespace OfficeHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: mono OfficeHost.exe " + string.Join("|", Drivers().Select(d => d.Name).ToArray()) + " [script]");
                return 2;
            }
            IHostDriver driver = Drivers().FirstOrDefault(d => d.Name == args[0].ToLowerInvariant());
            if (driver == null)
            {
                Console.WriteLine("unknown host '" + args[0] + "'");
                return 2;
            }
            HostContext ctx = new HostContext { Scripted = args.Length > 1 };
            TextReader input = args.Length > 1 ? (TextReader)new StreamReader(args[1]) : Console.In;
            Session session = new Session(driver, ctx);
            session.Start();
            try
            {
                string line;
                while ((line = NextLine(input, ctx)) != null)
                {
                    if (!session.Execute(line)) break;
                }
            }
            finally
            {
                session.Stop();
            }
            return 0;
        }

        private static string NextLine(TextReader input, HostContext ctx)
        {
            if (!ctx.Scripted) ctx.Out.Write("> ");
            return input.ReadLine();
        }

        /// <summary>Every IHostDriver of this assembly.</summary>
        public static List<IHostDriver> Drivers()
        {
            return typeof(Program).Assembly.GetTypes()
                .Where(t => typeof(IHostDriver).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                .Select(t => (IHostDriver)Activator.CreateInstance(t))
                .ToList();
        }
    }

    /// <summary>One run of a host with its add-in: start, commands, stop. Tests use it as the program does.</summary>
    public partial class Session
    {
        public readonly IHostDriver Driver;
        public readonly HostContext Ctx;
        private int agentPrinted, dialogsPrinted;

        public Session(IHostDriver driver, HostContext ctx)
        {
            Driver = driver;
            Ctx = ctx;
        }

        /// <summary>Prepares the host, starts the agent, registers the user, creates and connects the module.</summary>
        public void Start()
        {
            Ctx.AskUser = AskUser;
            Driver.Prepare(Ctx);
            if (Ctx.RequestsDirectory != null)
            {
                Ctx.Agent = new ClassifierAgent.Agent(Ctx.RequestsDirectory, Ctx.AgentPort);
                Ctx.Agent.Start();
            }
            UserDialogs.Register(AnswerDialog);
            Ctx.Module = Driver.CreateModule();
            Ctx.Out.WriteLine("# " + Driver.Name + ": " + Ctx.Module.GetType().FullName + " (" + Ctx.Module.GetProgID() + ") connected");
            List<string> before = Driver.Describe(Ctx);
            Ctx.Module.ConnectToHost(Driver.Application);
            Settle();
            PrintChanges(before, Driver.Describe(Ctx));
        }

        public void Stop()
        {
            if (Ctx.Module != null)
            {
                Ctx.Module.Guard(() => Ctx.Module.DisconnectFromHost());
                Ctx.Module = null;
            }
            UserDialogs.Register(null);
            if (Ctx.Agent != null) { Ctx.Agent.Dispose(); Ctx.Agent = null; }
        }

        /// <summary>Runs one command line; false for quit.</summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            if (Ctx.Scripted) Ctx.Out.WriteLine("> " + line);
            string[] words = Split(line);
            string command = words[0].ToLowerInvariant();
            string[] args = words.Skip(1).ToArray();
            if (command == "quit" || command == "exit") return false;
            List<string> before = Driver.Describe(Ctx);
            try
            {
                if (!RunCommon(command, args) && !Driver.Run(Ctx, command, args))
                {
                    Ctx.Out.WriteLine("unknown command '" + command + "' (help lists them)");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Ctx.Out.WriteLine("! " + ex.GetBaseException().Message);
            }
            Settle();
            PrintChanges(before, Driver.Describe(Ctx));
            return true;
        }

        /// <summary>What Office does after a user action: posted messages, UI refresh, timers; then what reached the agent.</summary>
        public void Settle()
        {
            Ctx.Module.ProcessMessages();
            Driver.AfterCommand(Ctx);
            Ctx.Module.ProcessMessages();
            System.Windows.Forms.Application.DoEvents();
            Thread.Sleep(100);
            PrintNew();
        }

        /// <summary>Prints the agent records and dialogs not printed yet.</summary>
        public void PrintNew()
        {
            if (Ctx.Agent != null)
            {
                lock (Ctx.Agent.Records)
                {
                    for (; agentPrinted < Ctx.Agent.Records.Count; agentPrinted++) Ctx.Out.WriteLine("  agent received: " + Ctx.Agent.Records[agentPrinted]);
                }
            }
            lock (UserDialogs.Asked) dialogsPrinted = UserDialogs.Asked.Count;
        }

        private void PrintChanges(List<string> before, List<string> after)
        {
            foreach (string l in before) if (!after.Contains(l)) Ctx.Out.WriteLine("  - " + l);
            foreach (string l in after) if (!before.Contains(l)) Ctx.Out.WriteLine("  + " + l);
        }

        /// <summary>Splits a command line into words; "double quotes" keep spaces.</summary>
        public static string[] Split(string line)
        {
            List<string> words = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i])) { i++; continue; }
                if (line[i] == '"')
                {
                    int end = line.IndexOf('"', i + 1);
                    if (end < 0) end = line.Length;
                    words.Add(line.Substring(i + 1, end - i - 1));
                    i = end + 1;
                }
                else
                {
                    int end = i;
                    while (end < line.Length && !char.IsWhiteSpace(line[end])) end++;
                    words.Add(line.Substring(i, end - i));
                    i = end;
                }
            }
            return words.ToArray();
        }
    }
}
