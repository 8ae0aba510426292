// Writes an add-in's binary policy file from its sample in plain XML, next to OfficeHost.exe as
// <host>.policy.xml (powerpoint.policy.xml, excel.policy.xml, ...). The sample lists the fields in
// file order; the writer puts the int32 total length first, then each field:
//   <uint32 name="...">5</uint32>        a little-endian 32-bit value
//   <xml name="..."> <Root>...</Root> </xml>   an int32 byte length + the element as UTF-8
// so a sample for another layout (Outlook's) needs no code, only its fields in order. In the XML
// blocks {USER} becomes this machine's "DOMAIN\user" (Environment.UserDomainName\UserName) and
// {COMPUTER} its name, as the agent would write them. A driver calls
// Policy.Write(samplePath, policyPath) in Prepare; ReadUInt32 gives a field's value (e.g. the port);
// Rewrite is the hosts' "policy <sample>" command.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace OfficeHost
{
    public static class Policy
    {
        public static void Write(string samplePath, string policyPath)
        {
            File.WriteAllBytes(policyPath, Build(XElement.Load(samplePath)));
        }

        /// <summary>The agent rewrites the add-in's policy during a run, from a sample in the work folder
        /// or beside OfficeHost.exe (the add-ins that watch the file read it again).</summary>
        public static void Rewrite(HostContext ctx, string name, string policyPath)
        {
            string sample = File.Exists(ctx.FullPath(name)) ? ctx.FullPath(name) : Path.Combine(ctx.HostDirectory, name);
            Write(sample, policyPath);
            ctx.Out.WriteLine("  the agent wrote a new policy (" + Path.GetFileName(sample) + ")");
        }

        public static byte[] Build(XElement sample)
        {
            MemoryStream body = new MemoryStream();
            foreach (XElement f in sample.Elements())
            {
                if (f.Name.LocalName == "uint32")
                {
                    byte[] b = BitConverter.GetBytes(uint.Parse(f.Value.Trim()));
                    body.Write(b, 0, b.Length);
                }
                else if (f.Name.LocalName == "xml")
                {
                    XElement root = f.Elements().First();
                    string text = root.ToString(SaveOptions.DisableFormatting)
                        .Replace("{USER}", Environment.UserDomainName + "\\" + Environment.UserName)
                        .Replace("{COMPUTER}", Environment.MachineName);
                    byte[] xml = Encoding.UTF8.GetBytes(text);
                    byte[] len = BitConverter.GetBytes(xml.Length);
                    body.Write(len, 0, len.Length);
                    body.Write(xml, 0, xml.Length);
                }
            }
            byte[] all = new byte[4 + body.Length];
            BitConverter.GetBytes(all.Length).CopyTo(all, 0);
            body.ToArray().CopyTo(all, 4);
            return all;
        }

        /// <summary>The value of a named uint32 field of a sample.</summary>
        public static uint ReadUInt32(string samplePath, string name)
        {
            XElement f = XElement.Load(samplePath).Elements("uint32").First(e => (string)e.Attribute("name") == name);
            return uint.Parse(f.Value.Trim());
        }
    }
}
