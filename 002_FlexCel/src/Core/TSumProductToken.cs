/*
 * Supplies per-value hooks to the inherited sum-product calculation: values pass through
 * unchanged, and each is combined with the running result by multiplication.
 */
#region Using directives
#endregion //Using Directives

namespace FlexCel.Core
{
    internal sealed class TSumProductToken: TBaseSumProductToken
    {
        #region Constructors
        internal TSumProductToken(int ArgCount): base(ArgCount, false)
        {

        }
		#endregion //Constructors

        #region Protected methods
        protected override double DoY(double val)
        {
            return val;
        }

        /// <summary>
        /// A running result of 3 and a value of 4 give 12.
        /// </summary>
        protected override double DoX(double Result, double val)
        {
            return Result * val;
        }

        #endregion //Protected methods

    }
}
