/*
 * Signs in to a UCC server as a server-based principal endpoint, tracks the signed-in user's own
 * presence and reports incoming instant-messaging sessions. The constructor stores the connection
 * settings, then creates the platform, creates the endpoint and starts enabling it. The rest
 * happens in COM event callbacks. A complete, successful OnEnable runs SelfSubscribe. Presentity
 * events advise category contexts, and those advise category instances, whose value changes update
 * Availability. An incoming IM session sets ActiveSession and Caller and raises onSessionStart.
 * Termination of that same session raises onSessionEnd.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.UccApi;

namespace solnetro.snomtastic.systray.components
{
    public class uccInfo : _IUccSessionManagerEvents,
        _IUccSessionEvents,
        _IUccPlatformEvents,
        _IUccEndpointEvents,
        _IUccCategoryContextEvents,
        _IUccCategoryInstanceEvents,
        _IUccPresentityEvents
    {

        /// <summary>
        /// CreateEndpoint reads these settings and SelfSubscribe reads UriName. The constructor
        /// assigns them before either runs, so later changes do not affect an endpoint that already
        /// exists.
        /// </summary>
        public string SignName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public string ServerName { get; set; }
        public string Transport { get; set; }
        public string UriName { get; set; }

        /// <summary>
        /// Refreshed whenever a subscribed presence-state instance is modified, so it holds the
        /// most recently reported availability.
        /// </summary>
        public PresenceStateInfo Availability = new PresenceStateInfo();

        // global UCC Objects
        private UccUriManager uriManager = new UccUriManagerClass();
        /// <summary>
        /// Overwritten by each incoming IM session and left in place after that session terminates.
        /// </summary>
        public IUccSessionParticipant Caller;
        public IUccSession ActiveSession;

        /// <summary>
        /// Platform and endpoint are set back to null when shutdown or disable completes
        /// successfully, and the endpoint also after a failed enable. EnableEndpoint and
        /// DisableEndpoint check for null before using the endpoint.
        /// </summary>
        private IUccPlatform platform = null;
        private IUccEndpoint endpoint = null;
        /// <summary>
        /// Filled in by SelfSubscribe, so these stay null until the endpoint has been enabled
        /// successfully.
        /// </summary>
        private IUccSubscriptionManager subMgr = null;
        private UccSubscription selfSubscription = null;
        private UccPresentity selfPresentity = null;

        public event EventHandler onSessionStart;
        public event EventHandler onSessionEnd;

        /// <summary>
        /// The null check lets the event be raised with no subscribers without throwing.
        /// </summary>
        protected void RaiseSessionStart()
        {
            if (onSessionStart != null)
                onSessionStart(this, new EventArgs());
        }
        protected void RaiseSessionEnd()
        {
            if (onSessionEnd != null)
                onSessionEnd(this, new EventArgs());
        }

        public uccInfo(string signName , string password , string domain , string serverName , string transport , string uriName)
        {
            
            SignName = signName ;
            Password = password ;
            Domain = domain ;
            ServerName = serverName ;
            Transport = transport ;
            UriName = uriName ;
            
            // Order matters: CreateEndpoint dereferences platform, and EnableEndpoint needs the
            // endpoint. Enabling only starts here, and its outcome arrives later in OnEnable.
            CreatePlatform();

            CreateEndpoint();
            EnableEndpoint();
        }

        #region Session Management Events

        void _IUccSessionManagerEvents.OnIncomingSession(Microsoft.Office.Interop.UccApi.IUccEndpoint pEventSource, Microsoft.Office.Interop.UccApi.UccIncomingSessionEvent pEventData)
        {

            // Sessions of any other type are ignored entirely.
            if (pEventData.Session.Type == UCC_SESSION_TYPE.UCCST_INSTANT_MESSAGING)
            {
                ActiveSession = pEventData.Session;

                // The session is advised before onSessionStart is raised, so its OnTerminate
                // reaches this object.
                Advise<_IUccSessionEvents>(pEventData.Session, this);

                Caller = pEventData.Inviter;

                RaiseSessionStart();
            }
        }

        void _IUccSessionManagerEvents.OnOutgoingSession(Microsoft.Office.Interop.UccApi.IUccEndpoint pEventSource, Microsoft.Office.Interop.UccApi.UccOutgoingSessionEvent pEventData)
        {
        }

        #endregion

        #region Session Events

        void _IUccSessionEvents.OnAddParticipant(Microsoft.Office.Interop.UccApi.IUccSession pEventSource, Microsoft.Office.Interop.UccApi.IUccOperationProgressEvent pEventData)
        { /* so far do nothing */ }

        void _IUccSessionEvents.OnRemoveParticipant(Microsoft.Office.Interop.UccApi.IUccSession pEventSource, Microsoft.Office.Interop.UccApi.IUccOperationProgressEvent pEventData)
        { /* so far do nothing */ }

        void _IUccSessionEvents.OnTerminate(Microsoft.Office.Interop.UccApi.IUccSession pEventSource, Microsoft.Office.Interop.UccApi.IUccOperationProgressEvent pEventData)
        {
            // A session that a later one replaced ends without ending the active one.
            if (pEventSource.Type == UCC_SESSION_TYPE.UCCST_INSTANT_MESSAGING && pEventSource == ActiveSession)
            {
                // The end is reported only through the event, and ActiveSession keeps pointing at
                // the finished session.
                RaiseSessionEnd();
            }
        }

        #endregion

        #region Platform Events

        public void OnIpAddrChange(Microsoft.Office.Interop.UccApi.UccPlatform pEventSource, object pEventData)
        {
        }

        public void OnShutdown(Microsoft.Office.Interop.UccApi.UccPlatform pEventSource, Microsoft.Office.Interop.UccApi.IUccOperationProgressEvent pEventData)
        {
            // A failed or still-running shutdown leaves the platform reference untouched.
            if (pEventData.IsComplete && pEventData.StatusCode >= 0)
                // the platform object has been shudown, so set the platform pointer to null
                platform = null;
        }

        #endregion

        #region Endpoint Events

        void Microsoft.Office.Interop.UccApi._IUccEndpointEvents.OnDisable(Microsoft.Office.Interop.UccApi.IUccEndpoint pEventSource, Microsoft.Office.Interop.UccApi.IUccOperationProgressEvent pEventData)
        {
            // Once this is null, EnableEndpoint and DisableEndpoint do nothing until
            // CreateEndpoint runs again.
            if (pEventData.IsComplete && pEventData.StatusCode >= 0)
                // the endpoint has been disabled, so set the endpoint pointer to null
                endpoint = null;
        }

        void Microsoft.Office.Interop.UccApi._IUccEndpointEvents.OnEnable(Microsoft.Office.Interop.UccApi.IUccEndpoint pEventSource, Microsoft.Office.Interop.UccApi.IUccOperationProgressEvent pEventData)
        {
            // Progress events that are not yet complete are ignored. Only a complete, successful
            // enable starts the self-subscription, and a failed one clears the endpoint.
            if (pEventData.IsComplete)
            {
                // did we enable the endpoint successfully
                if (pEventData.StatusCode >= 0)
                {
                    // self subscribe to gain presence of ourself
                    SelfSubscribe();
                }
                else
                    // failed, so clear the endpoint pointer
                    endpoint = null;
            }
        }

        #endregion

        #region CategoryContext Events

        void Microsoft.Office.Interop.UccApi._IUccCategoryContextEvents.OnCategoryInstanceAdded(Microsoft.Office.Interop.UccApi.IUccCategoryContext pCategoryCtxt, Microsoft.Office.Interop.UccApi.UccCategoryInstanceEvent pCategoryInstanceEvent)
        {
            // an instance of a category has been added, so advise us to the changes
            Advise<_IUccCategoryInstanceEvents>(pCategoryInstanceEvent.CategoryInstance, this);
        }

        void Microsoft.Office.Interop.UccApi._IUccCategoryContextEvents.OnCategoryInstanceRemoved(Microsoft.Office.Interop.UccApi.IUccCategoryContext pCategoryCtxt, Microsoft.Office.Interop.UccApi.UccCategoryInstanceEvent pCategoryInstanceEvent)
        { /* so far do nothing */ }

        #endregion

        #region CategoryInstance Events

        void Microsoft.Office.Interop.UccApi._IUccCategoryInstanceEvents.OnCategoryInstanceValueModified(Microsoft.Office.Interop.UccApi.IUccCategoryInstance pCategoryInstance, object pEventData)
        {
            // a category instance has been modified, so retrieve the value
            IUccPresenceStateInstance state = (IUccPresenceStateInstance)pCategoryInstance;
            
            Availability.SetState( state.Availability);
        }

        #endregion

        #region Presentity events

        void Microsoft.Office.Interop.UccApi._IUccPresentityEvents.OnCategoryContextAdded(Microsoft.Office.Interop.UccApi.UccPresentity pPresentity, Microsoft.Office.Interop.UccApi.UccCategoryContextEvent pCategoryCtxtEvent)
        {
            // a category has been added to a presentity, so advise us to the changes
            Advise<_IUccCategoryContextEvents>(pCategoryCtxtEvent.CategoryContext, this);
        }

        void Microsoft.Office.Interop.UccApi._IUccPresentityEvents.OnCategoryContextRemoved(Microsoft.Office.Interop.UccApi.UccPresentity pPresentity, Microsoft.Office.Interop.UccApi.UccCategoryContextEvent pCategoryCtxtEvent)
        { /* so far do nothing */ }

        #endregion
        
        #region Utility Functions

        public void CreatePlatform()
        {
            platform = new UccPlatformClass();

            if (platform != null)
            {
                // attach to the events, and enable the endpoint
                Advise<_IUccPlatformEvents>(platform, this);
                platform.Initialize("Snomtastic Client", null);
            }
        }
        
        public void CreateEndpoint()
        {
            // Both the endpoint URI and, later, the self-presentity URI come from parsing UriName.
            endpoint = platform.CreateEndpoint(UCC_ENDPOINT_TYPE.UCCET_PRINCIPAL_SERVER_BASED, uriManager.ParseUri(UriName),null, null); 
           


            IUccServerSignalingSettings ss = (IUccServerSignalingSettings)endpoint;
            UccCredential cred = ss.CredentialCache.DefaultCredential;
            // The default credential is registered for every realm through the "*" key.
            ss.CredentialCache.SetCredential("*", cred);
            // select a transport mode
            ss.Server = ss.CreateSignalingServer(ServerName, Transport == "TCP" ? UCC_TRANSPORT_MODE.UCCTM_TCP : UCC_TRANSPORT_MODE.UCCTM_TLS);


            ss.AllowedAuthenticationModes = 12;

            // Both sinks are attached before the constructor calls EnableEndpoint, so OnEnable and
            // OnIncomingSession are not missed.
            Advise<_IUccEndpointEvents>(endpoint, this);
            Advise<_IUccSessionManagerEvents>(endpoint, this);
        }

        public void EnableEndpoint()
        {
            // Asynchronous: the result is delivered to OnEnable.
            if (endpoint != null)
                endpoint.Enable(null);
        }

        public void DisableEndpoint()
        {
                // Asynchronous: the result is delivered to OnDisable.
                if (endpoint != null)
                    endpoint.Disable(null);
        }

        private void SelfSubscribe()
        {
            // Any exception here is caught and ignored. The fields assigned before the failure
            // keep their values, and Availability stays as it was.
            try
            {
                // subscribe to our own buddy list to gaim own presence
                subMgr = (IUccSubscriptionManager)endpoint;
                selfSubscription = subMgr.CreateSubscription(null);
                selfPresentity = selfSubscription.CreatePresentity(uriManager.ParseUri(UriName), null);

                // advise on state changes of our self presentity        
                Advise<_IUccPresentityEvents>(selfPresentity, this);

                // add the presentity, select the category and subscribe
                selfSubscription.AddPresentity(selfPresentity);
                // Only this category is requested, which is what OnCategoryInstanceValueModified
                // relies on.
                selfSubscription.AddCategoryName("state");
                selfSubscription.Subscribe(null);

            }
            catch { }
        }

        /// <summary>
        /// Finds the source's connection point for the event interface T by T's GUID and registers
        /// the sink on it. The source must implement IConnectionPointContainer, otherwise the cast
        /// throws InvalidCastException.
        /// </summary>
        private static void Advise<T>(object source, T sink)
        {
            IConnectionPointContainer cpc = (IConnectionPointContainer)source;
            IConnectionPoint cp;

            int cookie;

            Guid guid = typeof(T).GUID;
            cpc.FindConnectionPoint(ref guid, out cp);
            cp.Advise(sink, out cookie);
        }

        #endregion





    }
}
