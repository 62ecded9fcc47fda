/*
 * Simulation methods, where MONTE_CARLO is zero and default and BOOTSTRAP is one.
 */
namespace CyvaNo
{
    public enum SIMULATION_METHOD
    {
        MONTE_CARLO = 0,
        BOOTSTRAP
    }
}
