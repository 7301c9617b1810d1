/*
 * Keeps two lazily created registries of parameterless callbacks, one keyed by eKey and one by
 * NativeWebViewOption.eType, each reached through a static property. Callers register an Action
 * under a key, later invoke it by that same key, and can unregister a key or clear a whole
 * registry. Each key holds one callback at a time, so a key must be unregistered before it can be
 * registered again.
 */
namespace TelraTia.NativeUtilities.NativeWebView.Utilities
{
    using System;
    using System.Collections.Generic;
    using TelraTia.Utilities;
    using UnityEngine;

    /// <summary>
    /// Class to Represent the CallbackHandler enumerated types.
    /// Usage: 
    /// Registering callbacks: 
    /// CallbackHandler.Native.Register( (CallbackHandler.eKey), (Action) );
    /// or 
    /// CallbackHandler.User.Register( (NativeWebViewOption.eType), (Action) );
    ///
    /// Invoking Callbacks
    /// CallbackHandler.Native.Invoke( (CallbackHandler.eKey) );
    /// or 
    /// CallbackHandler.User.Invoke( (NativeWebViewOption.eType) );
    /// </summary>
    public static class CallbackHandler
    {
        private static CallbackHandler<eKey> m_Native;
        private static CallbackHandler<NativeWebViewOption.eType> m_User;

        public static CallbackHandler<eKey> Native
        { 
            get
            {
                // Created on first read and reused afterwards, so every caller shares this one
                // registry instance.
                if( m_Native == null )
                {
                    m_Native = new CallbackHandler<eKey>();
                }
                return m_Native;
            }
        }

        public static CallbackHandler<NativeWebViewOption.eType> User
        {
            get
            {
                if( m_User == null )
                {
                    m_User = new CallbackHandler<NativeWebViewOption.eType>();
                }
                return m_User;
            }
        }

        public enum eKey
        {
            CLOSE,
            TIMEOUT,
            PAGE_LOAD
        }

    }




    public class CallbackHandler<T>
    {
        private Dictionary<T, Action> m_NativeCallbacks = new Dictionary<T, Action>();

        public void Register( T key, Action callback )
        {
            // Dictionary.Add throws ArgumentException when the key already holds a callback, so
            // re-registering a key needs Unregister first.
            m_NativeCallbacks.Add( key, callback );
        }

        public void Unregister( T key )
        {
            if( m_NativeCallbacks.ContainsKey( key ) )
            {
                m_NativeCallbacks.Remove( key );
            }

        }

        public void Invoke( T key )
        {
            // A key that was never registered is ignored, and a null Action stored under a key is
            // skipped, so Invoke does nothing in either case.
            if( m_NativeCallbacks.ContainsKey( key ) )
            {
                Action nativeCallback = m_NativeCallbacks[key];
                if( nativeCallback != null )
                {
                    nativeCallback();
                }
            }
        }

        /// <summary>
        /// Empties only this registry; the other static registry keeps its entries.
        /// </summary>
        public void Clear()
        {
            m_NativeCallbacks.Clear();
        }

    }



}
