// Stand-in for NetApp's client library NetApp.Manage (the Manageability SDK), which no registry
// serves, and for the filers it talks to (see Filer.cs): NaElement, the ONTAPI request and answer
// trees; NaServer, which hands a request to the filer at its address with its administrator's
// account; and the exceptions a call throws: NaApiFailedException (the filer answered an ONTAPI
// error, with its errno) and NaException (no filer answers, or the account is refused).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetApp.Manage
{
    public class NaElement
    {
        private readonly string name;
        private string content;
        private readonly List<NaElement> children = new List<NaElement>();

        public NaElement(string name)
        {
            this.name = name;
        }

        public NaElement(string name, string content)
        {
            this.name = name;
            this.content = content;
        }

        public string GetName()
        {
            return name;
        }

        public string GetContent()
        {
            return content;
        }

        public void SetContent(string value)
        {
            content = value;
        }

        public List<NaElement> GetChildren()
        {
            return children;
        }

        public void AddChildElement(NaElement child)
        {
            children.Add(child);
        }

        public void AddNewChild(string childName, string childContent)
        {
            children.Add(new NaElement(childName, childContent));
        }

        public NaElement GetChildByName(string childName)
        {
            return children.FirstOrDefault(c => c.name == childName);
        }

        /// <summary>The content of the named child; null when there is no such child.</summary>
        public string GetChildContent(string childName)
        {
            NaElement child = GetChildByName(childName);
            return child == null ? null : child.content;
        }
    }

    public class NaException : Exception
    {
        public NaException(string message) : base(message)
        {
        }
    }

    public class NaApiFailedException : NaException
    {
        public NaApiFailedException(int errorNo, string reason) : base(reason)
        {
            ErrorNo = errorNo;
            Reason = reason;
        }

        public int ErrorNo { get; private set; }
        public string Reason { get; private set; }
    }

    /// <summary>A filer's ONTAPI server at an address, called with its administrator's account.</summary>
    public class NaServer
    {
        private readonly string server;
        private string user;
        private string password;

        public NaServer(string server, int majorVersion, int minorVersion)
        {
            this.server = server;
        }

        public void SetAdminUser(string user, string password)
        {
            this.user = user;
            this.password = password;
        }

        /// <summary>Runs the ONTAPI call on the filer and answers its output; an ONTAPI error throws NaApiFailedException.</summary>
        public NaElement InvokeElem(NaElement request)
        {
            return Filer.Invoke(server, user, password, request);
        }
    }
}
