// Stand-in for Steamworks.NET's CallResult<T> and Callback<T>: results reach them only from SteamAPI.RunCallbacks().
using System;

namespace Steamworks
{
    internal interface IResultListener
    {
        void Deliver(object result, bool bIOFailure);
    }

    /// <summary>Waits for the result of one API call; Set again to wait for another.</summary>
    public sealed class CallResult<T> : IResultListener, IDisposable
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        APIDispatchDelegate m_Func;
        SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

        public CallResult(APIDispatchDelegate func = null)
        {
            m_Func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            return new CallResult<T>(func);
        }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
            {
                m_Func = func;
            }
            Cancel();
            m_hAPICall = hAPICall;
            if (hAPICall != SteamAPICall_t.Invalid)
            {
                SteamStandIn.callResults[hAPICall.m_SteamAPICall] = this;
            }
        }

        public bool IsActive()
        {
            return m_hAPICall != SteamAPICall_t.Invalid;
        }

        public void Cancel()
        {
            if (IsActive())
            {
                SteamStandIn.callResults.Remove(m_hAPICall.m_SteamAPICall);
                m_hAPICall = SteamAPICall_t.Invalid;
            }
        }

        public void Dispose()
        {
            Cancel();
        }

        void IResultListener.Deliver(object result, bool bIOFailure)
        {
            m_hAPICall = SteamAPICall_t.Invalid;
            if (m_Func != null)
            {
                m_Func((T)result, bIOFailure);
            }
        }
    }

    /// <summary>Hears every result of type T posted by the client while registered.</summary>
    public sealed class Callback<T> : IResultListener, IDisposable
    {
        public delegate void DispatchDelegate(T param);

        DispatchDelegate m_Func;

        public Callback(DispatchDelegate func)
        {
            m_Func = func;
            SteamStandIn.callbacks.Add(this);
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        public void Unregister()
        {
            SteamStandIn.callbacks.Remove(this);
        }

        public void Dispose()
        {
            Unregister();
        }

        void IResultListener.Deliver(object result, bool bIOFailure)
        {
            // This stub sends each result to every registered callback and picks the listener by
            // the result's C# type, not by the Steamworks callback id.
            if (result is T && m_Func != null)
            {
                m_Func((T)result);
            }
        }
    }
}
