/*
 * Reads and writes the simulation settings kept in the simulation row of the document, which is
 * fetched through GetSimulationAnalysisConfig. Each getter falls back to a fixed default when the
 * row is missing or its column is null: MONTE_CARLO for the method, 1000 paths and a time horizon
 * of 1.0. All the document notifications here are empty.
 */
using System;
using System.Xml.XPath;

namespace CyvaNo
{
    public partial class HelperSimulation : DocumentObserver
    {
        private static HelperSimulation m_instance = null;

        private static XPathExpression m_get_simulation_analysis_config;

        /// <summary>
        /// Created on the first call and shared by every later caller.
        /// </summary>
        public static HelperSimulation Instance()
        {
            if (m_instance == null)
            {
                m_instance = new HelperSimulation();
            }
            return m_instance;
        }

        /// <summary>
        /// Maps the stored method name to the member at the same position in Enum.GetNames. An
        /// unknown name gives MONTE_CARLO, as a null column does.
        /// </summary>
        public SIMULATION_METHOD GetSimulationMethodFromDocument()
        {
            SIMULATION_METHOD ret_value = SIMULATION_METHOD.MONTE_CARLO;
            Document.SimulationAnalysisRow row = GetSimulationAnalysisConfig();
            if (row != null && (!row.Ism_simulation_methodNull()))
            {
                string str = (string)row.m_simulation_method;
                if (System.Enum.IsDefined(typeof(SIMULATION_METHOD), str))
                {
                    ret_value = (SIMULATION_METHOD)Array.IndexOf(System.Enum.GetNames(typeof(SIMULATION_METHOD)), str);
                }
            }
            return ret_value;
        }

        /// <summary>
        /// Writes both values without range checks and leaves the method name unchanged; the result
        /// is false only when the row is missing.
        /// </summary>
        public bool SetParametersToDocument(int simulation_paths, double time_horizon )
        {
            bool ret_value = false;
            Document.SimulationAnalysisRow row = GetSimulationAnalysisConfig();
            if (row != null)
            {
                row.m_simulation_paths = simulation_paths;
                row.m_time_horizon = time_horizon;
                ret_value = true;
            }
            return ret_value;
        }

        /// <summary>
        /// A stored value is returned as it is, so a saved 0 gives 0 rather than the default of
        /// 1000.
        /// </summary>
        public int GetNumberOfSimulationPathsFromDocument()
        {
            int ret_value = 1000;
            Document.SimulationAnalysisRow row = GetSimulationAnalysisConfig();
            if (row != null && (!row.Ism_simulation_pathsNull()))
            {
                ret_value = (int)row.m_simulation_paths;
            }
            return ret_value;
        }

        /// <summary>
        /// For example, a missing row gives 1.0, while a stored 0.5 is returned as 0.5.
        /// </summary>
        public double GetTimeHorizonFromDocument()
        {
            double ret_value = 1.0;
            Document.SimulationAnalysisRow row = GetSimulationAnalysisConfig();
            if (row != null && (!row.Ism_time_horizonNull()))
            {
                ret_value = (double)row.m_time_horizon;
            }
            return ret_value;
        }

        /// <summary>
        /// None of these notifications change the simulation settings.
        /// </summary>
        public override void OnDocClose()
        {
        }

        public override void OnAssetTypeIndicatorChange()
        {
        }

        public override void OnSelectedHistoricalReturnsChange()
        {

        }

        public override void OnCompleteHistoricalReturnsChange()
        {
        }

        public override void OnTimeSeriesDateListChange()
        {
        }

      

        public override void OnExpectedRisksChange()
        {
        }

        public override void OnCorrelationChange()
        {
        }

        public override void OnCurrentWeightsChange()
        {
        }

        public override void OnBenchmark1WeightsChange()
        {
        }

        public override void OnBenchmark2WeightsChange()
        {
        }

        public override void OnTransactionCostsChange()
        {
        }

        public override void OnMaxWeightsChange()
        {
        }

        public override void OnMinWeightsChange()
        {
        }
    }
}
