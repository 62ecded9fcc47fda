/*
 * Implements normal, lognormal, exponential, Weibull, Poisson, binomial, negative binomial and
 * hypergeometric distribution functions, plus a z-test, as formula tokens. Each token class
 * exposes static instances, and their Evaluate methods take operands off the shared token list one
 * at a time. An operand that is already an error is returned immediately, and a type or range
 * failure is mapped to an error value before any math runs. The abstract base holds the shared
 * numerics: a normal CDF built from rational approximations, and its inverse by Newton iteration,
 * which the normal, lognormal and z-test tokens all route through. For large counts the discrete
 * tokens switch from factorial and power formulas to walks over term ratios that are normalized at
 * the end, which keeps values away from double overflow.
 */
using System;

namespace FlexCel.Core
{
    /// <summary>
    /// Base for the distribution tokens; besides passing the argument count through, it only
    /// supplies static numeric helpers that sibling classes call directly.
    /// </summary>
    internal abstract class TStatDistToken : TBaseParsedToken
    {
        internal TStatDistToken(int aArgCount)
            :base(aArgCount)
        {
        }
        /// <summary>
        /// 2^-52 is the gap between 1.0 and the next double; CalcCumulativeNormal uses it to treat
        /// tiny |x| as zero before squaring.
        /// </summary>
        protected static double MachinePrecision()
        {
            return Math.Pow(2, -52);
        }

        /// <summary>
        /// Returns the standard normal cumulative probability of x. |x| picks one of three rational
        /// approximations, with the coefficient arrays a..f grouped by range: up to 0.66291, up to
        /// sqrt(32), and beyond. The result is always in [0,1].
        /// </summary>
        internal static double CalcCumulativeNormal(double x)
        {
            //We are using cody's algorithm as posted here: http://www.netlib.org/cephes/ccody.txt

            /* this script calculates the normal probability
            using cody's method. */
            double[] a = {
               2.2352520354606837,
               161.02823106855587,
               1067.6894854603709,
               18154.98125334356,
               0.06568233791820745  };
            double[] b = {
                47.202581904688245,
                976.0985517377767,
                10260.932208618979,
                45507.78933502673  };
            double[] c = {
                0.39894151208813466,
                8.883149794388377,
                93.50665613217785,
                597.2702763948002,
                2494.5375852903726,
                6848.190450536283,
                11602.65143764735,
                9842.714838383978,
                1.0765576773720192e-8 };
            double[] d = {
                22.266688044328117,
                235.387901782625,
                1519.3775994075547,
                6485.558298266761,
                18615.571640885097,
                34900.95272114598,
                38912.00328609327,
                19685.429676859992  };
            double[] e = {
                0.215898534057957,
                0.12740116116024736,
                0.022235277870649807,
                0.0014216191932278934,
                2.9112874951168793e-05,
                0.023073441764940174 };
            double[] f = { 1.284260096144911,
                      0.4682382124808651,
                      0.06598813786892856,
                      0.0037823963320275824,
                      7.297515550839662e-05 };

            double eps = 1.6;
            double t1 = 0.3989422804014327;
            double ccdn = 0, cdn = 0;
            // Branch selection works on |x|; the sign is restored afterwards by the sign of temp
            // or by the swap.
            double y = Math.Abs(x);
            if (y <= 0.66291)
            {
                // Below machine precision xsq stays 0, so xnum and xden collapse and temp becomes
                // x·a[3]/b[3]; this avoids squaring a subnormal.
                double xsq = 0.0;
                if (y > MachinePrecision())
                    xsq = x * x;
                double xnum = a[4] * xsq;
                double xden = xsq;
                for (int i = 0; i < 3; i++)
                {
                    xnum = (xnum + a[i]) * xsq;
                    xden = (xden + b[i]) * xsq;
                }
                // temp carries the sign of x, so cdn = 0.5 + temp lands below 0.5 for negative x
                // and above it for positive x; ccdn is its complement.
                double temp = x * (xnum + a[3]) / (xden + b[3]);
                ccdn = 0.5 - temp;
                cdn = 0.5 + temp;
            }
            else if (y <= Math.Sqrt(32))
            {
                // Middle range: the ratio of degree-8 polynomials in y, scaled by the Gaussian
                // factor below, gives the probability below -|x|. For positive x the swap turns it
                // into 1 minus that.
                double xnum = c[8] * y;
                double xden = y;
                int i;
                for (i = 0; i < 7; i++)
                {
                    xnum = (xnum + c[i]) * y;
                    xden = (xden + d[i]) * y;
                }
                double temp = (xnum + c[7]) / (xden + d[7]);
                // xsq is y rounded down to a multiple of 1/eps, and del = y² − xsq², so the
                // product of the two exponentials below equals exp(−y²/2), split into two factors.
                double xsq = Math.Floor(y * eps) / eps;
                double del = (y - xsq) * (y + xsq);
                cdn = Math.Exp(-(xsq * xsq * 0.5)) * Math.Exp(-(del * 0.5)) * temp;
                ccdn = 1.0 - cdn;
                if (x > 0)
                {
                    double temp2;
                    temp2 = cdn;
                    cdn = ccdn;
                    ccdn = temp2;
                }
            }
            else
            {
                // Tail range: the series runs in 1/x², so it gets more accurate as |x| grows; as
                // above, the pre-swap cdn is the far-tail probability.
                cdn = 0;
                double xsq = 1.0 / (x * x);
                double xnum = e[5] * xsq;
                double xden = xsq;
                int i;
                for (i = 0; i < 4; i++)
                {
                    xnum = (xnum + e[i]) * xsq;
                    xden = (xden + f[i]) * xsq;
                }
                cdn = xsq * (xnum + e[4]) / (xden + f[4]);
                cdn = (t1 - cdn) / y;
                xsq = Math.Floor(x * eps) / eps;
                double del = (x - xsq) * (x + xsq);
                cdn = Math.Exp(-(xsq * xsq / 2.0)) * Math.Exp(-(del / 2.0)) * cdn;
                ccdn = 1.0 - cdn;
                if (x > 0)
                {
                    double temp2;
                    temp2 = cdn;
                    cdn = ccdn;
                    ccdn = temp2;
                }
            }
            // double.Epsilon is the smallest positive subnormal, so results that underflow, or
            // come out NaN, are reported as exactly 0.
            if (cdn < double.Epsilon || double.IsNaN(cdn)) cdn = 0;
            return cdn;
        }

