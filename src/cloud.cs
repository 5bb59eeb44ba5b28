/*
 * Runs a client for a remote file store over HTTP. Each public request (login, directory listing,
 * load, save, create, rename, delete) packs a short '*'-separated command, scrambles it with
 * CryptString and starts the GetRequest coroutine. GetRequest stores the decoded reply in answer
 * or the raw bytes in data, then increments phase. Requests set phase to an odd number, so the
 * reply lands on the next even number, which Update picks up each frame to parse the reply, chain
 * a follow-up request or raise the matching success or error event. Load by name and save first
 * fetch the directory, while create, rename and delete refetch it after the server confirms, so
 * filldir keeps the shared dis list current. Per-operation flags (1 running, 2 succeeded, negative
 * failed) make most public calls refuse to start while any of them equals 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

using TMPro;


public class cloud : MonoBehaviour
{
    /// <summary>
    /// The events below are raised from Update in the frame after a reply arrives. Error handlers
    /// receive -1 for a failed or non-OK reply; saving also reports -2 when the upload reply is not
    /// OK and -3 when a file it created never shows up in the listing.
    /// </summary>
    public delegate void _OnLoginSuccess(int id, int status, System.DateTime endofusedate, string fullname);
    public event _OnLoginSuccess OnLoginSuccess;

    public delegate void _OnLoginError(int error);
    public event _OnLoginError OnLoginError;


    public delegate void _OnGetDirectorySuccess();
    public event _OnGetDirectorySuccess OnGetDirectorySuccess;

    public delegate void _OnGetDirectoryError(int error);
    public event _OnGetDirectoryError OnGetDirectoryError;


    public delegate void _OnLoadingSuccess(byte[] datas);
    public event _OnLoadingSuccess OnLoadingSuccess;

    public delegate void _OnLoadingError(int error);
    public event _OnLoadingError OnLoadingError;


    public delegate void _OnRenamingSuccess();
    public event _OnRenamingSuccess OnRenamingSuccess;

    public delegate void _OnRenamingError(int error);
    public event _OnRenamingError OnRenamingError;


    public delegate void _OnDeletingSuccess();
    public event _OnDeletingSuccess OnDeletingSuccess;

    public delegate void _OnDeletingError(int error);
    public event _OnDeletingError OnDeletingError;


    public delegate void _OnSavingSuccess();
    public event _OnSavingSuccess OnSavingSuccess;

    public delegate void _OnSavingError(int error);
    public event _OnSavingError OnSavingError;


    public delegate void _OnCreatingSuccess();
    public event _OnCreatingSuccess OnCreatingSuccess;

    public delegate void _OnCreatingError(int error);
    public event _OnCreatingError OnCreatingError;


    /// <summary>
    /// Base URL for every request. GET calls append ?r= plus the CryptString output, which uses
    /// only the digits 0-9 and the letters A-V, so it needs no URL escaping.
    /// </summary>
    public static string endpoint = "https://www.cloudserver.example/as/asxyz.php";

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// One entry of a directory listing, built by filldir. Bit 0 of stat marks a folder: such
    /// entries sort after files, and save treats them as directories. parent holds the containing
    /// entry's id, with zero or less meaning top level, and fullname is the slash-joined path of
    /// shortnames from the top down.
    /// </summary>
    public struct diritem
    {
        public int id;
        public int stat;
        public int parent;
        public uint len;
        public string shortname;
        public string fullname;
        public string creationdate;
        /// <summary>
        /// tvi and gvi are not filled here apart from gvi being set to null by filldir; expanded
        /// starts as true and is carried over for folders when the listing is refreshed.
        /// </summary>
        public TreeViewItem tvi;
        public GameObject gvi;
        public bool expanded;
        /// <summary>
        /// Owner number stamped by filldir, which takes it from gowner.
        /// </summary>
        public int owner;
    }


    /// <summary>
    /// Reflected CRC-16 with initial value 0xFFFF and polynomial 0xA001 (the CRC-16/MODBUS form),
    /// taken over the first len chars, each char value XORed whole into the register. CryptString
    /// uses it to checksum the scrambled text plus the key letters.
    /// </summary>
    static ushort _crc16(string buff, uint len)
    {
        ushort crc = 0xFFFF;

        for (var pos = (ushort)0; pos < len; pos++)
        {
            crc ^= (ushort)buff[pos];
            for (var i = (ushort)0; i < 8; i++)
            {
                // Shift right one bit and apply the polynomial when the bit shifted out was 1, so
                // the low bit of the data is processed first.
                var LSB = (ushort)((crc & 1) == 1 ? 1 : 0);

                crc >>= 1;
                if (LSB == 1) crc ^= 0xA001;
            }
        }

        return crc;
    }

    /// <summary>
    /// Same CRC over a byte array. DecryptString runs it on the unpacked bytes, so the two versions
    /// agree whenever every char of the scrambled text was below 256.
    /// </summary>
    static ushort _crc16(byte[] buff, uint len)
    {
        ushort crc = 0xFFFF;

        for (var pos = (uint)0; pos < len; pos++)
        {
            crc ^= (ushort)buff[pos];
            for (var i = (ushort)0; i < 8; i++)
            {
                var LSB = (ushort)((crc & 1) == 1 ? 1 : 0);

                crc >>= 1;
                if (LSB == 1) crc ^= 0xA001;
            }
        }

        return crc;
    }

    /// <summary>
    /// Turns a command into the wire form that DecryptString reverses. Each char is XORed with the
    /// low 6 bits of one of two key letters, alternating by position, and the two key letters plus
    /// a four-digit lowercase hex CRC-16 are appended. The resulting bytes are packed least
    /// significant bit first into 5-bit groups, each written as one digit from 0-9A-V; for example,
    /// 9 bytes are 72 bits, giving ceil(72/5) = 15 digits. forcerandom reseeds Unity's shared
    /// Random and, when nonzero, fixes the key to AA; zero seeds from the tick count.
    /// </summary>
    public void CryptString(string ToCrypt, ref string Crypted, int forcerandom = 0)
    {
        uint r = 0;
        uint bit = 0;
        uint r0;

        string crypt="";

        if (forcerandom == 0)
            UnityEngine.Random.InitState(System.Environment.TickCount);
        else
            UnityEngine.Random.InitState(forcerandom);

        string rv = "";
        if (forcerandom == 0)
        {
            // Random.Range with int bounds excludes the upper bound, so each key letter is one of
            // A to Y.
            rv += ((char)('A' + UnityEngine.Random.Range(0, 25))).ToString();
            rv += ((char)('A' + UnityEngine.Random.Range(0, 25))).ToString();
        }
        else
        {
            rv += "A";
            rv += "A";
        }

        for (var i = 0; i < ToCrypt.Length; i++)
        {
            // Scramble in place: even positions use rv[0] and odd positions use rv[1]. Masking
            // with 63 keeps the XOR within the low six bits; for example, key 'A' (65) gives 65 &
            // 63 = 1 and turns 'd' (100) into 'e' (101).
            ToCrypt = ToCrypt.Remove(i,1).Insert(i, ((char)(ToCrypt[i] ^ (rv[i & 1] & 63))).ToString());
        }

        ToCrypt += rv;
        // The checksum covers the scrambled text and the key letters, and DecryptString expects
        // these 4 hex chars as the final bytes.
        string crc = _crc16(ToCrypt, (uint)ToCrypt.Length).ToString("x4");

        ToCrypt += crc;

        // Read 8 bits per char, low bit first, five at a time, and move r to the next char when
        // bit wraps to 0. The r < Length check before each read pads the last group with zero
        // bits, and only the low 8 bits of each char are read; for example, 'A' (0x41) yields a
        // first group of 00001 = 1, written as digit '1'.
        while (r<ToCrypt.Length)
        {  
            r0 = 0;
            int mask;
            mask = 1 << (int)bit;
            if (r < ToCrypt.Length && (ToCrypt[(int)r] & mask) != 0)
                r0 |= 1;
            if ((++bit) == 8) { r++; bit = 0; }

            mask = 1 << (int)bit;
            if (r < ToCrypt.Length && (ToCrypt[(int)r] & mask) != 0)
                r0 |= 2;
            if ((++bit) == 8) { r++; bit = 0; }

            mask = 1 << (int)bit;
            if (r < ToCrypt.Length && (ToCrypt[(int)r] & mask) != 0)
                r0 |= 4; 
            if ((++bit) == 8) { r++; bit = 0; }

            mask = 1 << (int)bit;
            if (r < ToCrypt.Length && (ToCrypt[(int)r] & mask) != 0)
                r0 |= 8;
            if ((++bit) == 8) { r++; bit = 0; }

            mask = 1 << (int)bit;
            if (r < ToCrypt.Length && (ToCrypt[(int)r] & mask) != 0)
                r0 |= 16;
            if ((++bit) == 8) { r++; bit = 0; }

            // r0 is at most 31, so IntToString always emits exactly one digit from the first 32
            // entries of the table.
            crypt += IntToString((int)r0, new char[]{'0','1','2','3','4','5','6','7','8','9','A','B','C','D','E','F','G','H','I','J','K','L','M','N','O','P','Q','R','S','T','U','V', 'W', 'X', 'Y', 'Z'});
        }

        crypt.ToUpper();

        Crypted = crypt;
    }

    /// <summary>
    /// Decodes a reply that may hold several independently scrambled chunks separated by '$',
    /// decrypting each with DecryptString and joining the plain texts in order. A chunk that fails
    /// before the last '$' returns false at once, with DeCrypted holding the chunks decoded so far.
    /// The final chunk is appended only when it decodes, and its result is returned. Input that is
    /// empty or ends in '$' returns the last attempt's result, which is false when there was none.
    /// </summary>
    bool DecryptString2(string Crypted, ref string DeCrypted)
    {
        DeCrypted = "";
        bool ok = false;
        string acrypted = "";
        while (true)
        {
            int i = Crypted.IndexOf('$');
            if (i < 0) break;

            string cryptpart = Crypted.Substring(0, i);
            Crypted = Crypted.Substring(i + 1);
            ok = DecryptString(cryptpart, ref acrypted);
            if (!ok)
                return false;
            DeCrypted += acrypted;
        }

        if (Crypted.Length > 0)
        {
            ok = DecryptString(Crypted, ref acrypted);
            if (ok)
                DeCrypted += acrypted;
        }

        return ok;
    }

    /// <summary>
    /// Reverses CryptString in four steps. Each digit gives five bits, ORed low bit first into a
    /// zeroed buffer. The last four bytes are read as the hex CRC and checked against the CRC-16 of
    /// everything before them. The two bytes before the CRC are taken as the key letters, and the
    /// rest is un-XORed byte by byte into chars. Any exception, such as too few bytes for the key,
    /// is caught and reported as false.
    /// </summary>
    public static bool DecryptString(string Crypted, ref string DeCrypted)
    {
        try
        {
            byte[] rv = new byte[2];

            uint r;
            byte[] buffin = new byte[Crypted.Length];

            uint rin = 0;
            uint bit = 0;
            uint rout = 0;

            while (Crypted.Length > rin)
            {
                // Digit value: chars from ':' (58) upward have 55 subtracted, so 'A' becomes 10
                // and 'V' 31; lower chars have 48 subtracted, so '0' to '9' become 0 to 9.
                byte crypt = (byte)Crypted[(int)rin];

                if (crypt >= 58)
                    crypt -= 55;
                else
                    crypt -= 48;

                // Each of the five blocks rebuilds buffin from the bytes before rout, buffin[rout]
                // with the current bit set, and the bytes after rout, so the net effect is setting
                // one bit. An rout past the end returns false. The buffer has one byte per input
                // digit, more than the 5 bits per digit can fill.
                if ((crypt & 1) != 0)
                {
                    byte[] b = new byte[0];

                    if (rout > 0)
                    {
                        System.Array.Resize(ref b, (int)(b.Length + rout));

                        System.Array.Copy(buffin, b, (long)rout);
                    }
                    if (buffin.Length <= rout)
                        return false;
                    byte btemp = buffin[rout];

                    btemp |= (byte)(1 << (int)bit);

                    System.Array.Resize(ref b, b.Length + 1);
                    b[b.Length - 1] = btemp;

                    int t = b.Length;
                    System.Array.Resize(ref b, (int)(b.Length + buffin.Length - (rout + 1)));
                    System.Array.Copy(buffin, (long)(rout + 1), b, t, buffin.Length - (rout + 1));

                    buffin = b;
                }
                // Advance to the next output byte after 8 bits, mirroring the packer.
                if ((++bit) == 8) { rout++; bit = 0; }

                if ((crypt & 2) != 0)
                {
                    byte[] b = new byte[0];

                    if (rout > 0)
                    {
                        System.Array.Resize(ref b, (int)(b.Length + rout));

                        System.Array.Copy(buffin, b, (long)rout);
                    }
                    if (buffin.Length <= rout)
                        return false;
                    byte btemp = buffin[rout];

                    btemp |= (byte)(1 << (int)bit);

                    System.Array.Resize(ref b, b.Length + 1);
                    b[b.Length - 1] = btemp;

                    int t = b.Length;
                    System.Array.Resize(ref b, (int)(b.Length + buffin.Length - (rout + 1)));
                    System.Array.Copy(buffin, (long)(rout + 1), b, t, buffin.Length - (rout + 1));

                    buffin = b;
                }
                if ((++bit) == 8) { rout++; bit = 0; }

                if ((crypt & 4) != 0)
                {
                    byte[] b = new byte[0];

                    if (rout > 0)
                    {
                        System.Array.Resize(ref b, (int)(b.Length + rout));

                        System.Array.Copy(buffin, b, (long)rout);
                    }
                    if (buffin.Length <= rout)
                        return false;
                    byte btemp = buffin[rout];

                    btemp |= (byte)(1 << (int)bit);

                    System.Array.Resize(ref b, b.Length + 1);
                    b[b.Length - 1] = btemp;

                    int t = b.Length;
                    System.Array.Resize(ref b, (int)(b.Length + buffin.Length - (rout + 1)));
                    System.Array.Copy(buffin, (long)(rout + 1), b, t, buffin.Length - (rout + 1));

                    buffin = b;
                }
                if ((++bit) == 8) { rout++; bit = 0; }

                if ((crypt & 8) != 0)
                {
                    byte[] b = new byte[0];

                    if (rout > 0)
                    {
                        System.Array.Resize(ref b, (int)(b.Length + rout));

                        System.Array.Copy(buffin, b, (long)rout);
                    }
                    if (buffin.Length <= rout)
                        return false;
                    byte btemp = buffin[rout];

                    btemp |= (byte)(1 << (int)bit);

                    System.Array.Resize(ref b, b.Length + 1);
                    b[b.Length - 1] = btemp;

                    int t = b.Length;
                    System.Array.Resize(ref b, (int)(b.Length + buffin.Length - (rout + 1)));
                    System.Array.Copy(buffin, (long)(rout + 1), b, t, buffin.Length - (rout + 1));

                    buffin = b;
                }
                if ((++bit) == 8) { rout++; bit = 0; }

                if ((crypt & 16) != 0)
                {
                    byte[] b = new byte[0];

                    if (rout > 0)
                    {
                        System.Array.Resize(ref b, (int)(b.Length + rout));

                        System.Array.Copy(buffin, b, (long)rout);
                    }
                    if (buffin.Length <= rout)
                        return false;
                    byte btemp = buffin[rout];

                    btemp |= (byte)(1 << (int)bit);

                    System.Array.Resize(ref b, b.Length + 1);
                    b[b.Length - 1] = btemp;

                    int t = b.Length;
                    System.Array.Resize(ref b, (int)(b.Length + buffin.Length - (rout + 1)));
                    System.Array.Copy(buffin, (long)(rout + 1), b, t, buffin.Length - (rout + 1));

                    buffin = b;
                }
                if ((++bit) == 8) { rout++; bit = 0; }

                rin++;
            }

            // For streams made by CryptString, rout now equals the byte count plus one. For
            // example, 15 digits are 75 bits, so the loop leaves rout at 9, and it becomes 10 for
            // the 9 bytes that 72 bits need.
            rout++;

            if (rout < 5)
                return false;

            byte[] crc = new byte[4];

            // With L = rout - 1, bytes L-4 to L-1 hold the four hex digits. ToUInt16 with base 16
            // parses them, and a non-hex byte throws into the catch.
            System.Array.Copy(buffin, (int)(rout - 5), crc, 0, 4);

            var tocrc = System.Convert.ToUInt16(System.Text.Encoding.UTF8.GetString(crc, 0, crc.Length), 16);
            // CRC over the first L-4 bytes, that is, the scrambled text plus the key.
            if (_crc16(buffin, rout - 5) != tocrc)
                return false;

            // The key letters sit at L-6 and L-5. Truncating to L-6 leaves only the scrambled
            // payload, for example 3 payload bytes in a 9-byte stream.
            rv[0] = buffin[rout - 7];
            rv[1] = buffin[rout - 6];
            System.Array.Resize(ref buffin, (int)(rout - 7));

            r = (uint)buffin.Length;

            string todec = "";
            // XOR with the same 6-bit key masks as CryptString, so each byte maps back to its
            // original char; chars above 255 cannot come back whole, since the packer kept only 8
            // bits.
            for (var i = 0; i < r; i++)
            {
                byte c = buffin[i];
                c ^= (byte)(rv[i & 1] & 63);

                todec += ((char)c).ToString();
            }

            DeCrypted = todec;

            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Writes a non-negative value in the base given by the length of baseChars, most significant
    /// digit first; the do-while emits one digit even for 0. With the 36-char table, 31 gives "V"
    /// and 37 gives "11".
    /// </summary>
    public static string IntToString(int value, char[] baseChars)
    {
        string result = string.Empty;
        int targetBase = baseChars.Length;

        do
        {
            result = baseChars[value % targetBase] + result;
            value = value / targetBase;
        }
        while (value > 0);

        return result;
    }


    /// <summary>
    /// Raw body of the last GET reply that was not recognized as a text reply; Update case 2 reads
    /// it as the loaded file.
    /// </summary>
    public byte[] data = null;
    /// <summary>
    /// Text of the last reply. GetRequest sets it to "err", then replaces it with the decrypted
    /// body or a raw '*'-prefixed body, and Update checks it for the "*OKI" prefix.
    /// </summary>
    public string answer;
    /// <summary>
    /// State for Update: request methods set an odd value, and GetRequest adds one when the reply
    /// is in. Update handles the even values 2, 4, 6, 8, 10, 12 and 14, returning to 0 when an
    /// operation ends.
    /// </summary>
    public int phase = 0;
    /// <summary>
    /// Set to 1 while a GetRequest coroutine is waiting on its request; an overlapping start only
    /// logs an error and carries on.
    /// </summary>
    int inGR = 0;

    /// <summary>
    /// Sends one request and publishes its reply. With both strdata and bindatas it POSTs a
    /// multipart form carrying the scrambled command as "datas" and the payload as "bindata";
    /// otherwise it GETs uri, which already contains the command. Text replies come either as '!'
    /// scrambled text '?' or as plain text starting with '*'. phase is incremented last, which
    /// hands control to Update only after answer and data are set.
    /// </summary>
    IEnumerator GetRequest(string uri, string strdata = null, byte[] bindatas = null)
    {
        if (inGR != 0)
            Debug.LogError("inGR!");
        inGR = 1;
        if (bindatas != null && strdata != null)
        {
            WWWForm form = new WWWForm();
            form.AddField("datas", strdata);
            form.AddBinaryData("bindata", bindatas, "bindata", "multipart/form-data");

            using (UnityWebRequest webRequest = UnityWebRequest.Post(uri, form))
            {
                // Timeout in seconds for uploads, which may carry whole files; the GET branch sets
                // none.
                webRequest.timeout = 600;

                // Request and wait for the desired page.
                yield return webRequest.SendWebRequest();

                answer = "err";

                int l = webRequest.downloadHandler.text.Length;
                string ans = webRequest.downloadHandler.text;

                // Only bodies of three or more chars are examined. A '!'...'?' body is unwrapped
                // and decoded into answer, a '*' body is taken as is, and anything else leaves
                // answer as "err".
                if (l > 2)
                {
                    if (ans[0] == '!' && ans[l - 1] == '?')
                    {
                        DecryptString2(ans.Substring(1, ans.Length - 2), ref answer);
                    }
                    else
                    {
                        if (ans[0] == '*')
                            answer = ans;
                    }
                }

                phase++;
            }
            inGR = 0;
        }
        else
        {
            using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
            {
                // Request and wait for the desired page.
                yield return webRequest.SendWebRequest();

                answer = "err";
                
                int l = webRequest.downloadHandler.text.Length;
                string ans = webRequest.downloadHandler.text;

                // sendded records that the body was a text reply. Any other body, including one of
                // two chars or fewer or a '!' body without a closing '?', goes raw into data,
                // which is how load receives file contents.
                bool sendded = false;
                data = null;

                if (l > 2)
                {
                    if (ans[0] == '!')
                    {
                        if (ans[l - 1] == '?')
                        {
                            DecryptString2(ans.Substring(1, ans.Length - 2), ref answer);
                            sendded = true;
                        }
                    }
                    else
                    if (ans[0] == '*')
                    {
                        sendded = true;
                        answer = ans;
                    }
                }

                if (!sendded)
                {
                    data = webRequest.downloadHandler.data;
                }
                phase++;
            }
            inGR = 0;
        }
    }


    /// <summary>
    /// Starts a login with "L*name*pw"; phase 13 makes the reply land on case 14 in Update. Returns
    /// -1 without sending when another operation is running, otherwise 0; the outcome arrives only
    /// through OnLoginSuccess or OnLoginError.
    /// </summary>
    public int login(string name, string pw)
    {
        if(getingdirectory==1 || saving==1 || renaming==1 || deleting==1 || creating==1 || loading==1 || logingin==1)
        {
            Debug.LogError("reentering cloud function");
            return -1;
        }
        phase = 13;

        string cmd = "L*" + name + "*" + pw;
        string crypted = "";
        CryptString(cmd, ref crypted);

        answer = "";

        if (inGR != 0)
            Debug.LogError("inGR!");

        StartCoroutine(GetRequest(endpoint + "?r=" + crypted));

        return 0;
    }

    int gowner=0;
    bool gconcat;
    int sort;

    /// <summary>
    /// Public listing request. It stores owner, concat and sort for filldir and sortdir, then sets
    /// getingdirectory to 1 so the plain branch of case 4 raises the directory events. A nonzero
    /// _sort orders the list, and concat appends to dis instead of replacing it.
    /// </summary>
    public int getdirectory(int owner, int _sort=0, bool concat=false)
    {
        gconcat = concat;
        gowner = owner;

        if (getingdirectory == 1 || saving == 1 || renaming == 1 || deleting == 1 || creating == 1 || loading == 1 || logingin==1)
        {
            Debug.LogError("reentering cloud function");
            return -1;
        }

        sort = _sort;
        getingdirectory = 1;

        return _getdirectory(owner);
    }

    /// <summary>
    /// Sends "d*owner" with phase 3 so Update case 4 handles the listing. Save, load by name and
    /// the refresh after create, rename and delete all go through here. Which branch of case 4 runs
    /// depends on pleasesavefile, pleaseloadfile and the operation flags, not on the caller. It
    /// sets no flag itself, and filldir stamps entries with gowner rather than this owner argument.
    /// </summary>
    public int _getdirectory(int owner)
    {
        phase = 3;

        string cmd = "d*" + owner.ToString();
        string crypted = "";
        CryptString(cmd, ref crypted);

        answer = "";

        if (inGR != 0)
            Debug.LogError("inGR!");

        StartCoroutine(GetRequest(endpoint + "?r=" + crypted));

        return 0;
    }


    /// <summary>
    /// Loads a file by id with "l*owner*id"; phase 1 brings the raw bytes to case 2, which raises
    /// OnLoadingSuccess when data is non-null. A reply recognized as text leaves data null and so
    /// counts as a failure.
    /// </summary>
    public int load(int owner, int id)
    {
        if (getingdirectory==1 || saving==1 || renaming == 1 || deleting == 1 || creating == 1 || loading == 1)
        {
            Debug.LogError("reentering cloud function");
            return -1;
        }
        phase = 1;

        string cmd = "l*" + owner.ToString() + "*" + id.ToString();
        string crypted = "";
        CryptString(cmd, ref crypted);

        answer = "";

        if (inGR != 0)
            Debug.LogError("inGR!");



        loading = 1;

        StartCoroutine(GetRequest(endpoint + "?r=" + crypted));

        return 0;
    }

    string pleaseloadfile=null;

    /// <summary>
    /// Loads by path. It stores the name and fetches the listing, then Update case 4 resolves the
    /// name through getidfromname (a case-insensitive full path) and sends the same "l*" request as
    /// load by id. A name missing from the listing fails with OnLoadingError(-1).
    /// </summary>
    public int load(int owner, string name)
    {
        if (getingdirectory==1 || saving==1 || renaming == 1 || deleting == 1 || creating == 1 || loading == 1 || logingin == 1)
        {
            Debug.LogError("reentering cloud function");
            return -1;
        }

        pleaseloadfile = name;
        curowner = owner;
        loading = 1;

        _getdirectory(owner);

        return 0;
    }


    /// <summary>
    /// Changes only parent and status by re-sending the current shortname from dis through rename,
    /// so dis must already hold fileid.
    /// </summary>
    public int setparentandstatus(int owner, int fileid, int parent, int statu)
    {
        return rename(owner, fileid, dis.Find(d => d.id == fileid).shortname, parent, statu);
    }

    /// <summary>
    /// Sends "D*owner*fileid" with phase 11. Case 12 refetches the listing on "*OKI", and
    /// OnDeletingSuccess is raised from case 4 once the refreshed listing arrives.
    /// </summary>
    public int delete(int owner, int fileid)
    {
        if (getingdirectory==1 || saving==1 || renaming == 1 || deleting == 1 || creating == 1 || loading == 1 || logingin==1)
        {
            Debug.LogError("reentering cloud function");
            return -1;
        }
        
        curowner = owner;
        phase = 11;

        string cmd = "D*" + owner.ToString() + "*" + fileid.ToString();
        string crypted = "";
        CryptString(cmd, ref crypted);

        answer = "";

        if (inGR != 0)
            Debug.LogError("inGR!");
        deleting = 1;
        StartCoroutine(GetRequest(endpoint + "?r=" + crypted));

        return 0;
    }

    /// <summary>
    /// Sends "r*owner*fileid*parent*status" as the form's text field and the new name as the binary
    /// part, with phase 9 routing the reply to case 10. Success is reported from case 4 after the
    /// refetched listing arrives.
    /// </summary>
    public int rename(int owner, int fileid, string newname, int parent, int status)
    {
        if (getingdirectory==1 || saving==1 || renaming == 1 || deleting == 1 || creating == 1 || loading == 1 || logingin==1)
        {
            Debug.LogError("reentering cloud function");
            return -1;
        }

        curowner = owner;
        phase = 9;

        string cmd = "r*" + owner.ToString() + "*" + fileid.ToString() + "*" + parent + "*" + status;
        string crypted = "";
        CryptString(cmd, ref crypted);

        answer = "";

        // Encoding.Unicode is little-endian UTF-16, so swapping each byte pair makes it
        // big-endian: "A" goes from 41 00 to 00 41, the same high-then-low order in which filldir
        // reads names.
        byte[] btd = System.Text.Encoding.Unicode.GetBytes(newname);

        for (int i = 0; i < btd.Length; i += 2)
        {
            byte v = btd[i];
            btd[i] = btd[i + 1];
            btd[i + 1] = v;
        }

        if (inGR != 0)
            Debug.LogError("inGR!");
        renaming = 1;
        StartCoroutine(GetRequest(endpoint, crypted, btd));

        return 0;
    }
    /// <summary>
    /// Pending save: name, data and stat are held here while the listing is fetched. Case 4 clears
    /// pleasesavefile when the save ends or is handed to the upload.
    /// </summary>
    string pleasesavefile;
    byte[] pleasesavefiledatas;

    int pleasesavefilestat;

    /// <summary>
    /// Saves by path in steps driven by Update. It fetches the listing, creates the entry with
    /// _createfile if the full name is missing and refetches until it appears, then uploads datas
    /// with "s*owner*id". A stat with bit 0 set names a folder, and a folder that already exists
    /// ends the save as a success without uploading.
    /// </summary>
    public int save(int owner, string name, byte[] datas, int stat=0)
    {
        if (getingdirectory==1 || saving==1 || renaming == 1 || deleting == 1 || creating == 1 || loading == 1 || logingin == 1)
        {
            Debug.LogError("reentering cloud function");
            return -1;
        }
        lastiscreatefile = 0;
        pleasesavefiledatas = datas;
        pleasesavefile = name;
        pleasesavefilestat = stat;
        curowner = owner;

        saving = 1;

        _getdirectory(owner);

        return 0;
    }

    /// <summary>
    /// Orders entries with stat bit 0 clear before those with it set, and within each group by
    /// shortname, ignoring case.
    /// </summary>
    public int Compare(diritem di1, diritem di2)
    {
        bool d1 = (di1.stat & 1) != 0;
        bool d2 = (di2.stat & 1) != 0;
        if (d1 && !d2)
            return 1;
        if (d2 && !d1)
            return -1;
        return string.Compare(di1.shortname, di2.shortname, true);
    }

    /// <summary>
    /// List.Sort is not stable, so entries with equal keys can change places.
    /// </summary>
    void sortdir()
    {
        if (sort == 0) return;

        dis.Sort(new System.Comparison<diritem>(Compare));
    }

    /// <summary>
    /// Current listing, shared by the lookup methods, _createfile's path resolution and
    /// setparentandstatus; filldir replaces or extends it.
    /// </summary>
    public List<diritem> dis = new List<diritem>();
    /// <summary>
    /// Folder ids and their expanded flags, saved by filldir before it rebuilds dis so that the
    /// flags survive a refresh.
    /// </summary>
    List<int> ids = new List<int>();
    List<bool> exps = new List<bool>();

    /// <summary>
    /// Rebuilds dis from a listing body, whose records are separated by char 1 and whose fields are
    /// separated by char 2, in the order id, stat, parent, creation date, length and name. An entry
    /// is added once id, stat and parent parse, and its name is decoded only when length also
    /// parses. Each fullname is then built by walking parents, the list is sorted if requested, and
    /// saved expanded flags are put back by id.
    /// </summary>
    void filldir(int owner, string s, bool concat=false)
    {
        if (!concat)
        {
            ids = new List<int>();
            exps = new List<bool>();
        }

        // Collect the expanded flags of folders before dis is cleared; with concat these lists
        // keep growing, and earlier ids are still matched first.
        for (int i = 0; i < dis.Count; i++)
        {
            if ((dis[i].stat & 1) != 0)
            {
                ids.Add(dis[i].id);
                exps.Add(dis[i].expanded);
            }
        }

        if (!concat)
            dis = new List<diritem>();

        foreach (string item in s.Split("\x0001"))
        {
            string[] p = item.Split("\x0002");
            diritem di = default(diritem);
            di.owner = owner;
            di.gvi = null;
            di.expanded = true;
            if (int.TryParse(p[0], out di.id))
            {
                if (int.TryParse(p[1], out di.stat))
                {
                    if (int.TryParse(p[2], out di.parent))
                    {
                        di.creationdate = p[3];
                        if (uint.TryParse(p[4], out di.len))
                        {
                            string[] sn = p[5].Split("\x0003");

                            di.shortname = "";
                            // The name is a char-3-separated list of decimal numbers, taken in
                            // pairs as the high and low byte of one UTF-16 char. For example, "0"
                            // and "65" give 'A'; a trailing unpaired number is ignored.
                            for (int i = 0; i < sn.Length - 1; i+=2)
                            {
                                uint msb,lsb;
                                uint.TryParse(sn[i], out msb);
                                uint.TryParse(sn[i+1], out lsb);
                                di.shortname += ((char)(lsb | (msb<<8))).ToString();
                            }
                        }
                        dis.Add(di);
                    }
                }
            }
        }
        // Prefix each ancestor's shortname, walking parent ids until one is zero or less or is not
        // in dis. For example, folder a (id 1, parent -1), folder b (id 2, parent 1) and file c
        // (parent 2) give "a/b/c".
        for (int i = 0; i < dis.Count; i++)
        {
            diritem d = dis[i];
            d.fullname = dis[i].shortname;
            dis[i] = d;

            int p = dis[i].parent;
            while (p > 0)
            {
                int j;
                for (j = 0; j < dis.Count; j++)
                {
                    if (dis[j].id == p)
                        break;
                }
                if (j >= dis.Count)
                    break;
                p = dis[j].parent;
                d = dis[i];
                d.fullname = dis[j].shortname + "/" + dis[i].fullname;
                dis[i] = d;
            }

        }
        sortdir();

        // Entries whose id was saved get their old expanded flag back, with the first match
        // winning; new entries keep true.
        for (int i = 0; i < dis.Count; i++)
        {
            diritem di=dis[i];
            for (int j = 0; j < ids.Count; j++)
            {
                if(ids[j]==di.id)
                {
                    di.expanded = exps[j];
                    dis[i] = di;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Index of id in dis, or -1; the index changes whenever filldir rebuilds or sorts the list.
    /// </summary>
    public int getposfromid(int id)
    {
        for (int i = 0; i < dis.Count; i++)
            if (id == dis[i].id)
                return i;
        return -1;
    }

    /// <summary>
    /// Returns the id of the first entry whose fullname equals name ignoring case, or -1 when there
    /// is none. Save and load by name use this, so their names must be full paths.
    /// </summary>
    public int getidfromname(string name)
    {
        for (int i = 0; i < dis.Count; i++)
            if (string.Compare(name, dis[i].fullname, true) == 0)
                return dis[i].id;
        return -1;
    }

    /// <summary>
    /// Returns "" for -1, null for an id missing from dis, and otherwise the fullname.
    /// </summary>
    public string getnamefromid(int id) // -1 home id
    {
        string r = "";
        if (id != -1)
        {
            int n;
            for (n = 0; n < dis.Count; n++)
            {
                if (id == dis[n].id)
                    break;
            }
            if (n == dis.Count)
                return null;

            r = dis[n].fullname;
        }
        return r;
    }

    /// <summary>
    /// Public create: sets creating to 1 so the plain branch of case 4 reports the outcome after
    /// the listing refresh, then returns _createfile's result, or -1 when another operation is
    /// running.
    /// </summary>
    public int createfile(string name, int owner, int stat)
    {
        if (getingdirectory==1 || saving==1 || renaming == 1 || deleting == 1 || creating == 1 || loading == 1 || logingin == 1)
        {
            Debug.LogError("reentering cloud function");
            return -1;
        }
        creating = 1;
        return _createfile(name, owner, stat);
    }

    /// <summary>
    /// Owner reused by the follow-up requests that Update sends: upload, load and refresh.
    /// </summary>
    int curowner;
    /// <summary>
    /// Operation flags: 1 running, 2 succeeded, -2 failed. Only the value 1 blocks new calls, and
    /// case 4 also sets creating to -1 when a save's own create is refused.
    /// </summary>
    public int loading, renaming, deleting, saving, creating;

    /// <summary>
    /// Resolves the path in name against dis. Each component before a '/' must match, ignoring
    /// case, a child of the previous one, starting from parent -1, and the last component must not
    /// already exist there. A missing folder returns -1 and an existing name returns -2; both set
    /// phase 8 without sending anything, so Update case 8 then judges whatever answer holds.
    /// Otherwise it sends "c*owner*parent*stat" with the name as big-endian UTF-16.
    /// </summary>
    public int _createfile(string name, int owner, int stat)
    {
        curowner = owner;

        Debug.Log("createfile: " + name);

        int sp;
        int par = -1;
        while ((sp = name.IndexOf('/')) >= 0)
        {
            // A '/' at the start is dropped and ends the walk, so the rest of the path, slashes
            // included, becomes the new entry's name under parent -1.
            if (sp == 0)
            {
                name = name.Substring(1);
                break;
            }
            int np;
            for (np = 0; np < dis.Count; np++)
            {
                if (dis[np].parent == par)
                {
                    if (string.Compare(dis[np].shortname, name.Substring(0, sp), true) == 0)
                        break;
                }
            }

            if (np == dis.Count)
            {
                Debug.LogError("error #1848489");
                phase = 8;
                return -1;
            }
            par = dis[np].id;

            name = name.Substring(sp + 1);
        }
        // Duplicate check under the resolved parent, ignoring case.
        for (int i = 0; i < dis.Count; i++)
        {
            if (dis[i].parent == par)
            {
                if (string.Compare(dis[i].shortname, name, true) == 0)
                {
                    Debug.LogError("error #9915413");

                    phase = 8;
                    return -2;
                }
            }
        }

        phase = 7;

        string cmd = "c*" + owner.ToString() + "*" + par.ToString() + "*" + stat.ToString();
        string crypted = "";
        CryptString(cmd, ref crypted);
        
        answer = "";

        byte[] btd = System.Text.Encoding.Unicode.GetBytes(name);

        for (int i = 0; i < btd.Length; i += 2)
        {
            byte v = btd[i];
            btd[i] = btd[i + 1];
            btd[i + 1] = v;
        }

        if (inGR != 0)
            Debug.LogError("inGR!");
        // StartCoroutine runs GetRequest only up to its first yield, so phase is still 7 here and
        // becomes 8 when the reply arrives.
        StartCoroutine(GetRequest(endpoint, crypted, btd));

        phase = 7;
        answer = "";

        return 0;
    }



    /// <summary>
    /// Retry budget for a save after it creates the file. Case 4 sets it to 100 and counts it down
    /// on each refreshed listing that still lacks the name; save and a successful lookup reset it
    /// to 0.
    /// </summary>
    int lastiscreatefile = 0;


    public int logingin = 0;

    /// <summary>
    /// Follows the same 1 / 2 / -2 convention as the other operation flags.
    /// </summary>
    public int getingdirectory=0;



    // Update is called once per frame
    void Update()
    {
        // Does nothing until phase reaches an even value set by GetRequest. Each case either
        // clears phase or starts the next request. Most events fire only for an operation whose
        // flag is 1, and that flag then moves to 2 or -2 so a later pass cannot report it twice.
        switch(phase)
        {
            // A non-null data means the GET reply was not a text reply, which load treats as the
            // file contents.
            case 2: // after load
            {
                phase = 0;

                if (data != null)
                {
                    if (loading == 1)
                    {
                        if (OnLoadingSuccess != null)
                            OnLoadingSuccess(data);
                        loading = 2;
                    }
                }
                else
                {
                    if (loading == 1)
                    {
                        if (OnLoadingError != null)
                            OnLoadingError(-1);
                        loading = -2;
                    }
                }
            }
            break;


            case 4: // after directory
            {
                // Save in progress: the same kind of listing reply serves both the first lookup
                // and each refresh after _createfile.
                if (pleasesavefile != null) // came via directory
                {
                    if (answer.Length >= 4 && answer.Substring(0, 4) == "*OKI")
                    {
                        // Substring(5) skips "*OKI" and the separator after it.
                        filldir(gowner, answer.Substring(5), gconcat);

                        if ((pleasesavefilestat & 1) != 0 && getidfromname(pleasesavefile) > 0) // if that a directory and it exists, then exit here
                        {
                            if (saving == 1)
                            {
                                if (OnSavingSuccess != null)
                                    OnSavingSuccess();
                                saving = 2;
                            }
                            phase = 0;
                            pleasesavefile = null;

                            return;
                        }

                        var id = getidfromname(pleasesavefile);
                        if (id < 1)     // not found
                        {
                            // A nonzero lastiscreatefile means this listing is a refresh after the
                            // create. It is refetched until the name shows up or the count runs
                            // out, which ends the save with OnSavingError(-3).
                            if (lastiscreatefile > 0)
                            {
                                if (--lastiscreatefile == 0)
                                {
                                    if (saving == 1)
                                    {
                                        if (OnSavingError != null)
                                            OnSavingError(-3);
                                        saving = -2;
                                    }
                                    Debug.LogError("error #882575");
                                    phase = 0;
                                    pleasesavefile = null;
                                    return;
                                }
                                // Ask again; phase goes to 3 and then 4, re-entering this branch.
                                _getdirectory(curowner);
                                return;
                            }

                            answer = ""; // else a failed _createfile leaves the listing, which case 8 takes for a created file
                            // On success, case 8 refetches the listing, and the budget of 100
                            // refreshes starts now.
                            if (_createfile(pleasesavefile, curowner, pleasesavefilestat) == 0)
                                lastiscreatefile = 100;
                            else
                                creating = -1;
                        }
                        else // found
                        {
                            lastiscreatefile = 0;

                            // Found: upload datas under this id with phase 5 so that case 6
                            // reports the save. Clearing pleasesavefile keeps later listings out
                            // of this branch.
                            phase = 5;

                            string cmd = "s*" + curowner.ToString() + "*" + id.ToString();
                            string crypted = "";
                            CryptString(cmd, ref crypted);

                            answer = "";

                            if (inGR != 0)
                                Debug.LogError("inGR!");

                            StartCoroutine(GetRequest(endpoint, crypted, pleasesavefiledatas));
                            pleasesavefile = null;
                        }
                    }
                    else
                    {
                        Debug.LogError("error #892575");
                        if (saving == 1)
                        {
                            if (OnSavingError != null)
                                OnSavingError(-1);
                            saving = -2;
                        }
                        pleasesavefile = null;
                        phase = 0;
                    }
                }
                else
                if (pleaseloadfile != null) // came via directory
                {
                    if (answer.Length >= 4 && answer.Substring(0, 4) == "*OKI")
                    {
                        filldir(gowner, answer.Substring(5), gconcat);

                        // Resolve the full path; an id of zero or less counts as missing.
                        var id = getidfromname(pleaseloadfile);
                        if (id > 0)
                        {
                            // phase 1 routes the file bytes to case 2 as for load by id; loading
                            // is already 1 from load(owner, name).
                            phase = 1;

                            string cmd = "l*" + curowner.ToString() + "*" + id.ToString();
                            string crypted = "";
                            CryptString(cmd, ref crypted);

                            answer = "";

                            if (inGR != 0)
                                Debug.LogError("inGR!");


                            StartCoroutine(GetRequest(endpoint + "?r=" + crypted));
                        }
                        else
                        {
                            if (loading == 1)
                            {
                                if (OnLoadingError != null)
                                    OnLoadingError(-1);
                                loading = -2;
                            }
                            Debug.LogError("error #456456");

                            phase = 0;
                        }
                    }
                    else
                    {
                        Debug.LogError("error #872475");
                        if (loading == 1)
                        {
                            if (OnLoadingError != null)
                                OnLoadingError(-1);
                            loading = -2;
                        }
                        phase = 0;
                    }
                    // Cleared on every outcome so that later listings fall through to the plain
                    // branch.
                    pleaseloadfile = null;
                }
                else
                {
                    // Plain listing: the reply to getdirectory, or the refresh after create,
                    // rename or delete. Every operation still flagged 1 gets its success or error
                    // event here.
                    if (answer.Length >= 4 && answer.Substring(0, 4) == "*OKI")
                    {
                        phase = 0;
                        filldir(gowner, answer.Substring(5), gconcat);
                        if (creating == 1)
                        {
                            creating = 2;
                            if (OnCreatingSuccess != null)
                                OnCreatingSuccess();
                        }
                        if (getingdirectory == 1)
                        {
                            getingdirectory = 2;
                            if (OnGetDirectorySuccess != null)
                                OnGetDirectorySuccess();
                        }
                        if (renaming == 1)
                        {
                            renaming = 2;
                            if (OnRenamingSuccess != null)
                                OnRenamingSuccess();
                        }
                        if (deleting == 1)
                        {
                            deleting = 2;
                            if (OnDeletingSuccess != null)
                                OnDeletingSuccess();
                        }

                    }
                    else
                    {
                        phase = 0;
                        if (creating == 1)
                        {
                            creating = -2;
                            if (OnCreatingError != null)
                                OnCreatingError(-1);
                        }
                        if (deleting == 1)
                        {
                            deleting = -2;
                            if (OnDeletingError != null)
                                OnDeletingError(-1);
                        }
                        if (renaming == 1)
                        {
                            renaming = -2;
                            if (OnRenamingError != null)
                                OnRenamingError(-1);
                        }
                        if (getingdirectory == 1)
                        {
                            getingdirectory = -2;
                            if (OnGetDirectoryError != null)
                                OnGetDirectoryError(-1);
                        }
                    }
                }
            }
            break;




            case 6: // after savefile
            {
                // Upload reply; any reply without the "*OKI" prefix gives OnSavingError(-2).
                if (answer.Length >= 4 && answer.Substring(0, 4) == "*OKI")
                {
                    if (saving == 1)
                    {
                        if (OnSavingSuccess!=null)
                            OnSavingSuccess();
                        saving = 2;
                    }
                }
                else
                {
                    if (saving == 1)
                    {
                        if (OnSavingError != null)
                            OnSavingError(-2);
                        saving = -2;
                    }
                }
                phase = 0;
            }
            break;


            case 8: // after createfile
            {
                // Create confirmed: refetch the listing so the new entry reaches dis, where case 4
                // either finishes createfile or continues the save.
                if (answer.Length >= 4 && answer.Substring(0, 4) == "*OKI")
                {
                    phase = 0;
                    _getdirectory(curowner);
                }
                else
                {
                    // A non-OK answer fails both a direct create and a save that needed the
                    // create.
                    if (creating == 1)
                    {
                        creating = -2;
                        if (OnCreatingError != null)
                            OnCreatingError(-1);
                    }
                    if (saving == 1)
                    {
                        if (OnSavingError != null)
                            OnSavingError(-1);
                        saving = -2;
                    }
                    pleasesavefile = null;

                    phase = 0;
                }
            }
            break;

            // Rename reply: on "*OKI" the listing refresh reports success from case 4; otherwise
            // renaming is set to -2 and the error is raised without checking the flag.
            case 10:
            {
                if (answer.Length >= 4 && answer.Substring(0, 4) == "*OKI")
                {
                    _getdirectory(curowner);
                }
                else
                {
                    renaming = -2;
                    if (OnRenamingError != null)
                        OnRenamingError(-1);
                    phase = 0;
                }
            }
            break;

            // Delete reply: on "*OKI" the listing refresh reports success from case 4; otherwise
            // OnDeletingError(-1) fires if deleting is 1.
            case 12:
            {
                if (answer.Length >= 4 && answer.Substring(0, 4) == "*OKI")
                {
                    _getdirectory(curowner);
                }
                else
                {
                    if (deleting == 1)
                    {
                        if (OnDeletingError != null)
                            OnDeletingError(-1);
                        deleting = -2;
                    }
                    phase = 0;
                }
            }
            break;

            // The login reply must start with "*OKI" plus char 1, and the rest splits on char 1
            // into id, status, end-of-use date and full name. A date that does not parse becomes
            // DateTime.MaxValue, and fewer than four fields raise OnLoginError(-1). OnLoginSuccess
            // fires only when id and status both parse as ints.
            case 14:
            {
                if (answer.Length >= 5 && answer.Substring(0, 5) == "*OKI\x0001")
                {
                    answer = answer.Substring(5);
                    string[] sp = answer.Split("\x0001");
                    if(sp.Length<4)
                    {
                        if (OnLoginError != null)
                            OnLoginError(-1);
                    }
                    else
                    {
                        int id=0;
                        int status=0;
                        System.DateTime enddate;
                        if (!System.DateTime.TryParse(sp[2], out enddate))
                            enddate = System.DateTime.MaxValue;

                        if (int.TryParse(sp[0], out id) && int.TryParse(sp[1], out status) && OnLoginSuccess != null)
                            OnLoginSuccess(id,status,enddate,sp[3]);
                    }
                }
                else
                {
                    if (OnLoginError != null)
                        OnLoginError(-1);
                }
                phase = 0;
            }
            break;
        }
    }
}
