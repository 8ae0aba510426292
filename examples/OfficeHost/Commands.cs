// The commands every host shares, and the user's answers to dialogs.
//   answer <text>        queue the answer for the next dialog: a label (or its index) for a label
//                        menu, the justification text (or "cancel"), yes/no/cancel/ok for a box
//   ribbon               the add-in's ribbon controls and their state
//   menu [caption]       open a dynamic menu (the first, or the one with that caption) and list it
//   click <caption>      open the menu that holds the button and click it (the add-in's OnClick)
//   command <idMso>      run a built-in Office command the add-in intercepts (FileSaveAsPdfOrXps ...)
//   agent                every request the agent received;  dialogs  every dialog asked
//   state                the driver's full state;  wait <seconds>  let timers run
//   help, quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AddinExpress.MSO;
using ClassifierDialogs;

namespace OfficeHost
{
    public partial class Session
    {
        private bool RunCommon(string command, string[] args)
        {
            switch (command)
            {
                case "answer":
                    Ctx.Answers.Enqueue(string.Join(" ", args));
                    return true;
                case "ribbon":
                    foreach (ADXRibbonCustomControl c in Ctx.Module.GetComponents<ADXRibbonCustomControl>())
                        Ctx.Out.WriteLine("  " + c.GetType().Name + " " + (c.IdMso ?? c.Id) + ": " + c);
                    return true;
                case "menu":
                    {
                        ADXRibbonMenu menu = FindMenu(args.Length > 0 ? string.Join(" ", args) : null);
                        foreach (ADXRibbonCustomControl c in menu.Open(ActiveContext())) Ctx.Out.WriteLine("  | " + c);
                        return true;
                    }
                case "click":
                    Click(string.Join(" ", args));
                    return true;
                case "command":
                    {
                        ADXRibbonCommand cmd = Ctx.Module.GetComponents<ADXRibbonCommand>().FirstOrDefault(c => string.Equals(c.IdMso, args[0], StringComparison.OrdinalIgnoreCase));
                        if (cmd == null) { Ctx.Out.WriteLine("  the add-in does not intercept " + args[0] + "; Office runs it"); return true; }
                        Ctx.Out.WriteLine(cmd.Execute(ActiveContext()) ? "  " + args[0] + " goes ahead" : "  " + args[0] + " cancelled by the add-in");
                        return true;
                    }
                case "agent":
                    if (Ctx.Agent != null) lock (Ctx.Agent.Records) foreach (ClassifierAgent.AgentRecord r in Ctx.Agent.Records) Ctx.Out.WriteLine("  " + r);
                    return true;
                case "dialogs":
                    lock (UserDialogs.Asked) foreach (DialogRequest r in UserDialogs.Asked) Ctx.Out.WriteLine("  " + r);
                    return true;
                case "state":
                    foreach (string l in Driver.Describe(Ctx)) Ctx.Out.WriteLine("  " + l);
                    return true;
                case "wait":
                    {
                        DateTime end = DateTime.Now.AddSeconds(double.Parse(args[0], CultureInfo.InvariantCulture));
                        while (DateTime.Now < end)
                        {
                            Ctx.Module.ProcessMessages();
                            Application.DoEvents();
                            Thread.Sleep(50);
                        }
                        return true;
                    }
                case "help":
                    Ctx.Out.WriteLine("  answer <text> | ribbon | menu [caption] | click <caption> | command <idMso> | agent | dialogs | state | wait <s> | quit");
                    foreach (string h in Driver.Help) Ctx.Out.WriteLine("  " + h);
                    return true;
            }
            return false;
        }

        /// <summary>The context Office hands ribbon callbacks: the active window, if the host has one.</summary>
        private object ActiveContext()
        {
            try
            {
                object app = Driver.Application;
                System.Reflection.PropertyInfo p = app.GetType().GetProperty("ActiveWindow");
                return p == null ? null : p.GetValue(app, null);
            }
            catch (Exception) { return null; }
        }