        /// <summary>
        /// Evaluates A as coefficients in ascending powers: the sum of A[i]·x^i. Example:
        /// A={1,2,3}, x=2 gives 1+4+12=17. An empty array gives 0.
        /// </summary>
        protected static double eval_pol(double[] A, double x)
        {
            double tmp = 0;
            double x1 = 1;
            for (int i = 0; i < A.Length; i++)
            {
                tmp += A[i] * x1;
                x1 *= x;
            }
            return tmp;
        }

        /// <summary>
        /// Same sum, but the last element is the constant term. Example: A={1,2,3}, x=2 gives
        /// 3+2·2+1·4=11.
        /// </summary>
        protected static double eval_polR(double[] A, double x)
        {
            double tmp = 0;
            double x1 = 1;
            for (int i = A.Length - 1; i >= 0; i--)
            {
                tmp += A[i] * x1;
                x1 *= x;
            }
            return tmp;
        }

        /// <summary>
        /// Like eval_polR, plus an implicit leading coefficient of 1 on x^A.Length. Example:
        /// A={1,2,3}, x=2 gives 11+8=19.
        /// </summary>
        protected static double eval_polR1(double[] A, double x)
        {
            double tmp = 0;
            double x1 = 1;
            for (int i = A.Length - 1; i >= 0; i--)
            {
                tmp += A[i] * x1;
                x1 *= x;
            }
            tmp += x1; /*The first coefficient is 1 but its not in the array!!*/
            return tmp;
        }

        /// <summary>
        /// Starting guess for CalcZ. For p ≤ 0.5 the sign is +1 and q = 1−p, otherwise the sign is
        /// −1 and q = p. The result is sign·(t + B(t)/A(t)) with t = sqrt(−2·ln q), and both
        /// polynomials are evaluated in ascending powers.
        /// </summary>
        private static double stvaln(double p)
        {
            /* stvaln= STARTING APPROX FOR NORMAL ZERO */

            const double p0 = -0.322232431088;
            const double q0 = 0.099348462606;
            const double p1 = -1;
            const double q1 = 0.588581570495;
            const double p2 = -0.342242088547;
            const double q2 = 0.531103462366;
            const double p3 = -0.0204231210245;
            const double q3 = 0.10353775285;
            const double p4 = -4.53642210148e-5;
            const double q4 = 0.0038560700634;

            double[] A = { q0, q1, q2, q3, q4 };
            double[] B = { p0, p1, p2, p3, p4 };

            double result3;
            double result2 = -1;
            double result = p;
            if (p <= 0.5)
            {
                result2 = 1;
                result = 1-p;
            }

            // q lies in (0,1], so ln q ≤ 0 and the square root argument is non-negative; q = 1
            // gives t = 0.
            double DIFF = Math.Sqrt(-(2*Math.Log(result)));
            double RESULT = DIFF+eval_pol(B, DIFF)/eval_pol(A, DIFF);
            result3 = result2 * RESULT;
            return result3;
        }

        /// <summary>
        /// Inverse standard normal: finds A with CalcCumulativeNormal(A) = P by Newton iteration
        /// from stvaln's guess. Callers pass P strictly between 0 and 1.
        /// </summary>
        internal static double CalcZ(double P)
        {
            double A = 0.0;
            bool convergence = false;

            /* A                CONTAINS THE STARTING
            *                  VALUES FOR THE ITERATION
            * FXA              CONTAINS THE FUNCTION VALUE AT A
            * FXAP             CONTAINS THE DERIVATIVE AT A
            * HH               THE CORRECTION TO A TO GET A BETTER
            *                  VALUE
            *
            * convergence      BECOMES TRUE WHEN A SOLUTION
            *                  IS FOUND
            *
            *  DERIVATIVE AT A IS (1/SQRT(2*PI))*EXP(-X*X/2)
            *
            */

            double P1 = P;
            double r = .3989422804014326; /* 1/SQRT(2*pi) */
            int ITMAX = 100;


            double xn = P1;
            // Folds P into (0, 0.5], whose root is non-positive; xn keeps the original value so
            // the sign can be flipped back at the end.
            if (P1 > .5) P1 = 1 - P1;

            double FXA = stvaln(P1); /* FIRST APPROXIMATION */

            A = FXA;

            // Newton step: the derivative of the CDF is the density r·exp(−A²/2), so HH is the
            // residual divided by the slope.
            for (int i = 0; i < ITMAX; i++)
            {
                double FXAP = CalcCumulativeNormal(A);

                double HH = (FXAP - P1) /
                (r * Math.Exp(-.5 * A * A));
                A = A - HH;
                // Convergence is measured as a step relative to A, at 1e-13; at most ITMAX = 100
                // steps are taken.
                if (Math.Abs(HH / A) < 1e-13)
                {
                    convergence = true;
                    break;
                }
            }

            // If the loop never converged, the result falls back to the unrefined stvaln value
            // instead of the last iterate.
            if (!convergence) A = FXA;
            // Example: P = 0.975 folds to 0.025, the root is about −1.96, and it is negated to
            // 1.96.
            if (xn > 0.5)
            {
                A = -A;
            }

            /* FOUND THE SOLUTION */
            return A;
        }
    }

