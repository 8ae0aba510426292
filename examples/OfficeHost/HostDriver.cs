// OfficeHost plays Office and its user for one add-in. What differs per host lives in a driver:
//   PowerPointDriver.cs (004), ExcelDriver.cs (008), WordDriver.cs (014), OutlookDriver.cs (017).
// Program.cs finds every IHostDriver in this assembly by reflection and picks the one whose Name
// matches the first argument, so a new driver needs no registration.
//
// How a driver is used (Program.Run):
//   1. driver.Prepare(ctx): create the host stand-in's application object, write the add-in's
//      policy (ctx.PolicyFile(...) converts the sample policy <name>.policy.xml next to the exe into the
//      binary layout the add-in reads -- see Policy.cs), say where the agent's request folder is.
//   2. OfficeHost starts the agent (ClassifierAgent) on ctx.RequestsDirectory / ctx.AgentPort,
//      registers the dialog answerer (ClassifierDialogs.UserDialogs) and creates the module with
//      driver.CreateModule() (the add-in's AddinModule, as Office creates it: new + OnConnection).
//   3. Each script/console line: the common commands (Commands.cs: answer, menu, click, command,
//      agent, dialogs, state, wait, log ...) or driver.Run(...) for host ones (new, open, save, ...).
//      After each command the host drains the module's posted messages, raises the host's
//      UI refresh and prints what changed: driver.Describe() before/after, agent records, dialogs.
using System;
using System.Collections.Generic;
using System.IO;
using AddinExpress.MSO;

namespace OfficeHost
{
    public interface IHostDriver
    {
        /// <summary>The first argument that selects this host: "powerpoint", "excel", "word", "outlook".</summary>
        string Name { get; }

        /// <summary>Creates the host application object and the environment the add-in expects (policy, folders).</summary>
        void Prepare(HostContext ctx);

        /// <summary>The host stand-in's application object (handed to the module on connection).</summary>
        object Application { get; }

        /// <summary>Creates the add-in's AddinModule as Office does (its constructor).</summary>
        ADXAddinModule CreateModule();

        /// <summary>Runs a host command (new, open, save ...); false when the command is not this host's.</summary>
        bool Run(HostContext ctx, string command, string[] args);

        /// <summary>The current state worth comparing between commands, as lines: active document, its properties,
        /// XML part, header/footer/watermark shapes ... OfficeHost prints the lines that changed.</summary>
        List<string> Describe(HostContext ctx);

        /// <summary>The host UI refresh after a user action (CommandBarsUpdate and the like).</summary>
        void AfterCommand(HostContext ctx);

        /// <summary>One line per host command, for "help".</summary>
        IEnumerable<string> Help { get; }
    }

    /// <summary>What the program and the drivers share during a run.</summary>
    public class HostContext
    {
        public TextWriter Out = Console.Out;

        /// <summary>The running module, once created.</summary>
        public ADXAddinModule Module;

        /// <summary>The agent stand-in, once started.</summary>
        public ClassifierAgent.Agent Agent;

        /// <summary>Folder the agent watches (the add-in's request folder); set by the driver in Prepare.</summary>
        public string RequestsDirectory;

        /// <summary>HTTPS port of the agent (the policy's server port); 0 for none. Set by the driver in Prepare.</summary>
        public int AgentPort;

        /// <summary>Folder for the documents of the run (relative paths in commands are taken from here).</summary>
        public string WorkDirectory = Directory.GetCurrentDirectory();

        /// <summary>The directory of OfficeHost.exe (sample policies live there).</summary>
        public string HostDirectory = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Answers queued by "answer" commands (or by a test) for the dialogs to come, in order.</summary>
        public readonly Queue<string> Answers = new Queue<string>();

        /// <summary>False when the console plays the user: dialogs with no queued answer are asked on the console.</summary>
        public bool Scripted;

        /// <summary>Asks the user (queued answer, console, or cancel) and prints the question and the answer;
        /// drivers use it for the host's own prompts, e.g. AskUser("PowerPoint", "Save changes to 'Deck'?", "Yes/No/Cancel").</summary>
        public Func<string, string[], string> AskUser;

        public string FullPath(string path)
        {
            return Path.IsPathRooted(path) ? path : Path.Combine(WorkDirectory, path);
        }
    }
}
