/*
 * Checks cloud's encoding: CryptString in mode 1 must give fixed outputs, and a default-mode
 * encoding must decode back through DecryptString.
 */
using System;
using UnityEngine;
using Xunit;

// The program's own encoding of cloud requests and answers (src/cloud.cs).
public class CloudTests : IDisposable
{
    /// <summary>
    /// A new cloud component for each test, destroyed in Dispose.
    /// </summary>
    readonly cloud c = new GameObject("cloud").AddComponent<cloud>();

    public void Dispose() => UnityEngine.Object.Destroy(c.gameObject);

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
        // Switching the character at index 3 between 0 and 1 must make DecryptString fail.
        Assert.False(cloud.DecryptString(s.Substring(0, 3) + (s[3] == '0' ? '1' : '0') + s.Substring(4), ref back));
    }
}