    internal sealed class TNormDistToken : TStatDistToken
    {
        private TNormDistToken()
            : base(4)
        {
        }

        /// <summary>
        /// Operands are taken in the order cumulative flag, standard deviation, mean, X. Each is
        /// checked as soon as it is read, so the first bad operand decides which error is returned.
        /// </summary>
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            bool Cumulative;
            object val = FTokenList.EvaluateToken(wi);
            if (val is TFlxFormulaErrorValue) return val;
            if (!ExtToBool(val, out Cumulative)) return TFlxFormulaErrorValue.ErrValue;


            double Std_dev;
            object Std_devO = FTokenList.EvaluateToken(wi);
            if (Std_devO is TFlxFormulaErrorValue) return Std_devO;
            if (!ExtToDouble(Std_devO, out Std_dev)) return TFlxFormulaErrorValue.ErrValue;
            // A zero or negative deviation would divide by zero or flip the sign of Z, so it
            // yields ErrNum.
            if (Std_dev <= 0) return TFlxFormulaErrorValue.ErrNum;


            double Mean;
            object MeanO = FTokenList.EvaluateToken(wi);
            if (MeanO is TFlxFormulaErrorValue) return MeanO;
            if (!ExtToDouble(MeanO, out Mean)) return TFlxFormulaErrorValue.ErrValue;


            double X;
            object XO = FTokenList.EvaluateToken(wi);
            if (XO is TFlxFormulaErrorValue) return XO;
            if (!ExtToDouble(XO, out X)) return TFlxFormulaErrorValue.ErrValue;

            // Standardizes X. Example: X=12, Mean=10, Std_dev=2 gives Z=1, and the cumulative
            // result is about 0.8413.
            double Z = (X-Mean)/Std_dev;

            if (Cumulative)
            {
                return CalcCumulativeNormal(Z);
            }
            else
            {
                //from http://en.wikipedia.org/wiki/Normal_distribution
                double Exp = Z*Z/2;
                // Normal density 1/(sqrt(2π)·σ)·exp(−Z²/2). Example: X = Mean with σ=1 gives about
                // 0.39894. Dividing by σ scales the standard density to the given spread.
                return 1.0/(Math.Sqrt(2*Math.PI))/Std_dev*Math.Exp(-Exp);
            }
        }

