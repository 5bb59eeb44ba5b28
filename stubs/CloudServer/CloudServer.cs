// Stand-in for the cloud sign-in and file storage service: answers the requests of src/cloud.cs on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

// Users come from a text file (id;name;password;status;end date;full name). Each owner's files are kept as a folder
// tree in dataDir/<owner>/, and the ids the program sees are kept in dataDir/<owner>.ids (id, tab, relative path).
public sealed class CloudServer : IDisposable
{
    public static readonly string[] OwnerZeroFolders = { "LIBEN", "LIBFR", "EXAMPLESEN", "EXAMPLESFR" };

    readonly HttpListener listener = new HttpListener();
    readonly string dataDir, usersFile;
    public int Port { get; }
    public string Endpoint => "http://127.0.0.1:" + Port + "/";

    public static CloudServer Start(int port, string dataDir, string usersFile = null)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        return new CloudServer(port, dataDir, usersFile ?? Path.Combine(AppContext.BaseDirectory, "users.txt"));
    }

    CloudServer(int port, string dataDir, string usersFile)
    {
        Port = port;
        this.dataDir = Path.GetFullPath(dataDir);
        this.usersFile = usersFile;
        foreach (string folder in OwnerZeroFolders)
            System.IO.Directory.CreateDirectory(Path.Combine(OwnerDir(0), folder));
        SeedLibrary(Path.Combine(OwnerDir(0), "LIBEN"));
        SeedLibrary(Path.Combine(OwnerDir(0), "LIBFR"));
        foreach (string folder in new[] { "EXAMPLESEN", "EXAMPLESFR" })
            if (!System.IO.File.Exists(Path.Combine(OwnerDir(0), folder, "cylinder.aso")))
                Pack(Path.Combine(OwnerDir(0), folder, "cylinder.aso"), CylinderExample());
        listener.Prefixes.Add(Endpoint);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Dispose() => listener.Close();

    void Serve()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            byte[] reply;
            try { reply = Answer(ctx.Request); }
            catch (Exception e) { Console.Error.WriteLine(e.Message); reply = Encoding.UTF8.GetBytes("*ERR"); }
            try
            {
                ctx.Response.ContentLength64 = reply.Length;
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }
    }

    // GET ?r=crypt(cmd) or a multipart POST (datas = crypt(cmd), bindata). GET answers are plain "*OKI..." (or the raw
    // file for "l"); POST answers are "!" + crypt + "?".
    byte[] Answer(HttpListenerRequest req)
    {
        bool post = req.HttpMethod == "POST";
        Dictionary<string, byte[]> form = post ? ReadMultipart(req) : new Dictionary<string, byte[]>();
        string crypted = post ? (form.TryGetValue("datas", out byte[] d) ? Encoding.UTF8.GetString(d) : null) : req.QueryString["r"];
        string cmd = "";
        string answer = null;
        byte[] file = null;
        if (crypted != null && ProgramEncoding.Decrypt(crypted, ref cmd))
            answer = Run(cmd.Split('*'), form.GetValueOrDefault("bindata"), out file);
        Console.WriteLine(req.HttpMethod + " " + cmd + " -> " + (file != null ? file.Length + " bytes" : answer ?? "*ERR").Replace('\x01', '|'));
        if (file != null)
            return file;
        if (answer == null)
            return Encoding.UTF8.GetBytes("*ERR");
        return Encoding.UTF8.GetBytes(post ? "!" + ProgramEncoding.Crypt(answer) + "?" : answer);
    }

    string Run(string[] a, byte[] bin, out byte[] file)
    {
        file = null;
        if (a[0] == "L" && a.Length == 3)
            return Login(a[1], a[2]);
        int owner = int.Parse(a[1]);
        Dictionary<int, string> ids = Scan(owner);
        string root = OwnerDir(owner);
        string path = a.Length > 2 && ids.TryGetValue(int.Parse(a[2]), out string p) ? Path.Combine(root, p) : null;
        switch (a[0])
        {
            case "d":
                return Listing(root, ids);
            case "l":
                if (path == null || !System.IO.File.Exists(path)) return null;
                file = System.IO.File.ReadAllBytes(path);
                return "";
            case "s":
                if (path == null || !System.IO.File.Exists(path) || bin == null) return null;
                System.IO.File.WriteAllBytes(path, bin);
                return "*OKI";
            case "c":
            {
                string dir = a[2] == "-1" ? root : path;
                string name = NameOf(bin);
                if (dir == null || !System.IO.Directory.Exists(dir) || name == null || Taken(dir, name, null)) return null;
                string target = Path.Combine(dir, name);
                if ((int.Parse(a[3]) & 1) != 0)
                    System.IO.Directory.CreateDirectory(target);
                else
                    System.IO.File.WriteAllBytes(target, new byte[0]);
                Scan(owner);
                return "*OKI";
            }
            case "r":
            {
                string dir = a[3] == "-1" ? root : ids.TryGetValue(int.Parse(a[3]), out string pp) ? Path.Combine(root, pp) : null;
                string name = NameOf(bin);
                if (path == null || dir == null || !System.IO.Directory.Exists(dir) || name == null || Taken(dir, name, path)) return null;
                string target = Path.Combine(dir, name);
                if (target != path)
                {
                    if (System.IO.Directory.Exists(path)) System.IO.Directory.Move(path, target); else System.IO.File.Move(path, target);
                }
                Renamed(owner, ids, Relative(root, path), Relative(root, target));
                return "*OKI";
            }
            case "D":
                if (path == null) return null;
                if (System.IO.Directory.Exists(path)) System.IO.Directory.Delete(path, true); else System.IO.File.Delete(path);
                Scan(owner);
                return "*OKI";
        }
        return null;
    }

    // One library item per component class of the program's .aco table (links are drawn, not taken from the
    // library): the object added and saved by lorvenor.asi itself, Deflate-packed as the program stores its files.
    static void SeedLibrary(string folder)
    {
        var table = (Array)typeof(lorvenor.asi).GetField("libasiobjs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        foreach (object entry in table)
        {
            string aco = (string)entry.GetType().GetField("txtname").GetValue(entry);
            string item = Path.Combine(folder, Path.ChangeExtension(aco, ".aso"));
            if (aco.Contains("link") || aco == "dummy.aco" || aco == "static.aco" || System.IO.File.Exists(item))
                continue;
            try
            {
                var asi = new lorvenor.asi();
                Put(asi, aco, 0, 0);
                Pack(item, asi.save(-2));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("No library item " + aco + ": " + e.Message);
            }
        }
    }

    // The example: a pneumatic supply piped to a cylinder, laid out and joined with links as the program's editor does.
    static byte[] CylinderExample()
    {
        var asi = new lorvenor.asi();
        uint supply = Put(asi, "alimpneu.aco", 2, 30), cylinder = Put(asi, "cylpneu.aco", 20, 10);
        var (x0, y0) = Connection(asi, supply, 0);
        var (x1, y1) = Connection(asi, cylinder, 0);
        Put(asi, "vlink.aco", x0, Math.Min(y0, y1), 0, Math.Abs(y1 - y0));
        Put(asi, "hlink.aco", Math.Min(x0, x1), y1, Math.Abs(x1 - x0), 0);
        return asi.save(-2);
    }

    static uint Put(lorvenor.asi asi, string aco, int x, int y, int w = -1, int h = -1)
    {
        byte[] text = Encoding.UTF8.GetBytes("//ASIITEM:BEGINOBJECT___$\r\n//ASIITEM___$:ACO=" + aco + "\r\n//ASIITEM:ENDOBJECT___$");
        var added = new List<uint>();
        uint n = 0, o = (uint)asi.GetObjectNumber();
        if (!asi.AddObject(null, ref text, ref added, ref n, true, false, true, false))
            throw new InvalidOperationException("AddObject " + aco);
        asi.SetObjectPos(o, x, y, 0);
        if (w >= 0)
        {
            asi.SetObjectSize(o, w * 10, h * 10);
            typeof(lorvenor.asi).GetMethod("asiinit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(asi, new object[] { (int)o });
        }
        return o;
    }

    // Grid point of connection k of object o, as the program's getmatrixconnexions gives it.
    static (int, int) Connection(lorvenor.asi asi, uint o, int k)
    {
        object[] args = { o, 0u, new decimal[100], new decimal[100], new int[100] };
        typeof(lorvenor.asi).GetMethod("getmatrixconnexions", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(asi, args);
        return ((int)((decimal[])args[2])[k], (int)((decimal[])args[3])[k]);
    }

    // Deflate-packed, as the program stores its files in the cloud.
    static void Pack(string file, byte[] data)
    {
        var packed = new MemoryStream();
        using (var deflate = new DeflateStream(packed, CompressionLevel.Optimal))
            deflate.Write(data);
        System.IO.File.WriteAllBytes(file, packed.ToArray());
    }

    string Login(string name, string password)
    {
        foreach (string line in System.IO.File.ReadAllLines(usersFile))
        {
            string[] u = line.Split(';');
            if (u.Length == 6 && !line.StartsWith("#") && u[1] == name && u[2] == password)
                return "*OKI\x01" + u[0] + "\x01" + u[3] + "\x01" + u[4] + "\x01" + u[5];
        }
        return null;
    }

    // The listing as filldir reads it: items split by \x01, fields by \x02 (id, stat, parent, date, length, name),
    // the name as "msb\x03lsb" pairs per UTF-16 unit; stat bit 0 marks a folder, root items have parent -1.
    static string Listing(string root, Dictionary<int, string> ids)
    {
        var byPath = ids.ToDictionary(kv => kv.Value, kv => kv.Key);
        var items = new List<string>();
        foreach (var kv in ids.OrderBy(kv => kv.Key))
        {
            string full = Path.Combine(root, kv.Value);
            bool dir = System.IO.Directory.Exists(full);
            int slash = kv.Value.LastIndexOf('/');
            string name = kv.Value.Substring(slash + 1);
            items.Add(string.Join("\x02", kv.Key, dir ? 1 : 0, slash < 0 ? -1 : byPath[kv.Value.Substring(0, slash)],
                System.IO.File.GetCreationTime(full).ToString("yyyy-MM-dd HH:mm"), dir ? 0 : new FileInfo(full).Length,
                string.Join("\x03", name.Select(c => (c >> 8) + "\x03" + (c & 255)))));
        }
        return "*OKI\x01" + string.Join("\x01", items);
    }

    string OwnerDir(int owner) => Path.Combine(dataDir, owner.ToString());

    static string Relative(string root, string path) => Path.GetRelativePath(root, path).Replace('\\', '/');

    // Names come as UTF-16 big endian; one path element only.
    static string NameOf(byte[] bin)
    {
        string name = bin == null ? null : Encoding.BigEndianUnicode.GetString(bin);
        return string.IsNullOrEmpty(name) || name == "." || name == ".." || name.IndexOfAny(new[] { '/', '\\' }) >= 0 ? null : name;
    }

    static bool Taken(string dir, string name, string except) =>
        System.IO.Directory.EnumerateFileSystemEntries(dir).Any(e => e != except && string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase));

    // Gives every file and folder of the owner an id, keeping the ids already given; forgets the ones gone.
    Dictionary<int, string> Scan(int owner)
    {
        string root = OwnerDir(owner);
        System.IO.Directory.CreateDirectory(root);
        var ids = new Dictionary<int, string>();
        if (System.IO.File.Exists(root + ".ids"))
            foreach (string line in System.IO.File.ReadAllLines(root + ".ids"))
                ids[int.Parse(line.Split('\t')[0])] = line.Substring(line.IndexOf('\t') + 1);
        var onDisk = System.IO.Directory.EnumerateFileSystemEntries(root, "*", SearchOption.AllDirectories).Select(e => Relative(root, e)).ToHashSet();
        bool changed = false;
        foreach (int id in ids.Keys.ToList())
            if (!onDisk.Contains(ids[id])) { ids.Remove(id); changed = true; }
        var known = ids.Values.ToHashSet();
        // ids are unique across owners: the program lists owner 0's examples and the user's files together, keyed on id
        int next = System.IO.Directory.EnumerateFiles(dataDir, "*.ids").SelectMany(System.IO.File.ReadAllLines)
            .Select(line => int.Parse(line.Split('\t')[0])).Append(0).Max() + 1;
        foreach (string rel in onDisk.Where(e => !known.Contains(e)).OrderBy(e => e, StringComparer.Ordinal))
        {
            ids[next++] = rel;
            changed = true;
        }
        if (changed)
            Save(owner, ids);
        return ids;
    }

    // After a rename or move, the item and everything under it keep their ids.
    void Renamed(int owner, Dictionary<int, string> ids, string from, string to)
    {
        foreach (int id in ids.Keys.ToList())
            if (ids[id] == from || ids[id].StartsWith(from + "/"))
                ids[id] = to + ids[id].Substring(from.Length);
        Save(owner, ids);
    }

    void Save(int owner, Dictionary<int, string> ids) =>
        System.IO.File.WriteAllLines(OwnerDir(owner) + ".ids", ids.OrderBy(kv => kv.Key).Select(kv => kv.Key + "\t" + kv.Value));

    static Dictionary<string, byte[]> ReadMultipart(HttpListenerRequest req)
    {
        var parts = new Dictionary<string, byte[]>();
        var body = new MemoryStream();
        req.InputStream.CopyTo(body);
        byte[] b = body.ToArray();
        Match m = Regex.Match(req.ContentType ?? "", "boundary=\"?([^\";]+)");
        if (!m.Success)
            return parts;
        byte[] delimiter = Encoding.ASCII.GetBytes("--" + m.Groups[1].Value);
        int pos = IndexOf(b, delimiter, 0);
        while (pos >= 0)
        {
            int start = pos + delimiter.Length + 2;
            int next = IndexOf(b, delimiter, start);
            int headEnd = IndexOf(b, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
            if (next < 0 || headEnd < 0)
                break;
            Match name = Regex.Match(Encoding.UTF8.GetString(b, start, headEnd - start), "\\bname=\"?([^\";\r\n]*)");
            if (name.Success)
                parts[name.Groups[1].Value] = b[(headEnd + 4)..(next - 2)];
            pos = next;
        }
        return parts;
    }

    static int IndexOf(byte[] b, byte[] what, int from)
    {
        int i = b.AsSpan(from).IndexOf(what);
        return i < 0 ? -1 : i + from;
    }
}
