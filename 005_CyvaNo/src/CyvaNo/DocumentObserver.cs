/*
 * Keeps a static registry of observers of the open case and broadcasts each kind of change to
 * them. Each observer enters one of three lists when it is constructed, chosen by the priority it
 * passes. Every FireOn method walks the high list, then the medium list, then the low list,
 * calling the matching abstract handler on each entry in the order the observers were built.
 * DocumentManager fires OnNewDocOpen once a loaded case has been installed, and OnDocClose just
 * before a case is written to file, so observers can read the new case or hand their state back.
 */
using System.Collections;


namespace CyvaNo
{
    public abstract partial class DocumentObserver
    {
        /// <summary>
        /// The numeric values match the order in which the lists are notified, HIGH first, but only
        /// the switch in the constructor decides placement; a value outside these three, such as
        /// (OBSERVER_PRIORITY)3, matches no case and leaves the observer unregistered.
        /// </summary>
        public enum OBSERVER_PRIORITY 
        {    
            LOW = 2, 
            MEDIUM = 1,
            HIGH = 0

        }


        /// <summary>
        /// The lists are shared by all observers of every derived type and are created by the first
        /// constructor call. They are null until some observer exists, and any Fire method called
        /// before that would dereference null.
        /// </summary>
        protected static ArrayList m_observer_collection_high = null;
        protected static ArrayList m_observer_collection_medium = null;
        protected static ArrayList m_observer_collection_low = null;

        /// <summary>
        /// Each observer constructor replaces this with a new DocObserverEmptyMatrix, so it holds
        /// the one made by the most recent construction.
        /// </summary>
        protected static DocumentObserver.DocObserverEmptyMatrix m_empty = null;

        /// <summary>
        /// Every derived observer must implement the seventeen handlers declared here, each matched
        /// by one Fire method; a type with nothing to do for an event gives it an empty body.
        /// </summary>
        public abstract void OnNewDocOpen();
        public abstract void OnDocClose();
        public abstract void OnDisplayOrderChange();
        public abstract void OnInstrumentsChange();
        public abstract void OnAssetTypeIndicatorChange();
        public abstract void OnSelectedHistoricalReturnsChange();
        public abstract void OnCompleteHistoricalReturnsChange();
        public abstract void OnTimeSeriesDateListChange();
        public abstract void OnExpectedReturnsChange();
        public abstract void OnExpectedRisksChange();
        public abstract void OnCorrelationChange();
        public abstract void OnCurrentWeightsChange();
        public abstract void OnBenchmark1WeightsChange();
        public abstract void OnBenchmark2WeightsChange();
        public abstract void OnTransactionCostsChange();
        public abstract void OnMaxWeightsChange();
        public abstract void OnMinWeightsChange();

        /// <summary>
        /// Registration happens here in the base constructor, so an observer is already in its list
        /// before the derived constructor body runs, and a Fire issued from that body reaches the
        /// new object. Building the same type twice registers two objects, and both are called.
        /// </summary>
        public DocumentObserver(OBSERVER_PRIORITY priority)
        {
            m_empty = new DocumentObserver.DocObserverEmptyMatrix();

            // Each list is created independently on first need; once one observer exists, all
            // three lists exist.
            if (m_observer_collection_high == null)
                m_observer_collection_high = new ArrayList();

            if (m_observer_collection_medium == null)
                m_observer_collection_medium = new ArrayList();

            if (m_observer_collection_low == null)
                m_observer_collection_low = new ArrayList();

            // Only one list receives the observer, so each object is called once per Fire.
            switch (priority)
            {
                case OBSERVER_PRIORITY.HIGH:
                    m_observer_collection_high.Add(this);
                    break;
                case OBSERVER_PRIORITY.MEDIUM:
                    m_observer_collection_medium.Add(this);
                    break;
                case OBSERVER_PRIORITY.LOW:
                    m_observer_collection_low.Add(this);
                    break;
            }

        }

        /// <summary>
        /// DocumentManager calls this after the new Document, the XmlDataDocument and a reset
        /// navigator are in place. Handlers that ask DocumentManager for the case therefore get the
        /// new one, not the previous one.
        /// </summary>
        public static void FireOnNewDocOpen()
        {

            // The count is read once, when each loop starts. An observer built by a handler during
            // this pass, say a helper created lazily through its Instance method, is skipped if it
            // lands in the list being walked. It is called if it lands in a lower-priority list
            // whose loop has not started yet.
            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnNewDocOpen();
            }

            // Medium observers run only after every high one has handled the event, so they can
            // rely on state the high ones have just refreshed.
            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnNewDocOpen();
            }

