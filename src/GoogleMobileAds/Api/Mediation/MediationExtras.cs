/*
 * Abstract base for mediation extras: subclasses name the Android and iOS builder classes that
 * handle their options and fill a string-to-string dictionary of extra parameters, which the base
 * creates empty so it is not null after construction.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
    /// <summary>
    /// Allows Mediation service classes to contain a dictionary of extra parameters that can be attached to an ad
    /// </summary>
    public abstract class MediationExtras
    {
        /// <summary>
        /// Gets a collection that maps mediation service extra options name to their values.
        /// </summary>
        /// <value>The extras.</value>
        public Dictionary<string, string> Extras { get; protected set; }

        /// <summary>
        /// The name of the android class that will handle the options given in the Extras dictionary
        /// </summary>
        /// <value>android class name</value>
        public abstract string AndroidMediationExtraBuilderClassName { get; }

        /// <summary>
        /// The name of the ios class that will handle the options given in the Extras dictionary
        /// </summary>
        /// <value>ios class name</value>
        public abstract string IOSMediationExtraBuilderClassName { get; }

        /// <summary>
        /// Constructor - Initializes the extras field.
        /// </summary>
        public MediationExtras()
        {
            // Created in the base constructor so every derived instance starts with an empty,
            // usable dictionary; subclasses can still replace it through the protected setter.
            this.Extras = new Dictionary<string, string>();
        }
    }
}
