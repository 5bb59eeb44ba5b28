/*
 * Writes one object record for the hydraulic engine into b at offset ob, advancing ob past each
 * 4-byte field in the platform's byte order. The fields are, in order: the value 1, the object
 * type, the asi number, the element id, the connection count, each connection as integer x then y,
 * and the parameter count. The parameter values are not written here. With reason 0 a new id is
 * taken from unic, stored in unics[count], and unic is then incremented, so the objects of one
 * full create get consecutive ids. Any other reason reuses the id stored by the last create. The
 * overloads differ only in how connections are passed: as arrays, as one point or as two points.
 */
using System;
using TMPro;
using UnityEngine;

namespace lorvenor {
    public partial class asi {
        void addyo(int reason, int count, ref byte[] b, ref int ob, uint otype, int asionum, UInt32 ncons, decimal[] cx, decimal[] cy, uint nparams, bool temp = false) {
            uint u;

            if (reason == 0) {
                u = unic;

                unics[count] = u;
            } else u = unics[count];

            Array.Copy(BitConverter.GetBytes((UInt32)(1)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(otype)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(asionum)), 0, b, ob, 4);
            ob += 4;
            // Only the low 31 bits of the id are kept, and bit 31 carries the temp flag; for
            // example, id 5 with temp set is written as 0x80000005.
            Array.Copy(BitConverter.GetBytes((UInt32)(u & 0x7FFFFFFF | (temp ? 0x80000000 : 0))), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(ncons)), 0, b, ob, 4);
            ob += 4;
            // Each decimal coordinate is truncated toward zero by the int cast, so 12.9 becomes
            // 12. ncons must not exceed the lengths of cx and cy, and b must already have room for
            // 24 + 8*ncons bytes.
            for (int k = 0; k < ncons; k++) {
                Array.Copy(BitConverter.GetBytes((int)(cx[k])), 0, b, ob, 4);
                ob += 4;
                Array.Copy(BitConverter.GetBytes((int)(cy[k])), 0, b, ob, 4);
                ob += 4;
            }

            Array.Copy(BitConverter.GetBytes((UInt32)(nparams)), 0, b, ob, 4);
            ob += 4;

            // The counter advances only after the id has been written and stored, so unics[count]
            // and the record always agree.
            if (reason == 0) unic++;
        }

        /// <summary>
        /// The same record with exactly one connection, so the count field is fixed at 1 and b
        /// needs 32 bytes from ob.
        /// </summary>
        void addyo(int reason, int count, ref byte[] b, ref int ob, uint otype, int asionum, decimal cx1, decimal cy1, uint nparams, bool temp = false) {
            uint u;

            if (reason == 0) {
                u = unic;

                unics[count] = u;
            } else u = unics[count];

            Array.Copy(BitConverter.GetBytes((UInt32)(1)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(otype)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(asionum)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(u & 0x7FFFFFFF | (temp ? 0x80000000 : 0))), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(1)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((int)(cx1)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((int)(cy1)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(nparams)), 0, b, ob, 4);
            ob += 4;

            if (reason == 0) unic++;
        }

        /// <summary>
        /// The same record with exactly two connections, written as x1, y1, x2, y2, so b needs 40
        /// bytes from ob.
        /// </summary>
        void addyo(int reason, int count, ref byte[] b, ref int ob, uint otype, int asionum, decimal cx1, decimal cy1, decimal cx2, decimal cy2, uint nparams, bool temp = false) {
            uint u;

            if (reason == 0) {
                u = unic;

                unics[count] = u;
            } else u = unics[count];

            Array.Copy(BitConverter.GetBytes((UInt32)(1)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(otype)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(asionum)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(u & 0x7FFFFFFF | (temp ? 0x80000000 : 0))), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(2)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((int)(cx1)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((int)(cy1)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((int)(cx2)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((int)(cy2)), 0, b, ob, 4);
            ob += 4;
            Array.Copy(BitConverter.GetBytes((UInt32)(nparams)), 0, b, ob, 4);
            ob += 4;

            if (reason == 0) unic++;
        }
    }
}
