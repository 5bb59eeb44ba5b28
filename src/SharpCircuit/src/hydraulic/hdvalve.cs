/*
 * Models a four-port directional valve as two wires whose ends are handed out by port number. With
 * stat 0, port 0 joins port 2 and port 1 joins port 3; any other stat crosses them to 0-3 and 1-2.
 * stat is fixed at construction.
 */
using SharpCircuit;
using SharpCircuit.src;

namespace SharpCircuit.src.hydraulic
{
internal class hdvalve
{
    int stat;
    Wire cA,cB;
    public hdvalve(Circuit sim,int _stat)
    {
        cA = sim.Create<Wire>();
        cB = sim.Create<Wire>();
        stat = _stat;
    }
    public Circuit.Lead lead(int pos)
    {
        
        if (stat == 0)
        {
            switch (pos)
            {
                case 0: return cA.leadIn ;
                case 1: return cB.leadIn;
                case 2: return cA.leadOut;
                case 3: return cB.leadOut;
            }//switch
        }
        else
        {
            switch (pos)
            {
                case 0: return cA.leadIn;
                case 1: return cB.leadIn;
                case 2: return cB.leadOut;
                case 3: return cA.leadOut;
            }//switch
        }
        // Ports outside 0 to 3 return null.
        return null;
    }
}
}
