/*
 * Starts one WebConnectorHost process for the whole test collection and gives the tests a signing
 * HTTP client for it. HostCollection binds every class tagged with its Name to a single
 * HostFixture, which xUnit builds once and disposes after the last test. The fixture copies the
 * host's build output to a temporary folder and rewrites its config with the test key pair and the
 * ManagementServerStandIn's address. It then launches the host under Mono and waits for its
 * start-up line. Send signs each request with HMAC-SHA256, and HostTests uses its optional
 * arguments to break one part of a request at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The test classes share one host and one management-server stand-in, and run one after another.
    /// </summary>
    [CollectionDefinition(Name)]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
        /// <summary>
        /// Every class's [Collection] attribute must use this same constant to share the one
        /// fixture.
        /// </summary>
        public const string Name = "WebConnectorHost";
    }

    /// <summary>
    /// Runs WebConnectorHost.exe under Mono from a copy of its output, with an access key pair set
    /// in its config, on a free port of 127.0.0.1.
    /// </summary>
    public sealed class HostFixture : IDisposable
    {
        /// <summary>
        /// Written into the host's config by the constructor and sent in every Authorization
        /// header, so the two always agree.
        /// </summary>
        public const string AccessKeyId = "test-id";
        /// <summary>
        /// The default HMAC key in Send; tests pass another secret to show a mismatched signature
        /// is refused.
        /// </summary>
        public const string SecretAccessKey = "test-secret";

        private readonly Process process;
        /// <summary>
        /// A fresh temporary copy of the host's output, so rewriting the config never touches the
        /// build folder.
        /// </summary>
        private readonly string folder;

        /// <summary>
        /// Set only after the host reports it is listening; the relative paths given to Send
        /// resolve against it.
        /// </summary>
        public Uri BaseAddress { get; private set; }

        /// <summary>The management server's stand-in, in this process, on pvminf of the SQL Server stand-in.</summary>
        internal ManagementServerStandIn ManagementServer { get; private set; }

        public HostFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder until the solution file appears; past the
            // file-system root GetDirectoryName gives null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "ZenvoNor.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            string output = Path.Combine(root, "027_ZenvoNorWebConnector", "host", "bin", "Debug");
            folder = Path.Combine(Path.GetTempPath(), "webconnector-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(output))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            // Started before the config rewrite, because its Address goes into the replacement
            // below.
            ManagementServer = new ManagementServerStandIn(root);
            string config = Path.Combine(folder, "WebConnectorHost.exe.config");
            // Swaps whatever value the AccessKeyId setting holds for the test key; if the setting
            // is absent, the text is left unchanged.
            string text = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(config), "key=\"AccessKeyId\" value=\"[^\"]*\"", "key=\"AccessKeyId\" value=\"" + AccessKeyId + "\"");
            text = System.Text.RegularExpressions.Regex.Replace(text, "key=\"SecretAccessKey\" value=\"[^\"]*\"", "key=\"SecretAccessKey\" value=\"" + SecretAccessKey + "\"");
            // Points the host at this run's management server in place of the fixed one in the
            // shipped config.
            text = text.Replace("http://127.0.0.1:8732/UniversalConnectorServer", ManagementServer.Address);
            File.WriteAllText(config, text);

            // Port 0 makes the OS choose a free port; the listener is stopped at once so the host
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The port goes on the command line, and the output is redirected so the start-up line
            // can be read.
            process = Process.Start(new ProcessStartInfo("mono", "WebConnectorHost.exe " + port)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // ReadLine runs on a task so a silent host cannot block the constructor past the
            // 30-second wait.
            var read = System.Threading.Tasks.Task.Run(() => process.StandardOutput.ReadLine());
            string line = read.Wait(30000) ? read.Result : null;
            // A null line means a timeout or closed output; that, or any other first line, counts
            // as a failed start.
            if (line == null || !line.StartsWith("Listening on"))
            {
                // Kill throws InvalidOperationException for a process that has already exited;
                // ignoring it keeps the start error below.
                try { process.Kill(); } catch (InvalidOperationException) { }
                throw new InvalidOperationException("host did not start: " + line + process.StandardError.ReadToEnd());
            }
            BaseAddress = new Uri(string.Format("http://127.0.0.1:{0}/", port));
        }

        /// <summary>
        /// One request, signed unless sign is false; gives the status and the body.
        /// </summary>
        public Tuple<HttpStatusCode, string, string> Send(string method, string path, string secret = SecretAccessKey, string version = null, string json = null, bool sign = true, string signedMethod = null, string scheme = "SharedKeyLite", string contentType = "application/json")
        {
            // The path is relative and BaseAddress ends in a slash, so the path is appended after
            // the port.
            var request = (HttpWebRequest)WebRequest.Create(new Uri(BaseAddress, path));
            request.Method = method;
            request.Timeout = 20000;
            request.Proxy = null;
            // Date is set before signing because the signed string uses the header's formatted
            // value, which must match what the host receives.
            request.Date = DateTime.UtcNow;
            if (sign)
            {
                // The string to sign is the method, CRLF, the Date header, CRLF, then "/" plus the
                // path including any query; for example, GET firewalls signs
                // "GET\r\n<date>\r\n/firewalls". signedMethod lets a test sign one method while
                // sending another.
                string toSign = (signedMethod ?? method) + "\r\n" + request.Headers["Date"] + "\r\n" + "/" + path;
                // HMAC-SHA256 keyed with the UTF-8 bytes of the secret, then Base64-encoded.
                string signature = Convert.ToBase64String(new HMACSHA256(System.Text.Encoding.UTF8.GetBytes(secret)).ComputeHash(System.Text.Encoding.UTF8.GetBytes(toSign)));
                // The header reads "<scheme> test-id:<signature>"; the scheme argument lets a test
                // send a wrong scheme name.
                request.Headers["Authorization"] = scheme + " " + AccessKeyId + ":" + signature;
            }
            if (version != null)
            {
                request.Headers["x-ssc-api-version"] = version;
            }
            if (json != null)
            {
                // An empty json string still sends a content type and a body of length 0.
                byte[] body = System.Text.Encoding.UTF8.GetBytes(json);
                request.ContentType = contentType;
                request.ContentLength = body.Length;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            else if (method != "GET")
            {
                // PUT, POST and DELETE requests without json go out with an explicit empty body.
                request.ContentLength = 0;
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                // HttpWebRequest throws on 4xx and 5xx statuses; the attached response is kept so
                // tests can assert on error statuses and bodies, while failures with no response
                // still throw.
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                // Item1 is the status, Item2 the content type, Item3 the body text.
                return Tuple.Create(response.StatusCode, response.ContentType, reader.ReadToEnd());
            }
        }

        /// <summary>
        /// The job the response names was accepted and reads back as completed.
        /// </summary>
        public void AssertJobFinished(Tuple<HttpStatusCode, string, string> response)
        {
            // The body is the assertion message, so a refused job shows why it was refused.
            Assert.True(response.Item1 == HttpStatusCode.OK || response.Item1 == HttpStatusCode.Accepted, response.Item3);
            // The job id is the first "Id" field in the response body.
            string id = System.Text.RegularExpressions.Regex.Match(response.Item3, "\"Id\":\"([^\"]+)\"").Groups[1].Value;
            // No retry is made, so this passes only if the job reads as completed on its first
            // read-back.
            Assert.Contains("\"Completed\":true", Send("GET", "jobs/" + id).Item3);
        }

        public void Dispose()
        {
            // A process that has already exited makes Kill throw; that is ignored so the rest of
            // the cleanup still runs.
            try { process.Kill(); } catch (InvalidOperationException) { }
            process.WaitForExit(5000);
            // The management server is stopped after the host, which is its client.
            ManagementServer.Dispose();
            // Runs once both processes are gone, clearing what MadeRows.Note recorded during the
            // run.
            ZenvoNor.Tests.MadeRows.DeleteNoted();
            // A delete that fails with an IOException leaves the folder behind rather than failing
            // the run.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }

    [Collection(HostCollection.Name)]

    public class HostTests
    {
        private readonly HostFixture host;

        public HostTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void UnsignedRequestIsRefusedWithJsonError()
        {
            var response = host.Send("GET", "firewalls", sign: false);
            Assert.Equal(HttpStatusCode.Unauthorized, response.Item1);
            Assert.StartsWith("application/json", response.Item2);
            // The body is compared whole, so any change to the error JSON's field order or wording
            // breaks this.
            Assert.Equal("{\"Code\":401,\"Message\":\"Access denied.\"}", response.Item3);
        }

        [Fact]
        public void SignatureWithAnotherSecretIsRefused()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, host.Send("GET", "firewalls", secret: "other").Item1);
        }

        [Fact]
        public void SignatureCoversTheMethodAndNamesItsScheme()
        {
            // The first request is signed as GET but sent as DELETE, and the second names the
            // scheme SharedKey; both must be refused.
            Assert.Equal(HttpStatusCode.Unauthorized, host.Send("DELETE", "groups/", signedMethod: "GET").Item1);
            Assert.Equal(HttpStatusCode.Unauthorized, host.Send("DELETE", "groups/", scheme: "SharedKey").Item1);
        }

        [Fact]
        public void SignedJobRequestReachesItsValidator()
        {
            // An empty Hosts list gets past signing and parsing, so the 400 that mentions Hosts
            // comes from the job's own validation.
            var response = host.Send("POST", "jobs/startup", json: "{\"Hosts\":[]}");
            Assert.Equal(HttpStatusCode.BadRequest, response.Item1);
            Assert.Contains("Hosts", response.Item3);
        }

        [Fact]
        public void ApiVersionHeaderIsChecked()
        {
            // An unknown version is a bad request, while a known older one answers 404 for an
            // operation it lacks.
            Assert.Equal(HttpStatusCode.BadRequest, host.Send("GET", "firewalls", version: "1999-01-01").Item1);
            // Firewalls came with 2013-04-06: an older revision has no such operation.
            var response = host.Send("GET", "firewalls", version: "2012-03-04");
            Assert.Equal(HttpStatusCode.NotFound, response.Item1);
            Assert.Contains("EnumerateFirewall", response.Item3);
        }

        [Fact]
        public void RequestWithoutBodyOrOfTheWrongShapeIsAnsweredWithA400()
        {
            // An empty body with a content type is treated the same as no body at all.
            Assert.Equal("{\"Code\":400,\"Message\":\"Missing request body.\"}", host.Send("POST", "jobs/startup", json: "").Item3);
            Assert.Equal("{\"Code\":400,\"Message\":\"Missing request body.\"}", host.Send("PUT", "groups/g").Item3);
            // Hosts given as a number and a body that is not JSON are both answered with a 400.
            Assert.Equal(HttpStatusCode.BadRequest, host.Send("POST", "jobs/startup", json: "{\"Hosts\":5}").Item1);
            Assert.Equal(HttpStatusCode.BadRequest, host.Send("POST", "jobs/startup", json: "not json").Item1);
            // A width query value that is not a number is refused with a message about its format.
            var query = host.Send("GET", "console/screenshots/g/h?width=abc");
            Assert.Equal(HttpStatusCode.BadRequest, query.Item1);
            Assert.Contains("format", query.Item3);
        }

        [Fact]
        public void AKnownRouteAskedWithAnotherMethodIsNotAllowed()
        {
            // A whole-body compare that pins both the 405 code and its message.
            Assert.Equal("{\"Code\":405,\"Message\":\"Method not allowed.\"}", host.Send("PUT", "firewalls").Item3);
            // "jobs/{jobId}" (GET, DELETE) and "jobs/startup" (POST) match the path, neither the method.
            Assert.Equal(HttpStatusCode.MethodNotAllowed, host.Send("PUT", "jobs/startup").Item1);
        }

        [Fact]
        public void AnUploadedFileIsDownloadedWithOneContentType()
        {
            // The json parameter carries any text body; here the plain text "hello" is sent as
            // octet-stream.
            var upload = host.Send("POST", "files?fileid=&file=a.txt", json: "hello", contentType: "application/octet-stream");
            string id = System.Text.RegularExpressions.Regex.Match(upload.Item3, "\"FileID\":\"([^\"]+)\"").Groups[1].Value;

            var download = host.Send("GET", "files/" + id + "/download?file=a.txt");
            host.Send("DELETE", "files/" + id);

            // The download's content type must be exactly octet-stream, with nothing else
            // appended.
            Assert.Equal("application/octet-stream", download.Item2);
            Assert.Equal("hello", download.Item3);
        }

        [Fact]
        public void QueryValuesChooseTheTemplateThatNamesThem()
        {
            // The group query value names no group, so a 404 saying Group not found shows the
            // request reached the route that takes group.
            var response = host.Send("GET", "resourcepools?group=none-" + Guid.NewGuid().ToString("N"));
            Assert.Equal(HttpStatusCode.NotFound, response.Item1);
            Assert.Contains("Group not found", response.Item3);
        }

        [Fact]
        public void WildcardPathBindsOnlyItsVariable()
        {
            // "groups/{*group}" with nothing after "groups/" leaves the group blank.
            var response = host.Send("DELETE", "groups/");
            Assert.Equal(HttpStatusCode.BadRequest, response.Item1);
            Assert.Contains("Missing group parameter.", response.Item3);
        }
    }
}
