using TelraTia.Swrve;
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Telemetry.Services
{
    //<summary>
    // Flurry telemetry Service. Implements the dispatching of timed events to Flurry's
    // telemetry Service.
    //</summary>
	public class FlurryTelemetryService : TelemetryService
	{
        //<summary>
        // The Flurry service name constant.
        //</summary>
        public const string SERVICE_NAME = "Flurry";

        //<summary>
        // The debug tag constant.
        //</summary>
        private const string DEBUG_TAG = "FLURRY_TELEMETRY_SERVICE";

        //<summary>
        // Gets the name of the telemetry service.
        //</summary>
        //<returns>The Telemetry name.</returns>
        public override string Name
        {
            get
            {
                return SERVICE_NAME;
            }
        }

        //<summary>
        // Initialize the specified saveManagerKey.
        //</summary>
        //<param name="saveManagerKey">Save manager key.</param>
        public override void Initialize(string saveManagerKey)
        {
            // Calling again after initialization does nothing, so the base setup runs at most once
            // per instance.
            if (m_IsInitialized)
                return;

           base.Initialize( saveManagerKey );
        } 

        //<summary>
        // Starts a timed event with the specified eventName and parameters.
        //</summary>
        //<param name="eventName">Event name string.</param>
        //<param name="parameters">Parameters dictionary.</param>
        public override void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
        	// Parameters may be null by default and are passed on to Flurry unchanged.
        	FlurryTracking.Instance.StartTimedEvent( eventName, parameters );
        }

        //<summary>
        // Ends a timed event with the specified eventName and parameters.
        //</summary>
        //<param name="eventName">Event name string.</param>
        //<param name="parameters">Parameters dictionary.</param>
        public override void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null)
		{
			// The name should match the one given to StartTimedEvent for the timing to be closed.
			FlurryTracking.Instance.EndTimedEvent( eventName, parameters );
		}

        //<summary>
        // Removing a user property is not done for this service; does nothing.
        //</summary>
        //<param name="key">user property key.</param>
        public override void RemoveUserProperty(string key)
        {
        }
     
        //<summary>
        // Setting a user property is not done for this service; does nothing.
        //</summary>
        //<param name="key">Key.</param>
        //<param name="value">Value.</param>
        public override void SetUserProperty(string key, string value)
        {
        }

        //<summary>
        // Updating user properties is not done for this service; does nothing.
        //</summary>
        public override void UpdateUserProperties()
        {
        }
	}
}
