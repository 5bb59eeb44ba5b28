/*
 * Compares two 4-bit numbers read from eight inputs and reports the result through three resistors
 * that share one input lead. Each Process call updates all inputs and builds both numbers. It then
 * sets exactly one output resistor to hcste.REPSILON_E and the other two to hcste.RINF_E.
 */
using SharpCircuit;
using SharpCircuit.src;
namespace ValdaLor.src.electric {
    internal class ecomp4bits {
        private int model;
        private Resistor[] R;
        private ein[] _in;
        public ecomp4bits(ref Circuit sim, int _model) {
            R = new Resistor[3];
            _in = new ein[8];

            model = _model;
            for (int i = 0; i < 3; i++) {
                R[i] = sim.Create<Resistor>();
                R[i].resistance = hcste.RINF_E;
            }

            // Ties the input leads of the three output resistors together; leadIn(11) exposes that
            // common node.
            sim.Connect(R[0].leadIn, R[1].leadIn);
            sim.Connect(R[0].leadIn, R[2].leadIn);
            for (int i = 0; i < 8; i++) {
                _in[i] = new ein(ref sim);
                sim.Connect(_in[i].R.leadOut, sim.Create<Ground>().leadIn);

            }

        }
        public void Process(double e) {
            uint number1 = 0; uint number2 = 0;
            for (int i = 0; i < 8; i++) {
                _in[i].Process(e);
            }
            // _in[0] to _in[3] form number1 and _in[4] to _in[7] form number2, with the lower
            // index as the high bit. Inputs 0, 3 and 4 active give 9 and 8, so only R[2] switches.
            if (_in[3].stat != 0) number1 += 1;
            if (_in[2].stat != 0) number1 += 2;
            if (_in[1].stat != 0) number1 += 4;
            if (_in[0].stat != 0) number1 += 8;
            if (_in[7].stat != 0) number2 += 1;
            if (_in[6].stat != 0) number2 += 2;
            if (_in[5].stat != 0) number2 += 4;
            if (_in[4].stat != 0) number2 += 8;

            R[1].resistance = number1 == number2 ? hcste.REPSILON_E : hcste.RINF_E;
            R[0].resistance = number1 < number2 ? hcste.REPSILON_E : hcste.RINF_E;
            R[2].resistance = number1 > number2 ? hcste.REPSILON_E : hcste.RINF_E;



        }
        public Circuit.Lead leadOut(int pos) {
            return R[pos].leadOut;
        }
        public Circuit.Lead leadIn(int pos) {
            if (pos == 11) return R[0].leadIn;
            else return _in[pos].leadIn();
        }
    }
}
