// Stand-in for the SharpCircuit library: the circuit, its leads and a modified-nodal-analysis solver.
using System;
using System.Collections.Generic;

namespace SharpCircuit
{
    public class Circuit
    {
        /// <summary>One terminal of an element; each element keeps one Lead per terminal.</summary>
        public class Lead
        {
            public readonly CircuitElement elm;
            public readonly int ndx;
            internal Lead(CircuitElement e, int i) { elm = e; ndx = i; }
        }

        public List<ICircuitElement> elements = new List<ICircuitElement>();
        /// <summary>Seconds solved by the next tick; time is the circuit clock the AC sources read.</summary>
        public double timeStep = 0.01;
        public double time;
        public int circuitMatrixSize;

        Dictionary<Lead, Lead> joined = new Dictionary<Lead, Lead>();
        int nodeCount;
        double[,] A;
        double[] b;

        public T Create<T>(params object[] args) where T : CircuitElement, new()
        {
            T e = new T();
            elements.Add(e);
            return e;
        }

        /// <summary>Joins two leads into one node; joining leads already in one node changes nothing.</summary>
        public void Connect(Lead a, Lead b)
        {
            if (a == null || b == null) return;
            Lead ra = root(a), rb = root(b);
            if (ra != rb) joined[ra] = rb;
        }

        Lead root(Lead l)
        {
            while (joined.TryGetValue(l, out Lead p)) l = p;
            return l;
        }

        /// <summary>Numbers the nodes: every lead joined to a Ground is node 0, the others 1..n.</summary>
        public void analyze(bool dc)
        {
            var num = new Dictionary<Lead, int>();
            foreach (CircuitElement e in elements)
                if (e is Ground) num[root(e.leads[0])] = 0;
            nodeCount = 1;
            foreach (CircuitElement e in elements)
            {
                e.nodes = new int[e.leads.Length];
                for (int i = 0; i < e.leads.Length; i++)
                {
                    Lead r = root(e.leads[i]);
                    if (!num.TryGetValue(r, out int n)) num[r] = n = nodeCount++;
                    e.nodes[i] = n;
                }
            }
        }

        /// <summary>
        /// Solves n time steps of timeStep seconds and writes voltages and currents into the elements.
        /// A step is solved again while a switching element (diode) changes its state, at most 20 times.
        /// </summary>
        public void doTicks(bool dc, int n)
        {
            for (int t = 0; t < n; t++)
            {
                time += timeStep;
                double[] x = null;
                for (int pass = 0; pass < 20; pass++)
                {
                    x = solveOnce();
                    bool changed = false;
                    foreach (CircuitElement e in elements) changed |= e.settle();
                    if (!changed) break;
                }
                foreach (CircuitElement e in elements) e.update(x);
            }
        }

        double[] solveOnce()
        {
            int size = nodeCount - 1;
            foreach (CircuitElement e in elements)
            {
                e.branch = e.branches() > 0 ? size : -1;
                size += e.branches();
            }
            circuitMatrixSize = size;
            A = new double[size, size];
            b = new double[size];
            foreach (CircuitElement e in elements) e.stamp(this);
            tieFloatingNodes();
            double[] x = solve(size);
            foreach (CircuitElement e in elements)
                for (int i = 0; i < e.nodes.Length; i++) e.lead_volt[i] = e.nodes[i] == 0 ? 0 : x[e.nodes[i] - 1];
            return x;
        }

        // A node that no conducting path joins to ground gets 1e8 ohm to ground, so the matrix stays solvable.
        void tieFloatingNodes()
        {
            int[] group = new int[nodeCount];
            for (int i = 0; i < nodeCount; i++) group[i] = i;
            Func<int, int> find = null;
            find = i => group[i] == i ? i : (group[i] = find(group[i]));
            foreach (CircuitElement e in elements) e.link((p, q) => group[find(p)] = find(q));
            for (int i = 1; i < nodeCount; i++)
                if (find(i) != find(0)) A[i - 1, i - 1] += 1e-8;
        }

        double[] solve(int size)
        {
            int[] perm = new int[size];
            for (int i = 0; i < size; i++) perm[i] = i;
            for (int k = 0; k < size; k++)
            {
                int p = k;
                for (int i = k + 1; i < size; i++) if (Math.Abs(A[i, k]) > Math.Abs(A[p, k])) p = i;
                if (A[p, k] == 0) throw new InvalidOperationException("singular circuit matrix");
                if (p != k)
                {
                    for (int j = 0; j < size; j++) { double s = A[k, j]; A[k, j] = A[p, j]; A[p, j] = s; }
                    double sb = b[k]; b[k] = b[p]; b[p] = sb;
                }
                for (int i = k + 1; i < size; i++)
                {
                    double f = A[i, k] / A[k, k];
                    if (f == 0) continue;
                    for (int j = k; j < size; j++) A[i, j] -= f * A[k, j];
                    b[i] -= f * b[k];
                }
            }
            double[] x = new double[size];
            for (int i = size - 1; i >= 0; i--)
            {
                double s = b[i];
                for (int j = i + 1; j < size; j++) s -= A[i, j] * x[j];
                x[i] = s / A[i, i];
            }
            return x;
        }

        // Stamps used by the elements; node 0 is ground and has no row.
        internal void stampConductance(int n0, int n1, double g)
        {
            if (n0 > 0) A[n0 - 1, n0 - 1] += g;
            if (n1 > 0) A[n1 - 1, n1 - 1] += g;
            if (n0 > 0 && n1 > 0) { A[n0 - 1, n1 - 1] -= g; A[n1 - 1, n0 - 1] -= g; }
        }

        /// <summary>A current i flowing through the element from n0 to n1.</summary>
        internal void stampCurrent(int n0, int n1, double i)
        {
            if (n0 > 0) b[n0 - 1] -= i;
            if (n1 > 0) b[n1 - 1] += i;
        }

        /// <summary>Branch row: V(n1) - V(n0) - k * (V(c1) - V(c0)) = v; the branch current flows n0 to n1 inside the element.</summary>
        internal void stampVoltage(int n0, int n1, int br, double v, int c0 = 0, int c1 = 0, double k = 0)
        {
            if (n0 > 0) { A[n0 - 1, br] += 1; A[br, n0 - 1] -= 1; }
            if (n1 > 0) { A[n1 - 1, br] -= 1; A[br, n1 - 1] += 1; }
            if (c0 > 0) { A[c0 - 1, br] -= k; A[br, c0 - 1] += k; }
            if (c1 > 0) { A[c1 - 1, br] += k; A[br, c1 - 1] -= k; }
            b[br] = v;
        }
    }
}
