using System.Windows.Forms;
using System.Drawing.Imaging;


using CyvaNo;

namespace AlnoBex
{
    public class FormFullScaleOptimizationConfig
	{
		#region Instance Vars
        /// <summary>
        /// Static, so every new instance replaces the module held for earlier ones; only the most
        /// recently constructed wrapper receives activate and deactivate calls.
        /// </summary>
        public static BaseModuleFormFullScaleOptimizationConfig m_bm_form_fullscale_optimization_config = null;
		protected static FormOptimizationConfig m_frm_optimization_config = null;

		#endregion

		#region Constructor
		public FormFullScaleOptimizationConfig( FormOptimizationConfig form)
        {
			// Must be assigned before the base module is built, because the module's callbacks
			// reach the settings screen through this static field.
			m_frm_optimization_config = form;

            m_bm_form_fullscale_optimization_config
                    = new BaseModuleFormFullScaleOptimizationConfig( this, form);
        }

		/// <summary>
		/// Routes the base control's activate and deactivate events back to the owning wrapper,
		/// which can override them as virtual methods.
		/// </summary>
		public class BaseModuleFormFullScaleOptimizationConfig : BaseModuleControl
		{
			public FormFullScaleOptimizationConfig m_form_fullscale_optimization_config;

			public BaseModuleFormFullScaleOptimizationConfig(
				FormFullScaleOptimizationConfig form, FormOptimizationConfig old_form) : base(old_form)
			{
				m_form_fullscale_optimization_config = form;
			}

            public override void OnFormActivate()
            {
                m_form_fullscale_optimization_config.OnFormActivate();
            }

            public override void OnFormDeActivate()
            {
                m_form_fullscale_optimization_config.OnFormDeActivate();
            }
		}
		#endregion // Constructor


        public virtual void OnFormActivate()
        {
            // Run base module first so we can override.
			m_frm_optimization_config.OnFormActivate();
			
			// Show the FSO because that's what we're showing here.
			m_frm_optimization_config.ShowFSOTab();
        }
		
        /// <summary>
        /// Deactivation runs first so the tab is hidden after the normal teardown has finished.
        /// </summary>
        public virtual void OnFormDeActivate()
        {
            // Run base module first so we can override.
			m_frm_optimization_config.OnFormDeActivate();
				
			// Hide the FSO because we don't show it on normal optimizations.
			m_frm_optimization_config.FSODeActivate();
        }

	}
}
