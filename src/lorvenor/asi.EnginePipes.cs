/*
 * The client half of the in-memory pipes to the engines (SharpCircuit.Program for hydraulics, Program_e
 * for electrics, which read tovaldalor* and publish replies in fromvaldalor*), the message state of
 * run(), and the connection and matrix buffers the simulation passes by ref to the components. A writer
 * appends its message after the bytes the engine has not read yet, so several messages can be sent
 * back to back; the engines run on the same thread (FixedUpdate and a coroutine of mainasi2).
 */
using System;
using System.Collections.Generic;

namespace lorvenor
{
    public partial class asi
    {
        public static byte[] tovaldalor, tovaldalor_e, tovaldalorfast_e, fromvaldalor, fromvaldalor_e;

        public static int tovaldalorpos, tovaldalorpos_e, tovaldalorfastpos_e, fromvaldalorpos, fromvaldalorpos_e;

        public static uint tovaldalorlen, tovaldalorlen_e, tovaldalorfastlen_e, fromvaldalorlen, fromvaldalorlen_e;

        private static void appendpipe(ref byte[] pipe, ref int pos, ref uint len, uint n, byte[] b)
        {
            int left = pipe == null ? 0 : (int)len - pos;
            byte[] a = new byte[left + n];
            if (left > 0)
            {
                Array.Copy(pipe, pos, a, 0, left);
            }
            Array.Copy(b, 0, a, left, n);
            len = (uint)a.Length;
            pos = 0;
            pipe = a;
        }

        /// <summary>
        /// Queue the first n bytes of b to the hydraulic engine.
        /// </summary>
        private int writepipeclient(uint n, byte[] b)
        {
            appendpipe(ref tovaldalor, ref tovaldalorpos, ref tovaldalorlen, n, b);
            return (int)n;
        }

        private int writepipeclient_e(uint n, byte[] b)
        {
            appendpipe(ref tovaldalor_e, ref tovaldalorpos_e, ref tovaldalorlen_e, n, b);
            return (int)n;
        }

        /// <summary>
        /// Queue to the electric engine's event channel, which it drains completely every frame.
        /// </summary>
        private int writepipeclientfast_e(uint n, byte[] b)
        {
            appendpipe(ref tovaldalorfast_e, ref tovaldalorfastpos_e, ref tovaldalorfastlen_e, n, b);
            return (int)n;
        }

        /// <summary>
        /// A 16-byte command: cmd, size 16, count 1, one parameter (the status request carries the speed).
        /// </summary>
        private static byte[] cmd1param(uint cmd, int p)
        {
            byte[] b = new byte[16];
            Array.Copy(BitConverter.GetBytes(cmd), 0, b, 0, 4);
            Array.Copy(BitConverter.GetBytes(16u), 0, b, 4, 4);
            Array.Copy(BitConverter.GetBytes(1u), 0, b, 8, 4);
            Array.Copy(BitConverter.GetBytes(p), 0, b, 12, 4);
            return b;
        }

        private void sendycmd1param(uint cmd, int p)
        {
            writepipeclient(16, cmd1param(cmd, p));
        }

        private void sendycmd1param_e(uint cmd, int p)
        {
            writepipeclient_e(16, cmd1param(cmd, p));
        }

        /// <summary>
        /// Receive and build buffers of the hydraulic (gbb) and electric (gbbe) messages, grown on demand.
        /// </summary>
        private byte[] gbb = new byte[1024], gbbe = new byte[1024];

        /// <summary>
        /// Message phase of each engine: 0 idle, 1 create sent, 2 created, 3 status requested, 4 reply read.
        /// </summary>
        private int yphase, yphase_e;

        /// <summary>
        /// Next element id, and the id given to each object by the last full create.
        /// </summary>
        private uint unic, unic_e;

        private uint[] unics = new uint[MAXASIOBJECT], unics_e = new uint[MAXASIOBJECT];

        /// <summary>
        /// Set when the circuit changed while running (or an engine asks for it): the next phase rebuilds it.
        /// </summary>
        public int ydynmodifrequired, ydynmodifrequired_e;

        /// <summary>
        /// Step and matrix size of the last status replies.
        /// </summary>
        private double gesvaldalor, gesvaldalor_e;

        private int gmatsizevaldalor, gmatsizevaldalor_e;

        private int XT1, XT2, lastyeinforequesttime;

        private uint dwLastRun;

        /// <summary>
        /// Values kept while a reply is decoded: link current and voltage, contact state and count, and
        /// the drive a valve record addresses.
        /// </summary>
        private double savev0, savei;

        private int stat, static_stat, static_drvref;

        private uint ncontacts, static_ncontacts, static_unic;

        /// <summary>
        /// Connections of one object as getconnexion___ gives them (count in nconnexions[0]), a second set,
        /// and the per-port buffers of run___.
        /// </summary>
        private decimal[] connexionx = new decimal[MAXCONTACT * 4], connexiony = new decimal[MAXCONTACT * 4];

        private decimal[] connexionx2 = new decimal[MAXCONTACT * 4], connexiony2 = new decimal[MAXCONTACT * 4];

        private int[] technology = new int[MAXCONTACT * 4], technology2 = new int[MAXCONTACT * 4];

        private int[] connexiontype = new int[MAXCONTACT * 4], nconnexions = new int[1];

        private double[] matrixin = new double[MAXCONTACT * 4], matrixout = new double[MAXCONTACT * 4];

        private int[] matrixwrite = new int[MAXCONTACT * 4];

        /// <summary>
        /// Grid points by key y &lt;&lt; 32 | x, and the port joins requested during the current pass.
        /// </summary>
        private Dictionary<ulong, asimatrixitem> asimatrix = new Dictionary<ulong, asimatrixitem>(1024);

        private List<asimatrixconnexion> asimatrixconnexions = new List<asimatrixconnexion>(1024);

        /// <summary>
        /// Points and joins gathered into one group by updatematrix, and the pass counter.
        /// </summary>
        private ulong[] matrixagrega = new ulong[MAXASIOBJECT * 4];

        private uint[] connexionagrega = new uint[MAXASIOBJECT * 4];

        private uint nmatrixagrega, nconnexionagrega;

        private int lastwrite;
    }
}
