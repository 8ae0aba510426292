// Outlook's part of the agent stand-in: inspection requests of CyreVel (host tag "olk", "olkTS" for NORDATO, "olkMS" for MSIP: int32
// length, then UTF-16LE NUL-ended fields "olk", "", response path, signal path, label, userModified,
// from, to, cc, bcc, subject, subject file, body file(s), one path per attachment). The agent
// creates the signal file, writes the response (five empty lines: no headers, no label, no policy,
// no attachment to replace -- "no change") and then appends a 0 byte to the signal file, which is
// what the add-in's WaitForAgent waits for (the file grew and its last byte is 0).
using System;
using System.IO;

namespace ClassifierAgent
{
    public partial class Agent
    {
        partial void RegisterOutlook()
        {
            // ELVEDOR's, NORDATO's and MSIP's inspections of a mail.
            handlers["olk"] = AnswerOutlookInspection;
            handlers["olkTS"] = AnswerOutlookInspection;
            handlers["olkMS"] = AnswerOutlookInspection;
        }

        private void AnswerOutlookInspection(AgentRequest r)
        {
            Record(new AgentRecord { Kind = "inspection", Name = r.Name, Fields = r.Fields });
            if (r.Fields.Count < 4) return;
            string response = r.Fields[2], signal = r.Fields[3];
            try
            {
                File.WriteAllBytes(signal, new byte[] { 1 });
                File.WriteAllText(response, string.Join(Environment.NewLine, new string[5]) + Environment.NewLine);
                using (FileStream s = new FileStream(signal, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    s.WriteByte(0);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("ClassifierAgent: cannot answer " + r.Name + ": " + ex.Message);
            }
            TryDelete(r.Path);
        }
    }
}
