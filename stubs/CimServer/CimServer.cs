// Stand-in for a disk array's SMI-S provider: a CIM server answering CIM-XML (DSP0200/DSP0201) over
// HTTP on 127.0.0.1, for the SMI-S storage provider (022) and its CIM-XML client (ZenvoNor.WBEM).
// It holds an inventory of CIM instances (an XML file: each instance's namespace, class, the classes
// it is a kind of, keys and properties; associations are instances whose keys refer to others) and
// answers EnumerateInstances, GetInstance, Associators, References and SetProperty from it; the
// storage methods (CreateOrModifyElementFromStoragePool, ReturnToStoragePool, ExposePaths(WithName-
// AndHostType), HidePaths, CreateStorageHardwareID) change it and write it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace CimServer
{
    public class CimServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string inventoryPath;
        private readonly object sync = new object();

        public CimServer(int port, string inventoryPath)
        {
            this.inventoryPath = inventoryPath;
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: CimServer.exe <port> <inventory.xml>");
                Environment.Exit(2);
            }
            using (var server = new CimServer(int.Parse(args[0]), args[1]))
            {
                server.Start();
                Console.WriteLine("CIM server on 127.0.0.1:{0}; Enter stops it.", args[0]);
                Console.ReadLine();
            }
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                lock (sync)
                {
                    var inventory = new Inventory(XDocument.Load(inventoryPath));
                    if (!inventory.Authorized(context.Request.Headers["Authorization"]))
                    {
                        context.Response.StatusCode = 401;
                        context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"cimom\"");
                        context.Response.Close();
                        return;
                    }
                    XElement request = XDocument.Load(context.Request.InputStream).Root;
                    XElement message = request.Element("MESSAGE");
                    XElement answer = new Operations(inventory).Answer(message.Element("SIMPLEREQ").Elements().First());
                    inventory.Document.Save(inventoryPath);
                    var doc = new XElement("CIM", new XAttribute("CIMVERSION", "2.0"), new XAttribute("DTDVERSION", "2.0"),
                        new XElement("MESSAGE", new XAttribute("ID", (string)message.Attribute("ID")), new XAttribute("PROTOCOLVERSION", "1.0"),
                            new XElement("SIMPLERSP", answer)));
                    byte[] body = new UTF8Encoding(false).GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + doc.ToString(SaveOptions.DisableFormatting));
                    context.Response.ContentType = "application/xml; charset=\"utf-8\"";
                    context.Response.AddHeader("CIMOperation", "MethodResponse");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.StatusCode = 500;
                context.Response.Close();
            }
        }
    }
}
