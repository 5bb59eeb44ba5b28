/*
 * Model numbers of the miscellaneous electric component (asi_miscelec model___), as the electric
 * engine receives them in its create records and emiscelec switches on them.
 */
namespace ValdaLor.src {
    static class CATALOG {
        public const int RESSORT_COMMAND = 0;               // AC generator, one switch per pole
        public const int TELEVISION_COMMAND = 1;            // DC generator, one switch per pole
        public const int BELL_COMMAND = 2;                  // transformer
        public const int BUZZER_COMMAND = 3;                // rectifier
        public const int RESISTOR_VARIABLE_COMMAND = 4;     // three-phase (~) variable drive
        public const int RESISTOR_RESISTANCE_COMMAND = 5;   // direct current (=) variable drive
        public const int ACLIGHT_COMMAND = 6;               // ground, one switch
        public const int ARC_COMMAND = 7;                   // U< relay
        public const int ARCENCEND_COMMAND = 8;             // Id> relay
        public const int TCB_COMMAND = 9;                   // I> relay, opens on a short circuit
    }
}
