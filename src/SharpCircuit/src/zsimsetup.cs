/*
 * Switches that choose how the hydraulic (Program) and electric (Program_e) engines build and
 * solve their circuits.
 */
namespace SharpCircuit.src {
    class zsimsetup {
        /// <summary>
        /// Links are built as REPSILON resistors (hydraulic / electric); the status replies then
        /// read them as Resistor.
        /// </summary>
        public static bool wireisresistore = true;
        public static bool wireisresistor_e = true;
        /// <summary>
        /// Chains of links are merged before the build, and groups without a source are dropped.
        /// </summary>
        public static bool preoptimizereplacewires = true;
        public static bool preoptimizedeleteunconnected = true;
        /// <summary>
        /// Each connected group gets its own Circuit, so the groups are solved in parallel.
        /// </summary>
        public static bool matrixfractionh = true;
        public static bool matrixfractione = true;
        /// <summary>
        /// Regulators and pressure reducers regulate with a PID controller.
        /// </summary>
        public static bool usepidforh = true;
        /// <summary>
        /// The hydraulic circuits are direct current.
        /// </summary>
        public static bool thisisdc = true;
        /// <summary>
        /// Debug aids: throw when a state transfer fails, and compare resistances across a rebuild.
        /// </summary>
        public static bool trhowexception = false;
        public static bool checkdynchange = false;
    }
}
