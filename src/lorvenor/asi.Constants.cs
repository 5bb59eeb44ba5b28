/*
 * Constants and nested types of asi: grid pitch and matrix sizes, the write codes of run___, the valve
 * kinds and property ids the engine replies are written back with, the ids and type codes that the
 * electric message builder (initvaldalor_e) reads from components, and the id tables that components
 * name through asi (properties, propertie, bindto, aio, connexion, events, PROPERTIE_*). Ids follow the
 * standard table the components answer in getproperties___: 0..9 size, selection, custom, rotation,
 * position and texts, 0x4FFFFFFF redraw flags, 0x50000000 model, 0x55667788 electric type code,
 * 0x66778899 hydraulic type code, 258/259 current and short circuit, 512/513/514 units and flow.
 */
namespace lorvenor
{
    public partial class asi
    {
        /// <summary>
        /// Ports of one matrix buffer quarter (the run___ buffers hold MAXCONTACT * 4), the size of a
        /// 28-byte set-value packet rounded up, and the shift of y in a grid key (y &lt;&lt; 32 | x).
        /// </summary>
        public const int MAXCONTACT = 32;

        /// <summary>
        /// Drawing units per grid unit; also the push-button drive code.
        /// </summary>
        public const int ASI_DDRIVE_BUTTON = 10;

        /// <summary>
        /// Slots of asimatrixitem.futurevalues; scale codes from here up multiply by (code - 63), and
        /// codes down to ASI_SCALE_MINUSONE by (code + 63).
        /// </summary>
        public const int MAXFUTUREVALUES = 64;

        public const int ASI_SCALE_MINUSONE = -64;

        public const int ASI_SCALEX_MASK = 0xFF;

        public const int ASI_SCALEY_MASK = 0xFF;

        public const uint DT_CENTER = 1u, DT_RIGHT = 2u, DT_VCENTER = 4u;

        public static class DT
        {
            public const uint DT_CENTER = 1u, DT_VCENTER = 4u, DT_SINGLELINE = 32u, DT_NOCLIP = 256u;
        }

        /// <summary>
        /// Matrix points whose value stays within EPSILON of 0 for a second are dropped.
        /// </summary>
        public const double EPSILON = 1e-6;

        /// <summary>
        /// Factor applied to MATRIXAC writes, and the table MATRIX3803PELTIER writes look up by value.
        /// </summary>
        public const double ASIAC = 1.0;

        public static readonly double[] ASI3803PL = new double[256];

        /// <summary>
        /// matrixwrite codes of run___: 1 writes the value, 2 joins the port to port matrixout[i], 3 reads
        /// the value along the joined ports (closed valve ports), 4 writes it ten times, 6 scaled by
        /// ASIAC, 7 from ASI3803PL.
        /// </summary>
        public enum asimatrix_e
        {
            MATRIXREGULARVALUE = 1, MATRIXREQUESTCONNEXION = 2, MATRIXREQUESTVALUE = 3, MATRIXTERREGULARVALUE = 4,
            MATRIXAC = 6, MATRIX3803PELTIER = 7
        }

        /// <summary>
        /// Valve models (property 0x50000025) by the number of positions a proportional command moves
        /// through, as calcpropvalve groups them: 0, 2, 3, 5 two positions; 4, 6, 7 three; 8 set directly.
        /// </summary>
        public enum valvetypes_e
        {
            VALVETYPEONEINPUTTWOOUTPUTSOR3WAY2POS = 0, VALVETYPEONEINPUTONEOUTPUT = 2,
            VALVETYPEONEINPUTTWOOUTPUTSTHREEINOUT = 3, VALVETYPEBALLVALVE = 5,
            VALVETYPETWOINPUTTWOOUTPUTS4WAY = 4, VALVETYPETHREEINPUTONEOUTPUT3WAY3POS = 6,
            VALVETYPETHREEINPUTTHREEOUTPUTS6WAYS = 7, VALVETYPE3WAYMANUALMANUAL2POS = 8
        }

        /// <summary>
        /// Property ids written back from engine replies: valve position, current, short circuit.
        /// </summary>
        public enum objintpropertiesid_e
        {
            PROPIC = 0x50000020, HEATINGCOOLINGINTENSITY = 0x102, HEATINGCOOLINGVIOLATION = 0x103
        }

