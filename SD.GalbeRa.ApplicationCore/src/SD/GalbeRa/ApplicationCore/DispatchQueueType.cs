using System;
using System.Collections.Generic;
using System.Linq;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for queue types in the parallel work broker
    /// </summary>
    public enum DispatchQueueType
    {
        /// <summary>
        /// Unknown is 0, so the queue types that hold work start at 1.
        /// </summary>
        Unknown,
        /// <summary>
        /// For all work which loads data from external db, file or webservice.
        /// </summary>
        ExternalDataLoadQueue,
        /// <summary>
        /// For all work which validates the project or parts of it.
        /// </summary>
        ValidationQueue,
        /// <summary>
        /// For all CG related work
        /// </summary>
        CodeGenerationQueue,
        /// <summary>
        /// Queue for all metadata related work
        /// </summary>
        MetaDataWorkQueue,
        /// <summary>
        /// All work for analysis purposes: derived element analysis for example
        /// </summary>
        AnalysisWorkQueue,
        /// <summary>
        /// Work to do for bursts of changes
        /// </summary>
        BurstWorkQueue,
        /// <summary>
        /// For long running work which doesn't fit another queue
        /// </summary>
        LongRunning
    }
}
