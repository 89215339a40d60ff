// Stand-in for Office Communicator's UCC API (Microsoft.Office.Interop.UccApi, a COM library of the
// Communicator host, which cannot be had here), written from what the tray's uccInfo calls.
// Sinks are advised through managed connection points; every event reaches them on the thread that
// called Enable (the UI thread), through a WinForms timer. Enable reports the endpoint enabled; Subscribe
// reports the "state" category of each presentity with the availability in the UCCAPI_AVAILABILITY
// variable (3500, available, when unset). When UCCAPI_CALLER names a SIP URI, an instant-messaging
// session from that caller comes in 5 s after the endpoint is enabled and ends 2 s later.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.UccApi
{
    public enum UCC_SESSION_TYPE { UCCST_INSTANT_MESSAGING }
    public enum UCC_ENDPOINT_TYPE { UCCET_PRINCIPAL_SERVER_BASED }
    public enum UCC_TRANSPORT_MODE { UCCTM_TCP, UCCTM_TLS }

    [Guid("7A51ECC8-A397-49E2-A09A-B069EF3D8C4C")]
    public interface _IUccPlatformEvents
    {
        void OnIpAddrChange(UccPlatform pEventSource, object pEventData);
        void OnShutdown(UccPlatform pEventSource, IUccOperationProgressEvent pEventData);
    }

    [Guid("08B48DD9-B0C4-473C-B331-1EA519E9919B")]
    public interface _IUccEndpointEvents
    {
        void OnEnable(IUccEndpoint pEventSource, IUccOperationProgressEvent pEventData);
        void OnDisable(IUccEndpoint pEventSource, IUccOperationProgressEvent pEventData);
    }

    [Guid("CDDDC1A5-68B4-4EFB-8683-20721D2AE1C7")]
    public interface _IUccSessionManagerEvents
    {
        void OnIncomingSession(IUccEndpoint pEventSource, UccIncomingSessionEvent pEventData);
        void OnOutgoingSession(IUccEndpoint pEventSource, UccOutgoingSessionEvent pEventData);
    }

    [Guid("901C15E2-F8D0-4FD5-A6A2-F922CED9EDB2")]
    public interface _IUccSessionEvents
    {
        void OnAddParticipant(IUccSession pEventSource, IUccOperationProgressEvent pEventData);
        void OnRemoveParticipant(IUccSession pEventSource, IUccOperationProgressEvent pEventData);
        void OnTerminate(IUccSession pEventSource, IUccOperationProgressEvent pEventData);
    }

    [Guid("71A0C7CF-6D49-49A4-B22D-320884496525")]
    public interface _IUccPresentityEvents
    {
        void OnCategoryContextAdded(UccPresentity pPresentity, UccCategoryContextEvent pCategoryCtxtEvent);
        void OnCategoryContextRemoved(UccPresentity pPresentity, UccCategoryContextEvent pCategoryCtxtEvent);
    }

    [Guid("3EEFAC1B-C86B-4B3E-AD17-9D0027E6C0E3")]
    public interface _IUccCategoryContextEvents
    {
        void OnCategoryInstanceAdded(IUccCategoryContext pCategoryCtxt, UccCategoryInstanceEvent pCategoryInstanceEvent);
        void OnCategoryInstanceRemoved(IUccCategoryContext pCategoryCtxt, UccCategoryInstanceEvent pCategoryInstanceEvent);
    }

    [Guid("A0B41BC1-611C-4833-B6EC-002C1B6EAFF9")]
    public interface _IUccCategoryInstanceEvents
    {
        void OnCategoryInstanceValueModified(IUccCategoryInstance pCategoryInstance, object pEventData);
    }

    /// <summary>A SIP URI: "sip:user@host".</summary>
    public class UccUri
    {
        internal UccUri(string uri)
        {
            int at = uri.IndexOf('@');
            if (!uri.StartsWith("sip:", StringComparison.OrdinalIgnoreCase) || at < 5)
                throw new ArgumentException("Not a SIP URI: " + uri);
            Value = uri;
            User = uri.Substring(4, at - 4);
        }
        public string Value { get; private set; }
        public string User { get; private set; }
    }

    public interface UccUriManager { UccUri ParseUri(string bstrUri); }
    public class UccUriManagerClass : UccUriManager
    {
        public UccUri ParseUri(string bstrUri) { return new UccUri(bstrUri); }
    }

    public interface IUccOperationProgressEvent { bool IsComplete { get; } int StatusCode { get; } }
    /// <summary>The stand-in's operations finish at once and succeed.</summary>
    class Completed : IUccOperationProgressEvent
    {
        public bool IsComplete { get { return true; } }
        public int StatusCode { get { return 0; } }
    }

    /// <summary>A COM event source: one connection point for each event interface it raises.</summary>
    public abstract class UccEventSource : IConnectionPointContainer
    {
        readonly Dictionary<Guid, ConnectionPoint> points = new Dictionary<Guid, ConnectionPoint>();

        internal UccEventSource(params Type[] events)
        {
            foreach (Type t in events) points[t.GUID] = new ConnectionPoint(this, t.GUID);
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            ConnectionPoint cp;
            if (!points.TryGetValue(riid, out cp)) throw new COMException("No such connection point", unchecked((int)0x80040200));
            ppCP = cp;
        }

        /// <summary>
        /// Enumerating the connection points throws here, whereas a COM connection point container
        /// returns an enumerator of its points.
        /// </summary>
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }

        internal void Raise<T>(Action<T> call)
        {
            foreach (object sink in new List<object>(points[typeof(T).GUID].Sinks.Values)) call((T)sink);
        }

        /// <summary>Runs the action after ms milliseconds on the calling (UI) thread.</summary>
        internal static void Later(int ms, Action action)
        {
            Timer timer = new Timer { Interval = ms };
            timer.Tick += delegate { timer.Stop(); timer.Dispose(); action(); };
            timer.Start();
        }
    }

    class ConnectionPoint : IConnectionPoint
    {
        readonly IConnectionPointContainer container;
        readonly Guid iid;
        int lastCookie;
        internal readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();

        internal ConnectionPoint(IConnectionPointContainer container, Guid iid) { this.container = container; this.iid = iid; }
        public void GetConnectionInterface(out Guid pIID) { pIID = iid; }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = container; }
        /// <summary>
        /// Any object is accepted as a sink. COM's Advise fails when the sink lacks the event
        /// interface; here that mismatch shows only later, as an InvalidCastException when an event
        /// is raised.
        /// </summary>
        public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = ++lastCookie; Sinks[pdwCookie] = pUnkSink; }
        /// <summary>
        /// An unknown cookie is silently ignored here, whereas a COM connection point reports it as
        /// an error.
        /// </summary>
        public void Unadvise(int dwCookie) { Sinks.Remove(dwCookie); }
        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
    }

    public interface IUccPlatform
    {
        void Initialize(string bstrApplicationName, object pConfig);
        IUccEndpoint CreateEndpoint(UCC_ENDPOINT_TYPE enType, UccUri pUri, string bstrEndpointId, object pContext);
    }
    public interface UccPlatform : IUccPlatform { }
    public class UccPlatformClass : UccEventSource, UccPlatform
    {
        string applicationName;

        public UccPlatformClass() : base(typeof(_IUccPlatformEvents)) { }
        public void Initialize(string bstrApplicationName, object pConfig) { applicationName = bstrApplicationName; }

        public IUccEndpoint CreateEndpoint(UCC_ENDPOINT_TYPE enType, UccUri pUri, string bstrEndpointId, object pContext)
        {
            if (applicationName == null) throw new InvalidOperationException("The platform is not initialized.");
            // The endpoint type, URI and endpoint id are ignored, so every endpoint is alike;
            // Communicator's endpoint is bound to the URI it is given.
            return new UccEndpoint();
        }
    }

    public interface IUccEndpoint { void Enable(object pOperationContext); void Disable(object pOperationContext); }

    public class UccCredential { }
    public class UccCredentialCache
    {
        readonly Dictionary<string, UccCredential> credentials = new Dictionary<string, UccCredential>();
        readonly UccCredential defaultCredential = new UccCredential();
        public UccCredential DefaultCredential { get { return defaultCredential; } }
        public void SetCredential(string bstrRealm, UccCredential pCredential) { credentials[bstrRealm] = pCredential; }
    }
    public class UccSignalingServer
    {
        internal UccSignalingServer(string name, UCC_TRANSPORT_MODE mode) { Name = name; TransportMode = mode; }
        public string Name { get; private set; }
        public UCC_TRANSPORT_MODE TransportMode { get; private set; }
    }
    public interface IUccServerSignalingSettings
    {
        UccCredentialCache CredentialCache { get; }
        UccSignalingServer Server { get; set; }
        UccSignalingServer CreateSignalingServer(string bstrServer, UCC_TRANSPORT_MODE enTransportMode);
        int AllowedAuthenticationModes { get; set; }
    }
    public interface IUccSubscriptionManager { UccSubscription CreateSubscription(object pContext); }

    class UccEndpoint : UccEventSource, IUccEndpoint, IUccServerSignalingSettings, IUccSubscriptionManager
    {
        readonly UccCredentialCache credentialCache = new UccCredentialCache();
        bool enabled;

        internal UccEndpoint() : base(typeof(_IUccEndpointEvents), typeof(_IUccSessionManagerEvents)) { }
        public UccCredentialCache CredentialCache { get { return credentialCache; } }
        public UccSignalingServer Server { get; set; }
        public int AllowedAuthenticationModes { get; set; }
        public UccSignalingServer CreateSignalingServer(string bstrServer, UCC_TRANSPORT_MODE enTransportMode) { return new UccSignalingServer(bstrServer, enTransportMode); }
        public UccSubscription CreateSubscription(object pContext) { return new UccSubscription(); }

        public void Enable(object pOperationContext)
        {
            // No server is contacted and the credentials and signaling server are never read, so
            // enabling always succeeds after 500 ms; against a real server it can fail or take any
            // time.
            Later(500, delegate
            {
                enabled = true;
                Raise<_IUccEndpointEvents>(s => s.OnEnable(this, new Completed()));
                string caller = Environment.GetEnvironmentVariable("UCCAPI_CALLER");
                if (!string.IsNullOrEmpty(caller))
                    Later(5000, delegate { if (enabled) Invite(new UccUri(caller)); });
            });
        }

        public void Disable(object pOperationContext)
        {
            Later(1, delegate
            {
                enabled = false;
                Raise<_IUccEndpointEvents>(s => s.OnDisable(this, new Completed()));
            });
        }

        void Invite(UccUri caller)
        {
            UccSession session = new UccSession(UCC_SESSION_TYPE.UCCST_INSTANT_MESSAGING);
            Raise<_IUccSessionManagerEvents>(s => s.OnIncomingSession(this, new UccIncomingSessionEvent(session, new UccSessionParticipant(caller))));
            Later(2000, session.Terminate);
        }
    }

    public interface IUccSession { UCC_SESSION_TYPE Type { get; } }
    public interface IUccSessionParticipant { UccUri Uri { get; } }

    class UccSession : UccEventSource, IUccSession
    {
        internal UccSession(UCC_SESSION_TYPE type) : base(typeof(_IUccSessionEvents)) { Type = type; }
        public UCC_SESSION_TYPE Type { get; private set; }
        internal void Terminate() { Raise<_IUccSessionEvents>(s => s.OnTerminate(this, new Completed())); }
    }

    class UccSessionParticipant : IUccSessionParticipant
    {
        internal UccSessionParticipant(UccUri uri) { Uri = uri; }
        public UccUri Uri { get; private set; }
    }

    public class UccIncomingSessionEvent
    {
        internal UccIncomingSessionEvent(IUccSession session, IUccSessionParticipant inviter) { Session = session; Inviter = inviter; }
        public IUccSession Session { get; private set; }
        public IUccSessionParticipant Inviter { get; private set; }
    }
    public class UccOutgoingSessionEvent { }

    public class UccSubscription
    {
        readonly List<UccPresentity> presentities = new List<UccPresentity>();
        readonly List<string> categories = new List<string>();

        /// <summary>
        /// The URI is ignored, so every presentity reports the same availability rather than its
        /// own contact's presence.
        /// </summary>
        public UccPresentity CreatePresentity(UccUri pUri, object pContext) { return new UccPresentity(); }
        public void AddPresentity(UccPresentity pPresentity) { presentities.Add(pPresentity); }
        public void AddCategoryName(string bstrName) { categories.Add(bstrName); }

        /// <summary>Reports the "state" category, the only one this stand-in knows, of each presentity.</summary>
        public void Subscribe(object pOperationContext)
        {
            UccEventSource.Later(1, delegate
            {
                foreach (UccPresentity presentity in presentities)
                    if (categories.Contains("state")) presentity.PublishState();
            });
        }
    }

    public class UccPresentity : UccEventSource
    {
        internal UccPresentity() : base(typeof(_IUccPresentityEvents)) { }

        internal void PublishState()
        {
            int availability;
            if (!int.TryParse(Environment.GetEnvironmentVariable("UCCAPI_AVAILABILITY"), out availability)) availability = 3500;

            UccCategoryContext context = new UccCategoryContext();
            Raise<_IUccPresentityEvents>(s => s.OnCategoryContextAdded(this, new UccCategoryContextEvent(context)));
            UccPresenceStateInstance state = new UccPresenceStateInstance(availability);
            context.Raise<_IUccCategoryContextEvents>(s => s.OnCategoryInstanceAdded(context, new UccCategoryInstanceEvent(state)));
            state.Raise<_IUccCategoryInstanceEvents>(s => s.OnCategoryInstanceValueModified(state, null));
        }
    }

    public interface IUccCategoryContext { }
    public interface IUccCategoryInstance { }
    public interface IUccPresenceStateInstance : IUccCategoryInstance { int Availability { get; } }

    class UccCategoryContext : UccEventSource, IUccCategoryContext
    {
        internal UccCategoryContext() : base(typeof(_IUccCategoryContextEvents)) { }
    }

    class UccPresenceStateInstance : UccEventSource, IUccPresenceStateInstance
    {
        internal UccPresenceStateInstance(int availability) : base(typeof(_IUccCategoryInstanceEvents)) { Availability = availability; }
        public int Availability { get; private set; }
    }

    public class UccCategoryContextEvent
    {
        internal UccCategoryContextEvent(IUccCategoryContext context) { CategoryContext = context; }
        public IUccCategoryContext CategoryContext { get; private set; }
    }
    public class UccCategoryInstanceEvent
    {
        internal UccCategoryInstanceEvent(IUccCategoryInstance instance) { CategoryInstance = instance; }
        public IUccCategoryInstance CategoryInstance { get; private set; }
    }
}