        /// <summary>
        /// Monitoring techno codes: low bits the technology (1 pneumatic, 2 electric, 3 hydraulic);
        /// notitfromitech set means the value comes from the component's getmeasure, not the engine.
        /// </summary>
        public const int notitfromitech = 0x40000000;

        public enum technotype { performance = 2 }

        public enum MESURE { PRESSURE = 1, INT = 3 | notitfromitech }

        public static class rmttypes
        {
            public const int RMT_FLOAT = 3, RMT_REAL = 3 | notitfromitech;
        }

        /// <summary>
        /// Ids and codes of initvaldalor_e. STY is the electric type code property; the STY_* and SRC_*
        /// codes are those of the digital and analog parts it builds, which no component of this tree
        /// answers (theirs are 0x800000xx), so they stay in a block of their own. Bit ASI_QSIMULATION marks
        /// parts simulated on the matrix.
        /// </summary>
        public const uint STY = 0x55667788, STYSIMU = 0x5A000001;

        public const int ASI_QSIMULATION = 0x40000000;

        public const uint STY_ELEC_AND2 = 0x20000001, STY_ELEC_AND3 = 0x20000002, STY_ELEC_AND4 = 0x20000003,
            STY_ELEC_OR2 = 0x20000004, STY_ELEC_OR3 = 0x20000005, STY_ELEC_OR4 = 0x20000006,
            STY_ELEC_XOR2 = 0x20000007, STY_ELEC_XOR3 = 0x20000008, STY_ELEC_XOR4 = 0x20000009,
            STY_ELEC_NOT = 0x2000000A, STY_ELEC_DECIMAL16 = 0x2000000B, STY_ELEC_BINARY16 = 0x2000000C,
            STY_ELEC_DECIMAL7SEG = 0x2000000D, STY_ELEC_BINARY7SEG = 0x2000000E, STY_ELEC_BINARYLEVER = 0x2000000F,
            STY_ELEC_CLOCK = 0x20000010, STY_ELEC_COUNTER = 0x20000011, STY_ELEC_DDRIVE = 0x20000012,
            STY_ELEC_DETECTICDECIMAL = 0x20000013, STY_ELEC_DIGITBIN = 0x20000014, STY_ELEC_DIGITDEC = 0x20000015,
            STY_ELEC_DIGITOCT = 0x20000016, STY_ELEC_GROUND = 0x20000017, STY_ELEC_GROUP = 0x20000018,
            STY_ELEC_MEMORY = 0x20000019, STY_ELEC_MLCD6888 = 0x2000001A, STY_ELEC_MSG = 0x2000001B,
            STY_ELEC_PIGTAIL = 0x2000001C, STY_ELEC_POWER = 0x2000001D, STY_ELEC_POWER5V = 0x2000001E,
            STY_ELEC_REGISTER = 0x2000001F, STY_ELEC_ROM = 0x20000020, STY_ELEC_SEG7 = 0x20000021,
            STY_ELEC_ULTRAWIREMANAGER = 0x20000022, STY_ELEC_WIRE = 0x20000023,
            STY_ANAELEC_GENERATOR = 0x20000024, STY_ANAELEC_LAB_MULTIMETER = 0x20000025, STY_ANAELEC_LAB_SOURCE = 0x20000026,
            STY_ANAELEC_PARALLELWIRE = 0x20000027, STY_ANAELEC_PROLONGEWIRE = 0x20000028, STY_ANAELEC_SOURCE = 0x20000029,
            STY_DM_DIG_ANA = 0x2000002A, STY_DQUESTIONVAL = 0x2000002B, STY_REGUL = 0x2000002C, STY_ZOOM = 0x2000002D,
            SRC_SIGN = 0x2000002E, SRC_SIGNU = 0x2000002F, SRC_SIGNU110 = 0x20000030, SRC_SIGNU220 = 0x20000031,
            SRC_DIAC = 0x20000032;

