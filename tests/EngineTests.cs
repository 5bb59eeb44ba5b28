using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using SharpCircuit;
using Xunit;

// The hydraulic (Program) and electric (Program_e) engines, driven through the shared buffers of
// lorvenor.asi with the messages the client side sends.
public class EngineTests
{
    class Msg
    {
        readonly List<byte> b = new List<byte>();
        public Msg U(params uint[] v) { foreach (uint x in v) b.AddRange(BitConverter.GetBytes(x)); return this; }
        public Msg I(params int[] v) { foreach (int x in v) b.AddRange(BitConverter.GetBytes(x)); return this; }
        public Msg D(params double[] v) { foreach (double x in v) b.AddRange(BitConverter.GetBytes(x)); return this; }
        /// <summary>Create record: type, userparam (also used as unic), grid points, parameters.</summary>
        public Msg Rec(uint type, uint user, int[] pts, params double[] prm)
        {
            return U(1, type, user, user, (uint)pts.Length / 2).I(pts).U((uint)prm.Length).D(prm);
        }
        public byte[] Bytes(uint cmd)
        {
            var m = new List<byte>(BitConverter.GetBytes(cmd));
            m.AddRange(BitConverter.GetBytes((uint)b.Count + 8));
            m.AddRange(b);
            return m.ToArray();
        }
    }

    static readonly byte[] StatusRequest = new Msg().U(1).I(0).Bytes(0x1111AB11);

    /// <summary>Status reply as userparam -> values.</summary>
    static Dictionary<uint, double[]> Status(byte[] r)
    {
        Assert.Equal(0x2222AB11u, BitConverter.ToUInt32(r, 0));
        Assert.Equal(0, BitConverter.ToInt32(r, 12));
        var d = new Dictionary<uint, double[]>();
        for (int n = BitConverter.ToInt32(r, 28), p = 32; n > 0; n--)
        {
            var v = new double[BitConverter.ToInt32(r, p + 8)];
            for (int j = 0; j < v.Length; j++) v[j] = BitConverter.ToDouble(r, p + 12 + 8 * j);
            d[BitConverter.ToUInt32(r, p + 4)] = v;
            p += 12 + 8 * v.Length;
        }
        return d;
    }

    static void SendHydraulic(byte[] m)
    {
        lorvenor.asi.tovaldalor = m; lorvenor.asi.tovaldalorlen = (uint)m.Length; lorvenor.asi.tovaldalorpos = 0;
        Program.fuloop();
    }

    static Dictionary<uint, double[]> RunHydraulic(double seconds)
    {
        for (var w = Stopwatch.StartNew(); w.Elapsed.TotalSeconds < seconds; ) { Thread.Sleep(5); Program.fuloop(); }
        SendHydraulic(StatusRequest);
        return Status(lorvenor.asi.fromvaldalor);
    }

    [Fact]
    public void HydraulicPumpGivesResistorFlowAndMovesACylinder()
    {
        Program.fuinit();
        // Each pump stands on a reservoir: 20 L/min, relief at 6 bar. One feeds 2 bar per L/min into
        // a reservoir, the other the port of a 1000 mm cylinder of 32 mm bore.
        SendHydraulic(new Msg().U(1, 0, 7)
            .Rec(1, 0, new[] { 0, 0 })
            .Rec(0, 1, new[] { 0, 0, 0, 1 }, 20, 6)
            .Rec(3, 2, new[] { 0, 1, 0, 2 }, 2)
            .Rec(1, 3, new[] { 0, 2 })
            .Rec(1, 4, new[] { 5, 0 })
            .Rec(0, 5, new[] { 5, 0, 5, 1 }, 20, 6)
            .Rec(4, 6, new[] { 5, 1 }, 1000, 32, 16, 0, 0, 0, 200)
            .Bytes(0x1111AACC));
        Assert.Equal(0, BitConverter.ToInt32(lorvenor.asi.fromvaldalor, 12));
        var s = RunHydraulic(0.1);
        Assert.Equal(new[] { 3.0, 6.0, 0.0 }, Array.ConvertAll(s[2], v => Math.Round(v, 4)));
        Assert.Equal(6, s[1][1], 4);
        s = RunHydraulic(0.6);
        Assert.InRange(s[6][0], 1, 999);
        Assert.Equal(20 / 1000.0 / 60 / (Math.PI * 0.016 * 0.016), s[6][1], 3);
    }

    static void SendElectric(byte[] m, bool fast)
    {
        if (fast) { lorvenor.asi.tovaldalorfast_e = m; lorvenor.asi.tovaldalorfastlen_e = (uint)m.Length; lorvenor.asi.tovaldalorfastpos_e = 0; }
        else { lorvenor.asi.tovaldalor_e = m; lorvenor.asi.tovaldalorlen_e = (uint)m.Length; lorvenor.asi.tovaldalorpos_e = 0; }
    }

    static Dictionary<uint, double[]> RunElectric(System.Collections.IEnumerator engine)
    {
        for (int i = 0; i < 3; i++) { Thread.Sleep(5); engine.MoveNext(); }
        SendElectric(StatusRequest, false);
        engine.MoveNext();
        return Status(lorvenor.asi.fromvaldalor_e);
    }

    [Fact]
    public void ElectricSupplyThroughResistorGivesVOverRAndAnOpenedContactZero()
    {
        var engine = Program_e.doit(null);
        engine.MoveNext();
        // +24 V, a hand-operated normally closed contact, 240 ohm, 0 V.
        SendElectric(new Msg().U(1, 0, 4)
            .Rec(0, 0, new[] { 0, 0 }, 24)
            .Rec(5, 1, new[] { 0, 0, 1, 0 }, -1, 1, 1, 0, 0)
            .Rec(2, 2, new[] { 1, 0, 2, 0 }, 240)
            .Rec(0, 3, new[] { 2, 0 }, 0)
            .Bytes(0x1212AACC), false);
        engine.MoveNext();
        Assert.Equal(0, BitConverter.ToInt32(lorvenor.asi.fromvaldalor_e, 12));
        var s = RunElectric(engine);
        Assert.Equal(24.0 / 240, s[2][0], 6);
        Assert.Equal(24, s[0][2], 6);
        SendElectric(new Msg().U(1, 1, 0).D(1).Bytes(0x1111AB13), true);
        s = RunElectric(engine);
        Assert.Equal(0, s[2][0], 9);
    }
}
