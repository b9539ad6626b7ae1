/*
 * Collects a user ID and a custom data string for server-side verification callbacks through a
 * nested builder. Callers chain SetUserId and SetCustomData on a Builder and then call Build,
 * which hands the builder to the private constructor. That constructor copies both values once, so
 * the built options are read-only and the builder can be reused.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This object allows developers to set configuration server-side verification (SSV)
    /// callback parameters.
    /// </summary>
    public class ServerSideVerificationOptions
    {
        /// <summary>
        /// Gets the user ID to be included in server-side verification (SSV) callbacks.
        /// </summary>
        /// <value>The user identifier.</value>
        public string UserId { get; private set; }

        /// <summary>
        /// Gets the custom data value to be included in server-side verification
        /// callbacks.
        /// </summary>
        /// <value>The custom data.</value>
        public string CustomData { get; private set; }

        /// <summary>
        /// Private, so Build is the only way to create an instance; a value never set on the
        /// builder stays null here.
        /// </summary>
        private ServerSideVerificationOptions(
          ServerSideVerificationOptions.Builder builder)
        {
            this.UserId = builder.UserId;
            this.CustomData = builder.CustomData;
        }

        /// <summary>
        /// Builder class for ServerSideVerificationOptions.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// Internal getters let the outer class read the values while it is being constructed;
            /// outside the assembly the values can only be set through the chain methods.
            /// </summary>
            internal string UserId { get; private set; }

            internal string CustomData { get; private set; }

            /// <summary>
            /// Constructor, sets the initial field values for this builder class.
            /// </summary>
            public Builder()
            {
            }

            /// <summary>
            /// Builder method for the User ID value to be included in SSV callbacks.
            /// </summary>
            /// <returns>ServerSideVerificationOptions Builder instance.</returns>
            /// <param name="userId">User id.</param>
            public ServerSideVerificationOptions.Builder SetUserId(string userId)
            {
                this.UserId = userId;
                // Returning the same builder allows chaining, e.g. new
                // Builder().SetUserId("u1").SetCustomData("x").Build(); calling SetUserId again
                // replaces the earlier value.
                return this;
            }

            /// <summary>
            /// Builder method for the custom data to be included in SSV callbacks.
            /// </summary>
            /// <returns>ServerSideVerificationOptions Builder instance.</returns>
            /// <param name="customData">Custom data.</param>
            public ServerSideVerificationOptions.Builder SetCustomData(
              string customData)
            {
                this.CustomData = customData;
                return this;
            }

            /// <summary>
            /// Build the ServerSideVerificationOptions instance.
            /// </summary>
            /// <returns>ServerSideVerificationOptions instance.</returns>
            public ServerSideVerificationOptions Build()
            {
                // Each call creates a new instance from the builder's current values, so later
                // changes to the builder do not alter options already built.
                return new ServerSideVerificationOptions(this);
            }
        }
    }
}