        public const uint ASI_PNAME = 0x5A000002, ASI_DPNAME = 0x5A000003, ASI_TEXT = 0x5A000004, ASI_TEXTSIMU = 0x5A000005,
            ASI_DANG = 0x5A000006, ASI_DANG_SZ = 0x5A000007, ASI_DDETECTOR_TYPE = 0x5A000008, ASI_DDRIVE_SWITCH = 0x5A000009,
            ASI_DDRIVE_CONNECTORDESC = 0x5A00000A, ASI_DGROUND = 0x5A00000B, ASI_DGROUND2 = 0x5A00000C,
            ASI_DPOWER = 0x5A00000D, ASI_DPOWER2 = 0x5A00000E, ASI_DPARM1 = 0x5A00000F, ASI_DPARM2 = 0x5A000010,
            ASI_DPARM3 = 0x5A000011, ASI_DPARM4 = 0x5A000012, ASI_UID_ALTER_GLOBAL = 0x5A000013, ASI_ZOOM = 0x5A000014,
            ASI_UWM_TYPEBOOL = 0x5A000015, ASI_UWM_TYPERANGE = 0x5A000016, ASI_UWM_TYPERANGEL = 0x5A000017,
            ASI_UWM_TYPERANGEM = 0x5A000018, ASI_UWM_TYPESIZE = 0x5A000019, ASI_UWM_TYPECOUPLING = 0x5A00001A,
            ASI_UWM_TYPEFREQUENCY = 0x5A00001B, ASI_UWM_TYPETYPESRC = 0x5A00001C, ASI_ANA_SRCTYPE = 0x5A00001D,
            ASI_ANA_SRCLEVEL = 0x5A00001E, ASI_ANA_SRCPHASE = 0x5A00001F, ASI_ANA_SRCLABEL = 0x5A000020,
            ASI_ANA_SRCDWIRE = 0x5A000021, ASI_ANA_SRCD_OFFSET = 0x5A000022, ASI_ANA_SRCD_PHASAGE = 0x5A000023,
            ASI_ANA_SRC_TYPESOUND = 0x5A000024, ASI_ANA_SRC_SPATIALZ = 0x5A000025, ASI_ANA_SRC_PARM4 = 0x5A000026,
            ASI_ANALAB_VOLTAGE = 0x5A000027, ASI_ANALAB_USEMT = 0x5A000028;

        /// <summary>
        /// Drive codes (the reducer's model, property 0x50000000, and the switch kinds): the reducer sizes
        /// in initvaldalor fix 10, 12, 17 (three points sent) and 18 (only its two hydraulic points sent);
        /// 12 and 16 are also the key and selector offsets of the set-value packets, 15 all redraw bits.
        /// </summary>
        public const int ASI_DDRIVE_ELECDIRECTPLUG = 12, ASI_DDRIVE_ELECDIRECTPLUS = 13, ASI_DDRIVE_ELECDIRECTMINUS = 14,
            ASI_DDRIVE_MSENSOR3 = 15, ASI_DDRIVE_MSENSOR4 = 16, ASI_DDRIVE_PUSHBUTTON2 = 17, ASI_DDRIVE_SPRINGADJ = 18,
            ASI_DDRIVE_DIRECTEXTERNALPLUS = 21, ASI_DDRIVE_DIRECTEXTERNALMINUS = 23;

        public const int ASI_DLOW = 2, ASI_ZOOM_BUTTON = 1, ASI_ZOOM_SIMUINTERFACE = 2, ASI_CT_COUNTERTFF = 1, ASI_CT_COUNTERTJK = 2,
            ASI_MEM_SRAM = 0, ASI_MEM_ROM = 1, ASI_MEM_SRAM_SING = 6, ASI_MEM_DISKREEL = 9, NOSOURCE4_LAB = 4, DC005_LAB = 5;

        /// <summary>
        /// Property ids of asi_valvepneu, as its hydraulic twin answers them (and the client reads 0x50000021..26).
        /// </summary>
        public static class properties
        {
            public enum asiobjp
            {
                PR_width = 0, PR_height = 1, PR_selected = 2, PR_rotation = 3, PR_posx = 5, PR_posy = 6, PR_ref = 7,
                PR_desi = 8, PR_fourni = 9, PR_Q = 0x100, PR_C = 0x101, PR_unit = 0x200, PR_flux = 0x202,
                PR_pleaseredraw = 0x4FFFFFFF, PR_models = 0x55667788
            }

