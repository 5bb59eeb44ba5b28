/*
 * Holds the shared numeric limits that the hydraulic parts use as near-zero and near-infinite
 * resistances and currents, plus the type codes for hydraulic and electric components. RINF and
 * REPSILON serve as the closed and open states of a path, and FEPSILON is the smallest source
 * current a cylinder keeps.
 */
namespace SharpCircuit.src {
    class hcste {
        /// <summary>
        /// Smallest resistance allowed; the cylinder's normalizer raises anything lower to this
        /// value, and RINF is the matching upper limit.
        /// </summary>
        public static double REPSILON = 1E-07;
        public static double RINF = 1E+08;
        public static double FEPSILON = 1E-07;
        public static double REPSILON_E = 1E-07;
        public static double RINF_E = 1E+08;
        public static double AEPSILON_E = 1E-07;
        public static double AINF = 1E+08;
        public static double AEPSILON = 1E-07;
        /// <summary>
        /// Codes run 0 to 4 from hsource to hdacylinder, then hpressurereducer is pinned to 6, so
        /// no member has 5 and hcheckvalve through hdetect take 7 to 11.
        /// </summary>
        public enum yotype : uint
        {
            hsource,
            hreservoir,
            hwire,
            hresistor,

            //hydraulic component :
            hdacylinder,
            hpressurereducer = 6,
            hcheckvalve,
            hmotor,
            hregul,
            hvanne,
            hdetect
        }
        /// <summary>
        /// Codes are implicit from 0, so evdc is 0 and esensor is 21.
        /// </summary>
        public enum yotype_e : uint
        {   //electric component

            evdc,
            evac,
            eresistor,
            ewire,
            ecoil,
            econtact,
            eout,
            emiscelec,
            emot,
            evaldrv,
            ein,//input
            ecpt,//compteur
            evaldrvana,
            ediode,
            ercodeuse,//quadrature encoder ( or rotary encoder)
            ecomp4bits,//4 bits comparator
            econ,// electrical connexion. 7 contacts
            edetect,//analog detector
            eflipflop,
            ehorloge,
            elogic,//logic gate
            esensor

        }
    }
}
