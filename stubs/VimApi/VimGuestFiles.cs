// Stand-in for the vSphere Web Services SDK client (VimApi): the guest file manager the VMware
// provider (024) calls to deploy files into a VM's guest OS and to collect them. A guest's files
// are held by its VimGuest (Files: path, bytes; Directories); a transfer URL points at a small
// HTTP server of the stand-in on 127.0.0.1 (started on first use, on a free port): a PUT to an
// upload URL stores the bytes in the guest, a GET of a download URL answers them.
namespace VimApi
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Net;

	public class GuestFileAttributes
	{
		public DateTime modificationTime;
		public bool modificationTimeSpecified;
	}

	public class GuestWindowsFileAttributes : GuestFileAttributes
	{
		public bool hidden;
		public bool hiddenSpecified;
		public bool readOnly;
		public bool readOnlySpecified;
	}

	public class GuestPosixFileAttributes : GuestFileAttributes
	{
		public long permissions;
		public bool permissionsSpecified;
		public int ownerId;
		public bool ownerIdSpecified;
		public int groupId;
		public bool groupIdSpecified;
	}

	public class GuestFileInfo
	{
		public string path;
		public string type;
		public long size;
		public GuestFileAttributes attributes;
	}

	public class GuestListFileInfo
	{
		public GuestFileInfo[] files;
		public int remaining;
	}

	public class FileTransferInformation
	{
		public GuestFileAttributes attributes;
		public long size;
		public string url;
	}

	public class FileAlreadyExists : MethodFault
	{
	}

	public partial class VimGuest
	{
		/// <summary>The guest's files by path, with their bytes.</summary>
		public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The guest's directories.</summary>
		public HashSet<string> Directories = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "/", "C:\\" };
		/// <summary>The attributes last set on a path.</summary>
		public Dictionary<string, GuestFileAttributes> Attributes = new Dictionary<string, GuestFileAttributes>(StringComparer.OrdinalIgnoreCase);
	}

	public partial class VimService
	{
		private static string Trim(string path)
		{
			string trimmed = path.TrimEnd('/', '\\');
			return trimmed.Length == 0 || trimmed.EndsWith(":") ? path : trimmed;
		}

		private static string Parent(string path)
		{
			int i = Math.Max(path.LastIndexOf('/'), path.LastIndexOf('\\'));
			return i < 0 ? null : (i == 0 ? "/" : (path[i - 1] == ':' ? path.Substring(0, i + 1) : path.Substring(0, i)));
		}

		public GuestListFileInfo ListFilesInGuest(ManagedObjectReference fileManager, ManagedObjectReference vm, GuestAuthentication auth, string filePath, int index, int maxResults, string matchPattern)
		{
			VimObject obj;
			VimGuest guest = Guest(vm, auth, out obj);
			lock (guest)
			{
				string path = Trim(filePath);
				if (guest.Files.ContainsKey(path))
					return new GuestListFileInfo { files = new[] { new GuestFileInfo { path = path, type = "file", size = guest.Files[path].Length } } };
				if (!guest.Directories.Contains(path))
					throw new VimMethodFaultException(new NotFound(), "File " + filePath + " was not found");
				// The matchPattern argument is ignored here and every child is listed. The entries
				// also carry no attributes, while vSphere filters names by the pattern and fills
				// in their attributes.
				var children = guest.Files.Keys.Where(f => Parent(f) == path).Select(f => new GuestFileInfo { path = f, type = "file", size = guest.Files[f].Length })
					.Concat(guest.Directories.Where(d => d != path && Parent(d) == path).Select(d => new GuestFileInfo { path = d, type = "directory" })).ToList();
				var page = children.Skip(index).Take(maxResults > 0 ? maxResults : children.Count).ToArray();
				return new GuestListFileInfo { files = page, remaining = Math.Max(0, children.Count - index - page.Length) };
			}
		}

		public void MakeDirectoryInGuest(ManagedObjectReference fileManager, ManagedObjectReference vm, GuestAuthentication auth, string directoryPath, bool createParentDirectories)
		{
			VimObject obj;
			VimGuest guest = Guest(vm, auth, out obj);
			lock (guest)
			{
				string path = Trim(directoryPath);
				if (guest.Directories.Contains(path) || guest.Files.ContainsKey(path))
					throw new VimMethodFaultException(new FileAlreadyExists(), "The file " + directoryPath + " already exists");
				var missing = new List<string>();
				for (string p = path; p != null && !guest.Directories.Contains(p); p = Parent(p))
					missing.Add(p);
				if (missing.Count > 1 && !createParentDirectories)
					throw new VimMethodFaultException(new NotFound(), "File " + Parent(path) + " was not found");
				foreach (string p in missing)
					guest.Directories.Add(p);
			}
		}

		public void ChangeFileAttributesInGuest(ManagedObjectReference fileManager, ManagedObjectReference vm, GuestAuthentication auth, string guestFilePath, GuestFileAttributes fileAttributes)
		{
			VimObject obj;
			VimGuest guest = Guest(vm, auth, out obj);
			lock (guest)
			{
				string path = Trim(guestFilePath);
				if (!guest.Files.ContainsKey(path) && !guest.Directories.Contains(path))
					throw new VimMethodFaultException(new NotFound(), "File " + guestFilePath + " was not found");
				// Attributes are only recorded here. No hidden, read-only, permission, owner or
				// time change reaches the files as they are listed or downloaded.
				guest.Attributes[path] = fileAttributes;
			}
		}

		/// <summary>
		/// The URL the file's bytes are PUT to; the directory must exist, and an existing file is
		/// replaced only when overwrite is set.
		/// </summary>
		public string InitiateFileTransferToGuest(ManagedObjectReference fileManager, ManagedObjectReference vm, GuestAuthentication auth, string guestFilePath, GuestFileAttributes fileAttributes, long fileSize, bool overwrite)
		{
			VimObject obj;
			VimGuest guest = Guest(vm, auth, out obj);
			lock (guest)
			{
				if (!guest.Directories.Contains(Parent(guestFilePath) ?? ""))
					throw new VimMethodFaultException(new NotFound(), "File " + Parent(guestFilePath) + " was not found");
				if (guest.Files.ContainsKey(guestFilePath) && !overwrite)
					throw new VimMethodFaultException(new FileAlreadyExists(), "The file " + guestFilePath + " already exists");
				guest.Attributes[guestFilePath] = fileAttributes;
			}
			// The URL here is plain http on the loopback address and ready to use. vSphere gives
			// an https URL whose host part may be "*", which the caller replaces with the host's
			// address.
			return GuestFileServer.Url(guest, guestFilePath, true);
		}

		public FileTransferInformation InitiateFileTransferFromGuest(ManagedObjectReference fileManager, ManagedObjectReference vm, GuestAuthentication auth, string guestFilePath)
		{
			VimObject obj;
			VimGuest guest = Guest(vm, auth, out obj);
			lock (guest)
			{
				byte[] bytes;
				if (!guest.Files.TryGetValue(guestFilePath, out bytes))
					throw new VimMethodFaultException(new NotFound(), "File " + guestFilePath + " was not found");
				return new FileTransferInformation { size = bytes.Length, url = GuestFileServer.Url(guest, guestFilePath, false) };
			}
		}
	}

	/// <summary>
	/// The HTTP server of the guests' file transfers.
	/// </summary>
	internal static class GuestFileServer
	{
		private static HttpListener listener;
		private static int port;
		private static int count;
		private static readonly Dictionary<string, KeyValuePair<VimGuest, string>> transfers = new Dictionary<string, KeyValuePair<VimGuest, string>>();

		internal static string Url(VimGuest guest, string path, bool upload)
		{
			lock (transfers)
			{
				if (listener == null)
				{
					var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					port = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
					listener = new HttpListener();
					listener.Prefixes.Add("http://127.0.0.1:" + port + "/guestFile/");
					listener.Start();
					new System.Threading.Thread(Serve) { IsBackground = true }.Start();
				}
				string id = (++count) + (upload ? "u" : "d");
				transfers[id] = new KeyValuePair<VimGuest, string>(guest, path);
				return "http://127.0.0.1:" + port + "/guestFile/" + id;
			}
		}

		private static void Serve()
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					string id = context.Request.Url.Segments.Last();
					KeyValuePair<VimGuest, string> transfer;
					lock (transfers)
					{
						if (!transfers.TryGetValue(id, out transfer))
						{
							context.Response.StatusCode = 404;
							context.Response.Close();
							continue;
						}
						transfers.Remove(id);
					}
					if (id.EndsWith("u") && context.Request.HttpMethod == "PUT")
					{
						var buffer = new MemoryStream();
						context.Request.InputStream.CopyTo(buffer);
						lock (transfer.Key)
							transfer.Key.Files[transfer.Value] = buffer.ToArray();
						context.Response.StatusCode = 200;
					}
					else if (id.EndsWith("d") && context.Request.HttpMethod == "GET")
					{
						byte[] bytes;
						lock (transfer.Key)
							bytes = transfer.Key.Files[transfer.Value];
						context.Response.ContentLength64 = bytes.Length;
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					}
					else
						context.Response.StatusCode = 405;
					context.Response.Close();
				}
				catch (Exception)
				{
					context.Response.Abort();
				}
			}
		}
	}
}
