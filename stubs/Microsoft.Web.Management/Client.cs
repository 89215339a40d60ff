// Stand-in for Microsoft.Web.Management.Client (IIS Manager's client-side extensibility, not served by any
// registry): the base of a client module, and the proxy through which it invokes its service's methods.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Microsoft.Web.Management.Server;

namespace Microsoft.Web.Management.Client
{
    public abstract class Module
    {
        // Set by the host before the page is opened.
        public ModuleServiceProxy ServiceProxy { get; set; }

        public abstract void OpenPage();
    }

    public class ModuleServiceProxy
    {
        private readonly ModuleService _service;

        public ModuleServiceProxy(ModuleService service)
        {
            _service = service;
        }

        // Calls the service's method of that name marked [ModuleServiceMethod]; its exception comes back as thrown.
        public object Invoke(string methodName, params object[] parameters)
        {
            MethodInfo method = _service.GetType().GetMethod(methodName);
            if (method == null || !method.IsDefined(typeof(ModuleServiceMethodAttribute), true))
                throw new MissingMethodException(_service.GetType().FullName, methodName);
            try
            {
                return method.Invoke(_service, parameters);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