            // If any handler throws, the exception leaves this method at once, and the observers
            // after it, in this list and in any lower one, miss the event.
            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnNewDocOpen();
            }

        }

        /// <summary>
        /// DocumentManager calls this while saving. The open step has already been told it is
        /// leaving, and the XmlDataDocument has not yet been written, so handlers that copy state
        /// into the case get that state into the file.
        /// </summary>
        public static void FireOnDocClose()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnDocClose();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnDocClose();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnDocClose();
            }

        }

        /// <summary>
        /// A handler that itself calls another Fire method runs that whole nested pass, high
        /// through low, before this loop moves on to the next observer.
        /// </summary>
        public static void FireOnDisplayOrderChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnDisplayOrderChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnDisplayOrderChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnDisplayOrderChange();
            }

        }

        /// <summary>
        /// With two HIGH observers, A then B, and one LOW observer C, the calls run A, B, C; the
        /// empty medium list adds no calls.
        /// </summary>
        public static void FireOnInstrumentsChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnInstrumentsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnInstrumentsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnInstrumentsChange();
            }

        }

        /// <summary>
        /// Every Fire method shares this three-loop shape and differs only in the handler it calls.
        /// A new event needs an abstract handler, a Fire method of the same shape and an override
        /// in each derived type.
        /// </summary>
        public static void FireOnAssetTypeIndicatorChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnAssetTypeIndicatorChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnAssetTypeIndicatorChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnAssetTypeIndicatorChange();
            }

        }

        /// <summary>
        /// Observers are called on the caller's thread, one after another, and the method returns
        /// only after the last low-priority handler has returned.
        /// </summary>
        public static void FireOnSelectedHistoricalReturnsChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnSelectedHistoricalReturnsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnSelectedHistoricalReturnsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnSelectedHistoricalReturnsChange();
            }

        }

        /// <summary>
        /// Every registered observer is called, including any whose override is empty, such as
        /// those in HelperAssetLevelRiskAnalysis.
        /// </summary>
        public static void FireOnCompleteHistoricalReturnsChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnCompleteHistoricalReturnsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnCompleteHistoricalReturnsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnCompleteHistoricalReturnsChange();
            }

        }

        /// <summary>
        /// No arguments are passed. Handlers learn what changed from which method is called and
        /// must read the new values from the case themselves.
        /// </summary>
        public static void FireOnTimeSeriesDateListChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnTimeSeriesDateListChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnTimeSeriesDateListChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnTimeSeriesDateListChange();
            }

        }

        public static void FireOnExpectedReturnsChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnExpectedReturnsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnExpectedReturnsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnExpectedReturnsChange();
            }

        }

        /// <summary>
        /// An observer built during a low-priority handler first hears the next event fired,
        /// whatever its priority, because every loop of this pass has already read its count.
        /// </summary>
        public static void FireOnExpectedRisksChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnExpectedRisksChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnExpectedRisksChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnExpectedRisksChange();
            }

        }

        public static void FireOnCorrelationChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnCorrelationChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnCorrelationChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnCorrelationChange();
            }

        }

        /// <summary>
        /// Current weights, the two benchmarks' weights and the weight bounds each have their own
        /// Fire method, so a change to one reaches observers only through its own handler.
        /// </summary>
        public static void FireOnCurrentWeightsChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnCurrentWeightsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnCurrentWeightsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnCurrentWeightsChange();
            }

        }

        public static void FireOnBenchmark1WeightsChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnBenchmark1WeightsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnBenchmark1WeightsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnBenchmark1WeightsChange();
            }

        }

        /// <summary>
        /// Benchmark 1 and benchmark 2 are separate events; a change to both needs two Fire calls,
        /// each of them a full pass.
        /// </summary>
        public static void FireOnBenchmark2WeightsChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnBenchmark2WeightsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnBenchmark2WeightsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnBenchmark2WeightsChange();
            }

        }

        /// <summary>
        /// An observer cannot decline a notification; any filtering happens inside its override.
        /// </summary>
        public static void FireOnTransactionCostsChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnTransactionCostsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnTransactionCostsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnTransactionCostsChange();
            }

        }

        public static void FireOnMaxWeightsChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnMaxWeightsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnMaxWeightsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnMaxWeightsChange();
            }

        }

        /// <summary>
        /// The three lists are walked even when empty; a pass over empty lists makes no calls.
        /// </summary>
        public static void FireOnMinWeightsChange()
        {

            for (int i_count = 0, i_total = m_observer_collection_high.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_high[i_count] as DocumentObserver;
                item.OnMinWeightsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_medium.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_medium[i_count] as DocumentObserver;
                item.OnMinWeightsChange();
            }

            for (int i_count = 0, i_total = m_observer_collection_low.Count; i_count < i_total; i_count++)
            {
                DocumentObserver item = m_observer_collection_low[i_count] as DocumentObserver;
                item.OnMinWeightsChange();
            }

        }





    }
}
