// Stand-in object of the Visual Studio host (see VsHost.cs): a transparent proxy that takes any interface.
// A property keeps what is set on it; a property or method returning an interface gives a child stand-in, one per
// name and arguments; every method call is recorded; a test may give a method a handler of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace VisualStudioStandIn
{
    public class StandIn : RealProxy, IRemotingTypeInfo
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        private StandIn(Type type) : base(type)
        {
            Calls = new List<KeyValuePair<string, object[]>>();
            Handlers = new Dictionary<string, Func<object[], object>>();
        }

        public List<KeyValuePair<string, object[]>> Calls { get; private set; }

        public Dictionary<string, Func<object[], object>> Handlers { get; private set; }

        public string TypeName { get; set; }

        public static T Create<T>()
        {
            return (T)Create(typeof(T));
        }

        public static object Create(Type type)
        {
            // a proxy stands for an interface or a MarshalByRefObject: an object-typed value (e.g. Project.Object) is
            // the latter, which casts to any interface
            if (!type.IsInterface && !typeof(MarshalByRefObject).IsAssignableFrom(type))
                type = typeof(MarshalByRefObject);
            return new StandIn(type).GetTransparentProxy();
        }

        public static StandIn Of(object proxy)
        {
            return (StandIn)RemotingServices.GetRealProxy(proxy);
        }

        /// <summary>
        /// The child stand-in that a property or method of that name gives for those arguments
        /// </summary>
        public object Child(string name, params object[] args)
        {
            string key = Key(name, args);
            object value;
            if (!_values.TryGetValue(key, out value))
            {
                value = Create(typeof(object));
                _values[key] = value;
            }
            return value;
        }

        /// <summary>
        /// The string arguments of the calls of that method, joined
        /// </summary>
        public string Text(string method)
        {
            return string.Concat(Calls.Where(c => c.Key == method).Select(c => c.Value.FirstOrDefault() as string));
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = call.MethodBase as MethodInfo;
            object[] args = call.Args;
            string name = call.MethodName;
            object result = null;
            Func<object[], object> handler;
            if (name == "GetType")
                result = typeof(object);
            else if (Handlers.TryGetValue(name, out handler))
            {
                Calls.Add(new KeyValuePair<string, object[]>(name, args));
                result = handler(args);
            }
            else if (name.StartsWith("set_", StringComparison.Ordinal) && args.Length == 1)
                _values[Key("get_" + name.Substring(4), new object[0])] = args[0];
            else
            {
                Calls.Add(new KeyValuePair<string, object[]>(name, args));
                result = Value(name, args, method != null ? method.ReturnType : typeof(void));
            }
            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }

        private object Value(string name, object[] args, Type type)
        {
            object value;
            string key = Key(name, args);
            if (_values.TryGetValue(key, out value))
                return value;
            if (type == typeof(void))
                return null;
            if (type.IsInterface || type == typeof(object))
            {
                value = Create(type);
                _values[key] = value;
                return value;
            }
            if (type == typeof(string))
                return "";
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        private static string Key(string name, object[] args)
        {
            if (name.StartsWith("get_", StringComparison.Ordinal))
                name = name.Substring(4);
            return name + "(" + string.Join(",", args.Select(a => a == null ? "" : a.ToString())) + ")";
        }

        public bool CanCastTo(Type fromType, object o)
        {
            return true;
        }
    }
}