            public enum pneu
            {
                PR_drive1__m = 0x50000011, PR_drive2__m = 0x50000012, PR_driveb1__m = 0x50000013, PR_driveb2__m = 0x50000014,
                PR_setpetat = 0x50000020, PR_setproportionnal = 0x50000021, PR_setstate = 0x50000022,
                PR_eleccmdpos1 = 0x50000021, PR_eleccmdpos2 = 0x50000022, PR_eleccmdposb1 = 0x50000023,
                PR_eleccmdposb2 = 0x50000024, PR_model = 0x50000025, PR_proportionnal = 0x50000026, PR_state = 0x50000027,
                PR_petat = 0x50000028, PR_drive1elecmecsymbol = 0x490, PR_drive2elecmecsymbol = 0x491,
                PR_driveb1elecmecsymbol = 0x492, PR_driveb2elecmecsymbol = 0x493
            }

            /// <summary>
            /// Capability flags asi_acuh answers to NEWDATA.
            /// </summary>
            public const uint SELECTIONNE = 1, CONECTABLE = 2, ROTATIONABLE = 4, CHG_POSITION = 8;
        }

        /// <summary>
        /// Property ids of asi_acup and asi_acuh; REMPLISSAGE takes a pressure, as 0x500 does for the supplies.
        /// </summary>
        public enum propertie
        {
            LARGEUR = 0, HAUTEUR = 1, SELECTIONNE = 2, GENRE = 3, ROTATION = 4, POSX = 5, POSY = 6, REF = 7,
            DESIGNATION = 8, FOURNISSEUR = 9, UNIT = 0x201, REMPLISSAGE = 0x500, DRAWS = 0x4FFFFFFF, NEWDATA = 0x55667788
        }

        /// <summary>
        /// Property ids of asi_linkhhydr, named after its datas fields (the bind= values of their comments).
        /// </summary>
        public enum bindto
        {
            largeur___ = 0, hauteur___ = 1, selectionne___ = 2, dessinable___ = 3, rotation___ = 4, posx___ = 5, posy___ = 6,
            usecustomcolor___ = 10, c_static___ = 11, c_true___ = 12, c_false___ = 13, l_style___ = 14, intensity___ = 514,
            pleaseredraw___ = 0x4FFFFFFF, etat___ = 0x60000000, ishhydr___ = 0x66778899
        }

        /// <summary>
        /// Property ids of asi_mischydr: flow and state as ygetanswer writes them to hydraulic links.
        /// </summary>
        public static class aio
        {
            public enum proprty
            {
                largeur___ = 0, hauteur___ = 1, selectionne___ = 2, moving___ = 3, rotation___ = 4, posx___ = 5, posy___ = 6,
                ref___ = 7, desi___ = 8, fourni___ = 9, unit___ = 0x201, measureval___ = 0x202, pleaseredraw___ = 0x4FFFFFFF,
                rmtstate_bool___ = 0x60000000, nconnexion___ = 0x66778899
            }
        }

        /// <summary>
        /// Connection types: pneumatic for asi_acup, hydraulic for asi_acuh.
        /// </summary>
        public enum connexion { FLOWCONNECTOR = 1, FLORCONNECTOR = 3 }

        /// <summary>
        /// mouseevent___ codes as loop() sends them (2 press, 1 release) and as the hydraulic twin reads them (0, 1, 2):
        /// asi_valvepneu acts on its lever and push buttons under LBUTTONDBLCLK, its release code under LBUTTONUP.
        /// </summary>
        public static class events
        {
            public enum mouse { LBUTTONDOWN = 0, LBUTTONUP = 1, LBUTTONDBLCLK = 2 }
        }

        public const int PROPERTIE_LARGEUR = 0, PROPERTIE_HAUTEUR = 1, PROPERTIE_SELECTION = 2, PROPERTIE_CUSTOM = 3,
            PROPERTIE_ROTATION = 4, PROPERTIE_POSX = 5, PROPERTIE_POSY = 6, PROPERTIE_REF = 7, PROPERTIE_DESI = 8,
            PROPERTIE_FOURNI = 9, PROPERTIE_SHORTCIRCUIT = 259, PROPERTIE_UNIT_READ = 512, PROPERTIE_UNIT_WRITE = 513,
            PROPERTIE_NCONNEXION = 768, PROPERTIE_DMAX = 1024, PROPERTIE_PLEASEREDRAW = 0x4FFFFFFF,
            PROPERTIE_MODEL = 0x55667788;
    }
}
