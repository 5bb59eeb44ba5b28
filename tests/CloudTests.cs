using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using UnitvaldaLor;
using Xunit;

// The cloud protocol of src/cloud.cs against the cloud server stand-in, driven through cloud's own request code.
public class CloudTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "cloudtests" + Guid.NewGuid().ToString("N"));
    readonly CloudServer server;
    readonly cloud c;
    readonly string oldEndpoint = cloud.endpoint;

    public CloudTests()
    {
        server = CloudServer.Start(0, dir);
        cloud.endpoint = server.Endpoint;
        c = new GameObject("cloud").AddComponent<cloud>();
    }

    public void Dispose()
    {
        cloud.endpoint = oldEndpoint;
        server.Dispose();
        UnitvaldaLor.Object.Destroy(c.gameObject);
        System.IO.Directory.Delete(dir, true);
    }

    // Runs the player loop until the cloud object is idle again (phase 0).
    void Wait()
    {
        for (int i = 0; i < 2000 && c.phase != 0; i++)
        {
            PlayerLoop.Frame();
            Thread.Sleep(2);
        }
        Assert.Equal(0, c.phase);
    }

    [Fact]
    public void Encoding_KnownVectors_RoundTrip_AndCrcCheck()
    {
        string s = "";
        c.CryptString("d*0", ref s, 1);
        Assert.Equal("5RA2J058KPC66O0", s);
        c.CryptString("l*0*12", ref s, 1);
        Assert.Equal("DRA2JL06J9G24J16JPC0", s);
        c.CryptString("L*bob*secret", ref s, 1);
        Assert.Equal("DQA66NDCBHS86HDE4BT2K09CI1E83", s);

        string back = "";
        c.CryptString("r*1*5*-1*0 é", ref s);
        Assert.True(cloud.DecryptString(s, ref back));
        Assert.Equal("r*1*5*-1*0 é", back);
        Assert.False(cloud.DecryptString(s.Substring(0, 3) + (s[3] == '0' ? '1' : '0') + s.Substring(4), ref back));
    }

    [Fact]
    public void Login_GoodAndBadPassword()
    {
        int id = 0, errors = 0;
        string fullname = null;
        DateTime end = default;
        c.OnLoginSuccess += (i, status, e, f) => { id = i; end = e; fullname = f; };
        c.OnLoginError += e => errors++;

        c.login("bob", "wrong");
        Wait();
        Assert.Equal((0, 1), (id, errors));

        c.login("bob", "secret");
        Wait();
        Assert.Equal((1, 1, "Bob Tester", new DateTime(2099, 12, 31)), (id, errors, fullname, end));
    }

    // Loads an item of owner 0 through cloud and adds it to a new asi, as the library and the file browser do.
    lorvenor.asi LoadOwnerZeroItem(string name)
    {
        byte[] loaded = null;
        c.OnLoadingSuccess += d => loaded = d;
        c.load(0, c.getidfromname(name));
        Wait();
        var output = new MemoryStream();
        using (var inflate = new DeflateStream(new MemoryStream(loaded), CompressionMode.Decompress))
            inflate.CopyTo(output);
        byte[] item = output.ToArray();
        var asi = new lorvenor.asi();
        var added = new List<uint>();
        uint n = 0;
        Assert.True(asi.AddObject(null, ref item, ref added, ref n, true, false, false, false));
        return asi;
    }

    [Fact]
    public void OwnerZero_LibraryItemsAndExample()
    {
        c.getdirectory(0, 1);
        Wait();
        Assert.Equal(CloudServer.OwnerZeroFolders.OrderBy(f => f), c.dis.Where(d => d.parent == -1 && d.stat == 1).Select(d => d.fullname));
        Assert.True(c.dis.Count(d => d.parent == c.getidfromname("LIBFR")) >= 40);
        Assert.IsType<asi_alimpneu>(Assert.Single(LoadOwnerZeroItem("LIBEN/alimpneu.aso").asiobjs));
        Assert.Equal(4, LoadOwnerZeroItem("EXAMPLESFR/cylinder.aso").asiobjs.Count);
    }

    [Fact]
    public void Files_CreateSaveLoadMoveRenameDelete()
    {
        int done = 0;
        c.OnCreatingSuccess += () => done++;
        c.OnSavingSuccess += () => done++;
        c.OnRenamingSuccess += () => done++;
        c.OnDeletingSuccess += () => done++;
        c.OnCreatingError += e => done += 100;
        byte[] loaded = null;
        c.OnLoadingSuccess += d => loaded = d;

        c.getdirectory(1);
        Wait();
        c.createfile("Work é", 1, 1);
        Wait();
        byte[] data = Enumerable.Range(0, 700).Select(i => (byte)(i * 7 + 0xED)).ToArray();
        c.save(1, "work É/a.aso", data);
        Wait();
        Assert.Equal(2, done);
        int folder = c.getidfromname("Work é"), file = c.getidfromname("Work é/a.aso");
        Assert.True(folder > 0 && file > 0);
        c.getdirectory(1);
        Wait();
        Assert.Equal(700u, c.dis[c.getposfromid(file)].len);

        c.load(1, file);
        Wait();
        Assert.Equal(data, loaded);

        c.rename(1, file, "b.aso", -1, 0);
        Wait();
        c.rename(1, folder, "Other", -1, 1);
        Wait();
        Assert.Equal(4, done);
        Assert.Equal((file, folder), (c.getidfromname("b.aso"), c.getidfromname("Other")));

        c.delete(1, folder);
        Wait();
        Assert.Equal(5, done);
        Assert.Equal(new[] { "b.aso" }, c.dis.Select(d => d.fullname));

        c.dis.Clear(); // the server itself refuses a name already used in the folder, in any case
        c.createfile("B.ASO", 1, 1);
        Wait();
        Assert.Equal(105, done);
    }
}
