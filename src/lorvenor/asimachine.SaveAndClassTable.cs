/*
 * The write side of the .aso container that AddObject reads, and the table of component classes
 * by .aco name that addobject creates objects from. A container is the signature, a CR byte and a
 * u32 version, then per object: i32 group (-1 = none), u32 size of the extra code blocks and the
 * blocks, then (when there are blocks) u32 0x12345678, u32 N and the N bytes of the component's
 * struct image, and last u32 T and the T bytes of the object's text lines.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace lorvenor
{
    public partial class asi
    {
        public const string AUTOMSIMFILESIGN = "ASOFILE";

        /// <summary>
        /// Version written by save: group numbers (from this version) and sized texts (from 28673).
        /// </summary>
        public const uint AUTOMSIMFILEVERSION = 28674;

        public const int MAXASIOBJECT = 4096;

        /// <summary>
        /// Component classes by the lower-case .aco name that the //ASIITEM___n:ACO= line gives.
        /// </summary>
        private static libasiobj[] libasiobjs = new libasiobj[]
        {
            new libasiobj("hlink.aco", typeof(asi_linkhpneu)),
            new libasiobj("vlink.aco", typeof(asi_linkvpneu)),
            new libasiobj("ehlink.aco", typeof(asi_linkhelec)),
            new libasiobj("evlink.aco", typeof(asi_linkvelec)),
            new libasiobj("hlinkh.aco", typeof(asi_linkhhydr)),
            new libasiobj("vlinkh.aco", typeof(asi_linkvhydr)),
            new libasiobj("7seg.aco", typeof(asi_7seg)),
            new libasiobj("acuh.aco", typeof(asi_acuh)),
            new libasiobj("acup.aco", typeof(asi_acup)),
            new libasiobj("affi.aco", typeof(asi_affi)),
            new libasiobj("alim0v.aco", typeof(asi_alim0v)),
            new libasiobj("alim24v.aco", typeof(asi_alim24v)),
            new libasiobj("alimechap.aco", typeof(asi_alimechap)),
            new libasiobj("alimexhydr.aco", typeof(asi_alimexhydr)),
            new libasiobj("alimhydr.aco", typeof(asi_alimhydr)),
            new libasiobj("aliml1.aco", typeof(asi_aliml1)),
            new libasiobj("aliml2.aco", typeof(asi_aliml2)),
            new libasiobj("aliml3.aco", typeof(asi_aliml3)),
            new libasiobj("alimn.aco", typeof(asi_alimn)),
            new libasiobj("alimobtur.aco", typeof(asi_alimobtur)),
            new libasiobj("alimpneu.aco", typeof(asi_alimpneu)),
            new libasiobj("alimv.aco", typeof(asi_alimv)),
            new libasiobj("coil.aco", typeof(asi_coil)),
            new libasiobj("comp4.aco", typeof(asi_comp4)),
            new libasiobj("compt.aco", typeof(asi_compt)),
            new libasiobj("conn.aco", typeof(asi_conn)),
            new libasiobj("contact.aco", typeof(asi_contact)),
            new libasiobj("cylhydr.aco", typeof(asi_cylhydr)),
            new libasiobj("cylpneu.aco", typeof(asi_cylpneu)),
            new libasiobj("dethydr.aco", typeof(asi_dethydr)),
            new libasiobj("detpneu.aco", typeof(asi_detpneu)),
            new libasiobj("diode.aco", typeof(asi_diode)),
            new libasiobj("dummy.aco", typeof(asi_dummy)),
            new libasiobj("flipflop.aco", typeof(asi_flipflop)),
            new libasiobj("inpu.aco", typeof(asi_inpu)),
            new libasiobj("light.aco", typeof(asi_light)),
            new libasiobj("logic.aco", typeof(asi_logic)),
            new libasiobj("logice.aco", typeof(asi_logice)),
            new libasiobj("manod.aco", typeof(asi_manod)),
            new libasiobj("miscelec.aco", typeof(asi_miscelec)),
            new libasiobj("mischydr.aco", typeof(asi_mischydr)),
            new libasiobj("miscpneu.aco", typeof(asi_miscpneu)),
            new libasiobj("mot.aco", typeof(asi_mot)),
            new libasiobj("rcod.aco", typeof(asi_rcod)),
            new libasiobj("regulhydr.aco", typeof(asi_regulhydr)),
            new libasiobj("regulpneu.aco", typeof(asi_regulpneu)),
            new libasiobj("transf.aco", typeof(asi_transf)),
            new libasiobj("valvehydr.aco", typeof(asi_valvehydr)),
            new libasiobj("valvepneu.aco", typeof(asi_valvepneu)),
            new libasiobj("static.aco", typeof(asi_static)),
        };

        /// <summary>
        /// The scene as a container, objects in number order so that it loads back with the same
        /// numbers. reason -1 keeps the selected objects only (the copy to the clipboard); any other
        /// reason (-2: file save and undo) keeps them all.
        /// </summary>
        public byte[] save(int reason)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes(AUTOMSIMFILESIGN));
            w.Write((byte)'\r');
            w.Write(AUTOMSIMFILEVERSION);
            for (int o = 0; o < asiobjs.Count; o++)
            {
                if (reason == -1 && !IsSelectedObject((uint)o))
                    continue;
                w.Write(grouplist.FindIndex(g => g.Contains((uint)o)));
                if (acodata[o] != IntPtr.Zero)
                {
                    asiobjs[o].validatedata___(true);
                    byte[] data = new byte[acodatasize[o]];
                    Marshal.Copy(acodata[o], data, 0, data.Length);
                    w.Write(4u); // one extra code block, empty
                    w.Write(0u);
                    w.Write(0x12345678u);
                    w.Write((uint)data.Length);
                    w.Write(data);
                }
                else
                    w.Write(0u);
                StringBuilder text = new StringBuilder();
                string tag = "___" + o.ToString();
                foreach (string line in txt)
                {
                    int v = line.IndexOf("___");
                    int e = v + tag.Length;
                    if (v >= 0 && string.CompareOrdinal(line, v, tag, 0, tag.Length) == 0 && (e == line.Length || line[e] < '0' || line[e] > '9'))
                        text.Append(line).Append("\r\n");
                }
                byte[] bt = Encoding.UTF8.GetBytes(text.ToString());
                w.Write((uint)bt.Length);
                w.Write(bt);
            }
            return ms.ToArray();
        }
    }
}