        private ADXRibbonMenu FindMenu(string caption)
        {
            List<ADXRibbonMenu> menus = Ctx.Module.GetComponents<ADXRibbonMenu>();
            ADXRibbonMenu menu = caption == null ? menus.FirstOrDefault(m => m.Dynamic) ?? menus.FirstOrDefault()
                : menus.FirstOrDefault(m => string.Equals(m.Caption, caption, StringComparison.OrdinalIgnoreCase));
            if (menu == null) throw new InvalidOperationException("no menu " + caption);
            if (!menu.Visible || (menu.Parent != null && !menu.Parent.Visible)) Ctx.Out.WriteLine("  (the menu is hidden on the ribbon)");
            return menu;
        }

        /// <summary>Finds the button by caption in the add-in's menus (opening dynamic ones) or among its buttons, and clicks it.</summary>
        public void Click(string caption)
        {
            object context = ActiveContext();
            foreach (ADXRibbonMenu menu in Ctx.Module.GetComponents<ADXRibbonMenu>())
            {
                if (!menu.Visible) continue;
                ADXRibbonButton b = menu.Open(context).OfType<ADXRibbonButton>().FirstOrDefault(x => string.Equals(x.Caption, caption, StringComparison.OrdinalIgnoreCase));
                if (b != null) { b.Click(context); return; }
            }
            ADXRibbonButton button = Ctx.Module.GetComponents<ADXRibbonButton>().FirstOrDefault(x => string.Equals(x.Caption, caption, StringComparison.OrdinalIgnoreCase));
            if (button == null) throw new InvalidOperationException("no visible button '" + caption + "'");
            button.Click(context);
        }

        /// <summary>The user's answer to a dialog: a queued answer, else the console (interactive), else cancel.</summary>
        public DialogAnswer AnswerDialog(DialogRequest request)
        {
            return ToAnswer(request, AnswerText(request));
        }

        private string AnswerText(DialogRequest request)
        {
            Ctx.Out.WriteLine("  dialog: " + request);
            string text;
            if (Ctx.Answers.Count > 0) text = Ctx.Answers.Dequeue();
            else if (!Ctx.Scripted) { Ctx.Out.Write("  your answer> "); text = Console.ReadLine() ?? "cancel"; }
            else { Ctx.Out.WriteLine("  (no answer queued: cancelled)"); text = "cancel"; }
            Ctx.Out.WriteLine("  user answers: " + text);
            return text;
        }

        /// <summary>The host's own prompt (not the add-in's): asked like a dialog and recorded with them.</summary>
        private string AskUser(string function, string[] args)
        {
            DialogRequest request = new DialogRequest { Function = function, Args = args };
            lock (UserDialogs.Asked) UserDialogs.Asked.Add(request);
            return AnswerText(request);
        }

        public static DialogAnswer ToAnswer(DialogRequest request, string text)
        {
            bool cancel = string.Equals(text, "cancel", StringComparison.OrdinalIgnoreCase);
            switch (request.Function)
            {
                case "SelectFileClassification":
                case "SelectEmailClassification":
                case "ShowMenu":
                    {
                        if (cancel) return new DialogAnswer(-1);
                        List<string> items = request.Fields(request.Function == "ShowMenu" ? 1 : 0);
                        int index = items.FindIndex(i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase));
                        int n;
                        if (index < 0 && int.TryParse(text, out n)) index = n;
                        return new DialogAnswer(index);
                    }
                case "GetOverrideClassifyJustification":
                    return cancel ? new DialogAnswer(1) : new DialogAnswer(0, text);
                case "MessageBox":
                    {
                        DialogResult r;
                        if (!Enum.TryParse(text, true, out r)) r = cancel ? DialogResult.Cancel : DialogResult.OK;
                        return new DialogAnswer((int)r);
                    }
                default:
                    return new DialogAnswer(0, text);
            }
        }
    }
}
