/*
 * Holds a service URL and an optional callback, and sends both setup and Start through the nested
 * platform class. That class's Init and Start have empty bodies here, so constructing a Locator or
 * calling Start does no work in this code.
 */
using UnityEngine;
using System;

namespace Zenmetor.Geolocation
{
    public class Locator
    {
        // member variables
        private readonly string _serviceURL;
        private readonly System.Action<bool, string> _callback;
        private int _instanceId;

        // constructors
        public Locator(string serviceURL) : this(serviceURL, null) {}
        /// <summary>
        /// Init runs last, after both fields are assigned, so the platform receives a fully set
        /// instance.
        /// </summary>
        public Locator(string serviceURL, System.Action<bool, string> callback) {
            _serviceURL = serviceURL;
            _callback = callback;
            platform.Init(serviceURL, this);
        }

        // properties
        public string serviceURL { get { return _serviceURL; } }
        /// <summary>
        /// Private setters mean only Locator's own code can assign these results.
        /// </summary>
        public string errorMessage { get; private set; }
        public string geoData { get; private set; }

        // interface...
        public void Start() { platform.Start(this); }


        private static class platform
        {
            // NONE by default
            public static void Init(string URL, Locator instance) { }
            public static void Start(Locator instance) { }
        }
    }
}
