/*
 * Defines a repository node record, whose equality depends only on Type and a case-insensitive
 * Name, and a WebClient subclass that gives every request it builds one timeout, set in seconds,
 * and a shared cookie store. All HTTP requests from one client use the same CookieContainer, so
 * cookies from earlier responses go with later requests.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security;
using System.Net;

using System.Threading;

namespace RemoteObjLib
{
    public class RmtRepoNodeSharePoint
    {
        public string Name = "";
        public int Type = 1;
        public long Size = -1;
        public long ModifyTime;
        public int iRevision;

        public RmtRepoNodeSharePoint()
        { 
        }

        public RmtRepoNodeSharePoint(string name, int type, long size = -1, long modifyTime = 0, int rev = 0)
        {
            Name = name;
            Type = type;
            Size = size;
            ModifyTime = modifyTime;
            iRevision = rev;
        }

        public override bool Equals(object obj)
        {
            RmtRepoNodeSharePoint other = obj as RmtRepoNodeSharePoint;
            if (other == null)
                return false;
            // Size, ModifyTime and iRevision are ignored, so "A.txt" and "a.txt" with the same
            // Type are equal.
            return (this.Type == other.Type) && string.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }
        public override int GetHashCode()
        {
            // This uses the same case-insensitive comparer as Equals, so equal nodes hash alike.
            return Type ^ StringComparer.OrdinalIgnoreCase.GetHashCode(Name ?? "");
        }
    }

    public class CookieAwareWebClient : WebClient
    {
        public CookieContainer CookieContainer { get; set; } = new CookieContainer();
        private int m_timeout = 3600;
        public CookieAwareWebClient(int timeout)
        {
            m_timeout = timeout;
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);
            // A timeout of 3600 seconds becomes 3,600,000 milliseconds.
            request.Timeout = m_timeout * 1000; // Convert to milliseconds
            if (request is HttpWebRequest)
            {
                (request as HttpWebRequest).CookieContainer = this.CookieContainer;
                (request as HttpWebRequest).ReadWriteTimeout = m_timeout * 1000;
                (request as HttpWebRequest).ContinueTimeout = m_timeout * 1000;
            }
            return request;
        }


    }
}