        internal static readonly TNormDistToken Instance = new TNormDistToken();
    }

    internal sealed class TNormInvToken : TStatDistToken
    {
        private TNormInvToken()
            : base(3)
        {
        }

        /// <summary>
        /// Operands are read as standard deviation, mean, probability; the result is Mean +
        /// Std_dev·z, where z is the standard normal quantile of prob.
        /// </summary>
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            double Std_dev;
            object Std_devO = FTokenList.EvaluateToken(wi);
            if (Std_devO is TFlxFormulaErrorValue) return Std_devO;
            if (!ExtToDouble(Std_devO, out Std_dev)) return TFlxFormulaErrorValue.ErrValue;
            if (Std_dev <= 0) return TFlxFormulaErrorValue.ErrNum;


            double Mean;
            object MeanO = FTokenList.EvaluateToken(wi);
            if (MeanO is TFlxFormulaErrorValue) return MeanO;
            if (!ExtToDouble(MeanO, out Mean)) return TFlxFormulaErrorValue.ErrValue;


            //This cannot go first, because all the errors from related functions are differentvalues.
            double prob;
            object probO = FTokenList.EvaluateToken(wi);
            if (probO is TFlxFormulaErrorValue) return probO;
            if (!ExtToDouble(probO, out prob)) return TFlxFormulaErrorValue.ErrValue;
            // Only the open interval (0,1) is accepted; 0 and 1 give ErrNum rather than an
            // infinite quantile.
            if (prob <= 0 || prob>=1) return TFlxFormulaErrorValue.ErrNum;



            double P1 = prob;
            double Z = CalcZ(P1);

            // Example: prob=0.975, Mean=10, Std_dev=2 gives z≈1.96, so the result is about 13.92.
            return Z * Std_dev + Mean;
        }

            internal static readonly TNormInvToken Instance = new TNormInvToken();
    }

    internal sealed class TNormsDistToken : TOneDoubleArgToken
    {
        private TNormsDistToken()
            : base()
        {
        }

        /// <summary>
        /// Standard normal CDF of the single argument, with no parameters and no range check;
        /// extreme inputs give values that settle at 0 or 1.
        /// </summary>
        protected override object Calc(double x)
        {
            return TStatDistToken.CalcCumulativeNormal(x);
        }

        internal static readonly TNormsDistToken Instance = new TNormsDistToken();
    }

    internal sealed class TNormsInvToken : TOneDoubleArgToken
    {
        private TNormsInvToken()
            : base()
        {
        }

        /// <summary>
        /// Standard normal quantile; the same open-interval check as TNormInvToken applies, with
        /// mean 0 and deviation 1.
        /// </summary>
        protected override object Calc(double x)
        {
            double prob = x;
            if (prob <= 0 || prob >= 1) return TFlxFormulaErrorValue.ErrNum;

            double z = TStatDistToken.CalcZ(prob);
            return z;
        }

        internal static readonly TNormsInvToken Instance = new TNormsInvToken();
    }

    internal sealed class TLogNormDistToken : TStatDistToken
    {
        private TLogNormDistToken()
            : base(3)
        {
        }

        /// <summary>
        /// Cumulative lognormal: operands are read as deviation, mean, X, and the result is the
        /// normal CDF of (ln X − Mean)/Std_dev. There is no density form.
        /// </summary>
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            double Std_dev;
            object Std_devO = FTokenList.EvaluateToken(wi);
            if (Std_devO is TFlxFormulaErrorValue) return Std_devO;
            if (!ExtToDouble(Std_devO, out Std_dev)) return TFlxFormulaErrorValue.ErrValue;
            if (Std_dev <= 0) return TFlxFormulaErrorValue.ErrNum;


            double Mean;
            object MeanO = FTokenList.EvaluateToken(wi);
            if (MeanO is TFlxFormulaErrorValue) return MeanO;
            if (!ExtToDouble(MeanO, out Mean)) return TFlxFormulaErrorValue.ErrValue;


            double X;
            object XO = FTokenList.EvaluateToken(wi);
            if (XO is TFlxFormulaErrorValue) return XO;
            if (!ExtToDouble(XO, out X)) return TFlxFormulaErrorValue.ErrValue;
            // ln X needs X > 0, so zero or negative X is rejected before the log.
            if (X <= 0) return TFlxFormulaErrorValue.ErrNum;

            // Example: X = e, Mean = 0, Std_dev = 1 gives Z = 1 and a result of about 0.8413.
            double Z = (Math.Log(X) - Mean) / Std_dev;

            return CalcCumulativeNormal(Z);

        }
        internal static readonly TLogNormDistToken Instance = new TLogNormDistToken();
    }

    internal sealed class TLogInvToken : TStatDistToken
    {
        private TLogInvToken()
            : base(3)
        {
        }

        /// <summary>
        /// Inverse of TLogNormDistToken: the result is exp(Mean + Std_dev·z), with z the standard
        /// quantile of prob.
        /// </summary>
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            double Std_dev;
            object Std_devO = FTokenList.EvaluateToken(wi);
            if (Std_devO is TFlxFormulaErrorValue) return Std_devO;
            if (!ExtToDouble(Std_devO, out Std_dev)) return TFlxFormulaErrorValue.ErrValue;
            if (Std_dev <= 0) return TFlxFormulaErrorValue.ErrNum;


            double Mean;
            object MeanO = FTokenList.EvaluateToken(wi);
            if (MeanO is TFlxFormulaErrorValue) return MeanO;
            if (!ExtToDouble(MeanO, out Mean)) return TFlxFormulaErrorValue.ErrValue;

            double prob;
            object probO = FTokenList.EvaluateToken(wi);
            if (probO is TFlxFormulaErrorValue) return probO;
            if (!ExtToDouble(probO, out prob)) return TFlxFormulaErrorValue.ErrValue;
            if (prob <= 0 || prob >= 1) return TFlxFormulaErrorValue.ErrNum;

            double Z = CalcZ(prob);

            // Example: prob = 0.5 gives z ≈ 0, so the result is about exp(Mean).
            return Math.Exp(Mean + Std_dev * Z);
        }
        internal static readonly TLogInvToken Instance = new TLogInvToken();
    }

    internal sealed class TZTestToken : TStatDistToken
    {
        private TZTestToken(int aArgCount)
            : base(aArgCount)
        {
        }

        /// <summary>
        /// Argument count 2 selects the instance that estimates sigma from the data; every other
        /// count maps to the 3-argument instance.
        /// </summary>
        internal static TZTestToken Instance(int aArgCount)
        {
            switch (aArgCount)
            {
                case 2:
                    return Instance2;
                default:
                    return Instance3;
            }
        }
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            // −1 marks sigma as not supplied; a supplied sigma must be positive, so the sentinel
            // cannot clash with real input.
            double Sigma = -1;
            if (FArgCount > 2)
            {

                object SigmaO = FTokenList.EvaluateToken(wi);
                if (SigmaO is TFlxFormulaErrorValue) return SigmaO;
                if (!ExtToDouble(SigmaO, out Sigma)) return TFlxFormulaErrorValue.ErrValue;
                if (Sigma <= 0) return TFlxFormulaErrorValue.ErrNum;
            }

            //now the average
            double Mean;
            object MeanO = FTokenList.EvaluateToken(wi);
            if (MeanO is TFlxFormulaErrorValue) return MeanO;
            if (!ExtToDouble(MeanO, out Mean)) return TFlxFormulaErrorValue.ErrValue;

            // Saving the position lets the data argument be evaluated a second time for the sample
            // deviation pass.
            int pos = FTokenList.Position;
            //now the array
            object arrO;

            // The first pass uses the average aggregate to collect Sum and ValueCount over the
            // array; an empty array yields ErrNA.
            arrO = FTokenList.EvaluateToken(wi, TAverageAggregate.Instance0, STotal);
            if (arrO is TFlxFormulaErrorValue) return arrO;
            TAverageValue Arr = arrO as TAverageValue;
            if (Arr == null) return TFlxFormulaErrorValue.ErrValue;
            if (Arr.HasErr) return Arr.Err;
            if (Arr.ValueCount == 0) return TFlxFormulaErrorValue.ErrNA;

            double XBar = Arr.Sum / Arr.ValueCount;
            // Second pass, done only without a given sigma: the aggregate's Sum is treated as the
            // squared deviations from XBar, divided by n−1 and square-rooted. One value gives
            // ErrDiv0.
            if (Sigma < 0)
            {
           

				//calculate sigma
                FTokenList.Position = pos;
                object sArrO = FTokenList.EvaluateToken(wi, new TSquaredDiffAggregate(XBar, false/*Pop_dev*/), STotal);
                if (sArrO is TFlxFormulaErrorValue) return sArrO;
                TAverageValue sArr = sArrO as TAverageValue;
                if (sArr == null) return TFlxFormulaErrorValue.ErrValue;
                if (sArr.HasErr) return sArr.Err;
                if (sArr.ValueCount <= 1) return TFlxFormulaErrorValue.ErrDiv0;

                double sSigma = sArr.Sum / (sArr.ValueCount - 1);
                if (sSigma <= 0) return TFlxFormulaErrorValue.ErrDiv0;
                Sigma = Math.Sqrt(sSigma);

                if (Sigma <= 0) return TFlxFormulaErrorValue.ErrDiv0;
            }



            double n = Arr.ValueCount;
            // Upper-tail probability 1 − Φ((XBar − Mean)/Sigma·√n). Example: data {1,2,3}, Mean 1,
            // no sigma: XBar=2, deviation sum 2, Sigma=1, z≈1.732, result≈0.0416.
            return 1-CalcCumulativeNormal((XBar - Mean) / Sigma * Math.Sqrt(n));
        }

        internal static readonly TZTestToken Instance2 = new TZTestToken(2);
        internal static readonly TZTestToken Instance3 = new TZTestToken(3);
    }

    internal sealed class TExponDistToken : TStatDistToken
    {
        private TExponDistToken()
            : base(3)
        {
        }

        /// <summary>
        /// Exponential distribution: operands are read as cumulative flag, lambda, x. Lambda must
        /// be positive and x non-negative.
        /// </summary>
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            bool Cumulative;
            object val = FTokenList.EvaluateToken(wi);
            if (val is TFlxFormulaErrorValue) return val;
            if (!ExtToBool(val, out Cumulative)) return TFlxFormulaErrorValue.ErrValue;


            double lambda;
            object lambdaO = FTokenList.EvaluateToken(wi);
            if (lambdaO is TFlxFormulaErrorValue) return lambdaO;
            if (!ExtToDouble(lambdaO, out lambda)) return TFlxFormulaErrorValue.ErrValue;
            if (lambda <= 0) return TFlxFormulaErrorValue.ErrNum;


            double x;
            object xO = FTokenList.EvaluateToken(wi);
            if (xO is TFlxFormulaErrorValue) return xO;
            if (!ExtToDouble(xO, out x)) return TFlxFormulaErrorValue.ErrValue;
            if (x < 0) return TFlxFormulaErrorValue.ErrNum;


            if (Cumulative)
            {
                // Example: lambda=2, x=0.5 gives 1−e^−1 ≈ 0.632 cumulative, and 2·e^−1 ≈ 0.736 as
                // density.
                return 1 - Math.Exp(-lambda * x);
            }
            else
            {
                return lambda * Math.Exp(-lambda * x);
            }
        }

        internal static readonly TExponDistToken Instance = new TExponDistToken();
    }

    internal sealed class TWeibullToken : TStatDistToken
    {
        private TWeibullToken()
            : base(4)
        {
        }

        /// <summary>
        /// Weibull distribution: operands are read as cumulative flag, beta (scale), alpha (shape),
        /// x. Both parameters must be positive and x non-negative.
        /// </summary>
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            bool Cumulative;
            object val = FTokenList.EvaluateToken(wi);
            if (val is TFlxFormulaErrorValue) return val;
            if (!ExtToBool(val, out Cumulative)) return TFlxFormulaErrorValue.ErrValue;


            double beta;
            object betaO = FTokenList.EvaluateToken(wi);
            if (betaO is TFlxFormulaErrorValue) return betaO;
            if (!ExtToDouble(betaO, out beta)) return TFlxFormulaErrorValue.ErrValue;
            if (beta <= 0) return TFlxFormulaErrorValue.ErrNum;


            double alpha;
            object alphaO = FTokenList.EvaluateToken(wi);
            if (alphaO is TFlxFormulaErrorValue) return alphaO;
            if (!ExtToDouble(alphaO, out alpha)) return TFlxFormulaErrorValue.ErrValue;
            if (alpha <= 0) return TFlxFormulaErrorValue.ErrNum;

            double x;
            object xO = FTokenList.EvaluateToken(wi);
            if (xO is TFlxFormulaErrorValue) return xO;
            if (!ExtToDouble(xO, out x)) return TFlxFormulaErrorValue.ErrValue;
            if (x < 0) return TFlxFormulaErrorValue.ErrNum;


            if (Cumulative)
            {
                // Example: alpha=1, beta=2, x=2 gives 1−e^−1 ≈ 0.632; with alpha=1 this matches an
                // exponential with rate 1/beta.
                return 1 - Math.Exp(-Math.Pow(x / beta, alpha));
            }
            else
            {
                return (alpha/Math.Pow(beta, alpha))*Math.Pow(x, alpha-1)*Math.Exp(-Math.Pow(x/beta, alpha));
            }
        }

        internal static readonly TWeibullToken Instance = new TWeibullToken();
    }

    internal sealed class TPoissonToken : TStatDistToken
    {
        private TPoissonToken()
            : base(3)
        {
        }

        /// <summary>
        /// Poisson probability without factorials or large powers. Terms are relative to the one at
        /// floor(Mean), so num/sum equals the wanted probability. Example: Mean=2, x=1 gives a sum
        /// ≈ 3.695, num = 1, and a result ≈ 0.2707.
        /// </summary>
        private static double fx2(int x, double Mean, bool Cumulative)
        {
            double sum = 0;
            double num = 0;
            double eps = 1e-12;
            int region = (int)Mean;
            sum += 1;
            if (region == x) num += 1;
            // With Cumulative, every term with k ≤ x is added to num; the k == x and k < x tests
            // are exclusive, so no term is counted twice.
            if (Cumulative && region < x) num += 1; //We'll add here.

            //primero para arriba
            double denT = 1;

            bool converg = false;
            // Walks outward from the term at floor(Mean), scaling terms relative to it (that term
            // counts as 1), so no factorial or power is formed; num/sum then normalizes. Stops
            // when a term drops to 1e-12 or k passes 100000 steps above the mode.
            for (int k = region + 1; !converg && k <= region + 100000; k++)
            {
                // Ratio of consecutive Poisson terms going up: P(k)/P(k−1) = Mean/k. With Mean = 0
                // the first term is 0 and the walk stops at once.
                double numT = denT * Mean / k;
                sum += numT;
                if (k == x) num += numT;
                if (Cumulative && k < x) num += numT;
                if (numT <= eps) converg = true;
                denT = numT;
            }

            //para abajo
            denT = 1;

            converg = false;
            for (int k = region - 1; !converg && k >= 0; k--)
            {
                // Going down: P(k)/P(k+1) = (k+1)/Mean. With Mean < 1 the region is 0, the loop
                // starts at −1, and it never runs, so Mean = 0 never reaches this division.
                double numT = denT * (k + 1) / Mean;
                sum += numT;
                if (k == x) num += numT;
                if (Cumulative && k < x) num += numT;

                if (numT <= eps)
                {
                    converg = true;
                }
                denT = numT;
            }

            // Terms at or below 1e-12 relative to the peak are dropped on both sides, so the
            // normalizing sum carries an error of about that size.
            return num / sum;
        }


        /// <summary>
        /// Direct Poisson term e^−Mean·Mean^x/x!; the caller supplies x! so the cumulative loop can
        /// build it incrementally.
        /// </summary>
        private static double fx(int x, double Mean, double xFactorial)
        {
            return Math.Exp(-Mean) * Math.Pow(Mean, x) / xFactorial;
        }

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            bool Cumulative;
            object val = FTokenList.EvaluateToken(wi);
            if (val is TFlxFormulaErrorValue) return val;
            if (!ExtToBool(val, out Cumulative)) return TFlxFormulaErrorValue.ErrValue;


            double Mean;
            object MeanO = FTokenList.EvaluateToken(wi);
            if (MeanO is TFlxFormulaErrorValue) return MeanO;
            if (!ExtToDouble(MeanO, out Mean)) return TFlxFormulaErrorValue.ErrValue;
            if (Mean < 0) return TFlxFormulaErrorValue.ErrNum;


            int x;
            object xO = FTokenList.EvaluateToken(wi);
            if (xO is TFlxFormulaErrorValue) return xO;
            if (!GetInt(xO, out x)) return TFlxFormulaErrorValue.ErrValue;
            if (x < 0) return TFlxFormulaErrorValue.ErrNum;

            // Switches to the ratio walk once Mean^x would reach about 10^290, or x! would pass
            // 170!, the largest factorial a double can hold.
            if (x * Math.Log10(Mean) >= 290 || x > 170) return fx2(x, Mean, Cumulative);
           
            if (Cumulative)
            {
                double sum = 0;
                double xFactorial = 1;
                // xFactorial equals t! on entry to each pass: 0! = 1, and each pass multiplies by
                // t+1 for the next term.
                for (int t = 0; t <= x; t++)
                {
                    sum += fx(t, Mean, xFactorial);
                    xFactorial *= (t + 1);
                }
                return sum;
            }
            else
            {
                double xFactorial = TFactToken.Factorial(x);
                return fx(x, Mean, xFactorial);
            }
        }

        internal static readonly TPoissonToken Instance = new TPoissonToken();
    }

    internal sealed class TBinomDistToken : TStatDistToken
    {
        private TBinomDistToken()
            : base(4)
        {
        }

        /// <summary>
        /// Binomial version of the ratio walk, starting at floor(n·p) and scanning up to n and down
        /// to 0. TNegBinomDistToken also reuses it for large totals.
        /// </summary>
        internal static double fx2(int x, int n, double p, bool Cumulative)
        {
            double sum = 0;
            double num = 0;
            double eps = 1e-12;
            int region = (int)(n * p);
            sum += 1;
            if (region == x) num += 1;
            if (Cumulative && region < x) num += 1; //We'll add here.

            //primero para arriba
            double denT = 1;

            bool converg = false;
            for (int k = region + 1; !converg && k <= n; k++)
            {
                // Up ratio P(k)/P(k−1) = (n−k+1)·p/(k·(1−p)).
                double numT = denT * (n - k + 1) * p / (k * (1 - p));
                sum += numT;
                if (k == x) num += numT;
                if (Cumulative && k < x) num += numT;
                if (numT <= eps) converg = true;
                denT = numT;
            }

            //para abajo
            denT = 1;

            converg = false;
            for (int k = region - 1; !converg && k >= 0; k--)
            {
                // Down ratio P(k)/P(k+1) = (k+1)·(1−p)/((n−k)·p).
                double numT = denT * (k + 1) * (1 - p) / ((n - k) * p);
                sum += numT;
                if (k == x) num += numT;
                if (Cumulative && k < x) num += numT;

                if (numT <= eps)
                {
                    converg = true;
                }
                denT = numT;
            }

            return num / sum;
        }

        /// <summary>
        /// Direct binomial term C(n,x)·p^x·(1−p)^(n−x). Example: n=3, p=0.5, x=1 gives 3·0.5·0.25 =
        /// 0.375.
        /// </summary>
        private static double fx(int x, int n, double p)
        {
            return TCombinToken.Combin(n, x) * Math.Pow(p, x) * Math.Pow(1 - p, n - x);
        }

        /// <summary>
        /// Operands are read as cumulative flag, p, n, x; p must lie in [0,1] and x in [0,n].
        /// </summary>
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            bool Cumulative;
            object val = FTokenList.EvaluateToken(wi);
            if (val is TFlxFormulaErrorValue) return val;
            if (!ExtToBool(val, out Cumulative)) return TFlxFormulaErrorValue.ErrValue;

            double p;
            object pO = FTokenList.EvaluateToken(wi);
            if (pO is TFlxFormulaErrorValue) return pO;
            if (!ExtToDouble(pO, out p)) return TFlxFormulaErrorValue.ErrValue;
            if (p < 0 || p > 1) return TFlxFormulaErrorValue.ErrNum;

            int n;
            object nO = FTokenList.EvaluateToken(wi);
            if (nO is TFlxFormulaErrorValue) return nO;
            if (!GetInt(nO, out n)) return TFlxFormulaErrorValue.ErrValue;
            if (n < 0) return TFlxFormulaErrorValue.ErrNum;

            int x;
            object xO = FTokenList.EvaluateToken(wi);
            if (xO is TFlxFormulaErrorValue) return xO;
            if (!GetInt(xO, out x)) return TFlxFormulaErrorValue.ErrValue;
            if (x < 0 || x > n) return TFlxFormulaErrorValue.ErrNum;
            // From n = 1030 on, the ratio walk is used instead of Combin and Math.Pow.
            if (n >= 1030) return fx2(x, n, p, Cumulative);

            if (Cumulative)
            {
                double sum = 0;
                // Cumulative sums the direct terms for t = 0..x. Example: n=3, p=0.5, x=1 gives
                // 0.125 + 0.375 = 0.5.
                for (int t = 0; t <= x; t++)
                {
                    sum += fx(t, n, p);
                }
                return sum;
            }
            else
            {
                return fx(x, n, p);
            }
        }

        internal static readonly TBinomDistToken Instance = new TBinomDistToken();
    }

    internal sealed class TNegBinomDistToken : TStatDistToken
    {
        private TNegBinomDistToken()
            : base(3)
        {
        }

        /// <summary>
        /// Probability of number_f failures before the number_s-th success: C(f+s−1,
        /// s−1)·p^s·(1−p)^f. Example: p=0.5, s=2, f=1 gives 2·0.25·0.5 = 0.25.
        /// </summary>
        private static double fx(int x, int n, double p)
        {
            return TCombinToken.Combin(x+ n-1, n - 1) * Math.Pow(p, n) * Math.Pow(1 - p, x);
        }

        /// <summary>
        /// Operands are read as p, number_s, number_f; at least one success is required, and
        /// failures must be non-negative.
        /// </summary>
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            double p;
            object pO = FTokenList.EvaluateToken(wi);
            if (pO is TFlxFormulaErrorValue) return pO;
            if (!ExtToDouble(pO, out p)) return TFlxFormulaErrorValue.ErrValue;
            if (p < 0 || p > 1) return TFlxFormulaErrorValue.ErrNum;

            int number_s;
            object number_sO = FTokenList.EvaluateToken(wi);
            if (number_sO is TFlxFormulaErrorValue) return number_sO;
            if (!GetInt(number_sO, out number_s)) return TFlxFormulaErrorValue.ErrValue;
            if (number_s < 1) return TFlxFormulaErrorValue.ErrNum;

            int number_f;
            object number_fO = FTokenList.EvaluateToken(wi);
            if (number_fO is TFlxFormulaErrorValue) return number_fO;
            if (!GetInt(number_fO, out number_f)) return TFlxFormulaErrorValue.ErrValue;
            if (number_f < 0) return TFlxFormulaErrorValue.ErrNum;

            // For large totals the same value is rebuilt as the binomial probability of s−1
            // successes in f+s−1 trials, times p; expanding both gives C(f+s−1, s−1)·p^s·(1−p)^f.
            if (number_f + number_s - 1 >= 1030) 
                return TBinomDistToken.fx2(number_s - 1,number_f + number_s - 1, p, false) * p;

            return fx(number_f, number_s, p);

        }

        internal static readonly TNegBinomDistToken Instance = new TNegBinomDistToken();
    }

    internal sealed class THypGeomDistToken : TStatDistToken
    {
        private THypGeomDistToken()
            : base(4)
        {
        }

        /// <summary>
        /// We cannot just use CombinToken because it is too large at times and an explicit iteration is the best way.
        /// For more info see: http://en.wikipedia.org/wiki/Hypergeometric_distribution
        /// </summary>
        internal static double fx2(int x, int n, int MM, int NN)
        {
            double sum = 0;
            double num = 0;
            double eps = 1e-12;
            // The product is formed in long, so MM·n cannot overflow int before the division by
            // NN.
            int region = (int)((long)MM * n / NN);
            sum += 1;
            if (region == x) num += 1;

            //primero para arriba
            double denT = 1;

            bool converg = false;
            // The upper walk is bounded only by MM; past k = n the factor (n−k+1) reaches 0, the
            // term drops to 0, and the loop stops, which enforces the upper support limit.
            for (int k = region + 1; !converg && k <= MM; k++)
            {
                double numT = denT * (n - k + 1.0) * (MM - k + 1.0) / ((double)k * (NN - n - MM + k));
                sum += numT;
                if (k == x) num += numT;
                if (numT <= eps) converg = true;
                denT = numT;
            }

            //para abajo
            denT = 1;

            converg = false;
            for (int k = region - 1; !converg && k >= 0; k--)
            {
                // Going down, the factor (NN−n−MM+k+1) reaches 0 at the lowest feasible k, which
                // ends the walk at max(0, n+MM−NN).
                double numT = denT * (k + 1) * (NN - n - MM + k + 1.0) / ((double)(n - k) * (MM - k));
                sum += numT;
                if (k == x) num += numT;
                if (numT <= eps)
                {
                    converg = true;
                }
                denT = numT;
            }

            return num / sum;
        }

        /// <summary>
        /// Direct hypergeometric term C(M,x)·C(NN−M, n−x)/C(NN,n). Example: NN=10, M=4, n=3, x=1
        /// gives 4·15/120 = 0.5.
        /// </summary>
        private static double fx(int x, int n, int M, int NN)
        {
            return TCombinToken.Combin(M, x) * TCombinToken.Combin(NN - M, n - x) / TCombinToken.Combin(NN, n);
        }

        /// <summary>
        /// Operands are read as population size, successes in the population, number drawn, sample
        /// successes. This function has no cumulative form.
        /// </summary>
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            int population_size;
            object population_sizeO = FTokenList.EvaluateToken(wi);
            if (population_sizeO is TFlxFormulaErrorValue) return population_sizeO;
            if (!GetInt(population_sizeO, out population_size)) return TFlxFormulaErrorValue.ErrValue;
            if (population_size < 0) return TFlxFormulaErrorValue.ErrNum;

            int successes_in_the_population;
            object successes_in_the_populationO = FTokenList.EvaluateToken(wi);
            if (successes_in_the_populationO is TFlxFormulaErrorValue) return successes_in_the_populationO;
            if (!GetInt(successes_in_the_populationO, out successes_in_the_population)) return TFlxFormulaErrorValue.ErrValue;
            if (successes_in_the_population < 0 || successes_in_the_population > population_size) return TFlxFormulaErrorValue.ErrNum;

            int number_drawn;
            object number_drawnO = FTokenList.EvaluateToken(wi);
            if (number_drawnO is TFlxFormulaErrorValue) return number_drawnO;
            if (!GetInt(number_drawnO, out number_drawn)) return TFlxFormulaErrorValue.ErrValue;
            if (number_drawn < 0 || number_drawn > population_size) return TFlxFormulaErrorValue.ErrNum;

            int sample_successes;
            object sample_successesO = FTokenList.EvaluateToken(wi);
            if (sample_successesO is TFlxFormulaErrorValue) return sample_successesO;
            if (!GetInt(sample_successesO, out sample_successes)) return TFlxFormulaErrorValue.ErrValue;
            // The sample count must lie in the support [max(0, drawn − population + successes),
            // min(drawn, successes)], or the result is ErrNum.
            if (sample_successes < 0 || sample_successes > Math.Min(number_drawn, successes_in_the_population)
                || sample_successes < Math.Max(0, number_drawn - population_size + successes_in_the_population)) return TFlxFormulaErrorValue.ErrNum;

            // Populations of 1030 or more use the ratio walk, which avoids the large binomial
            // coefficients.
            if (population_size >= 1030)
                return fx2(sample_successes, number_drawn, successes_in_the_population, population_size);

            return fx(sample_successes, number_drawn, successes_in_the_population, population_size);

        }
        
        internal static readonly THypGeomDistToken Instance = new THypGeomDistToken();
    }
}
