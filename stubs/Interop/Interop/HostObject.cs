// Stand-in for every object the CAD host hands to a plug-in through an interop interface.
// It holds what is set, returns what was stored or an empty result, and lets the caller go on.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Interop
{
    public sealed class HostObject : RealProxy, IRemotingTypeInfo
    {
        private readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();
        private readonly Dictionary<string, object> children = new Dictionary<string, object>();
        // Properties whose answer a setter stored, so the next setter stores again.
        private readonly HashSet<string> stored = new HashSet<string>();

        private readonly Type[] also;

        private HostObject(Type type, Type[] also) : base(Joined(type, also))
        {
            this.also = also;
        }

        private static readonly Dictionary<string, Type> joined = new Dictionary<string, Type>();
        private static ModuleBuilder joinedModule;

        /// <summary>
        /// An interface deriving from the host object's interfaces. Mono takes a proxy's type, which its binder matches
        /// against constructor parameters, from one of the interfaces a cast added, and which one varies from run to
        /// run; a proxy of the joined interface is each of them from the start, as the host's COM object is.
        /// </summary>
        private static Type Joined(Type type, Type[] also)
        {
            if (also.Length == 0 || !type.IsInterface || !type.IsVisible || !Array.TrueForAll(also, t => t.IsInterface && t.IsVisible))
                return type;
            string key = type.AssemblyQualifiedName + "|" + string.Join("|", Array.ConvertAll(also, t => t.AssemblyQualifiedName));
            lock (joined)
            {
                if (!joined.TryGetValue(key, out Type result))
                {
                    joinedModule ??= AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("HostObjects"), AssemblyBuilderAccess.Run).DefineDynamicModule("HostObjects");
                    TypeBuilder builder = joinedModule.DefineType("HostObject" + joined.Count, TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
                    builder.AddInterfaceImplementation(type);
                    foreach (Type t in also)
                        builder.AddInterfaceImplementation(t);
                    joined[key] = result = builder.CreateType();
                }
                return result;
            }
        }

        /// <summary>A host object; where the host's object also implements other interfaces, they are named after the type.</summary>
        public static T Create<T>(params Type[] also) where T : class => (T)Create(typeof(T), also);

        public static object Create(Type type, params Type[] also) => new HostObject(type, also).GetTransparentProxy();

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o) =>
            fromType.IsAssignableFrom(GetProxiedType()) || Array.Exists(also, t => fromType.IsAssignableFrom(t));

        /// <summary>What a member of the host object returns from now on, whatever its arguments.</summary>
        public static void Answer(object host, string member, object value) => Answer(host, member, args => value);

        public static void Answer(object host, string member, Func<object[], object> value)
        {
            var proxy = (HostObject)RemotingServices.GetRealProxy(host);
            lock (proxy.answers)
            {
                proxy.answers[member] = value;
                proxy.stored.Remove(member);
            }
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var method = (MethodInfo)call.MethodBase;
            object result = Call(method, call.Args);
            if (method.ReturnType == typeof(void))
                result = null;
            return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
        }

        private object Call(MethodInfo method, object[] args)
        {
            // A host object is the same object only to itself, as the host's COM objects are; plug-ins key dictionaries by them.
            if (method.DeclaringType == typeof(object) && method.Name == "Equals")
                return args[0] != null && RemotingServices.IsTransparentProxy(args[0]) && RemotingServices.GetRealProxy(args[0]) == this;
            if (method.DeclaringType == typeof(object) && method.Name == "GetHashCode")
                return GetHashCode();
            string name = method.Name.StartsWith("get_") || method.Name.StartsWith("set_") ? method.Name.Substring(4) : method.Name;
            Func<object[], object> answer;
            // Plug-ins call the host from background threads too.
            lock (answers)
            {
                if (!answers.TryGetValue(name, out answer) || method.Name.StartsWith("set_") && stored.Contains(name))
                    answer = null;
            }
            if (answer != null)
                return answer(args);

            // A setter stores its value for the getter of the same name.
            if (args.Length == 1 && method.ReturnType == typeof(void) && (method.Name.StartsWith("set_") || name.StartsWith("Set")))
            {
                object value = args[0];
                string key = method.Name.StartsWith("set_") ? name : name.Substring(3);
                lock (answers)
                {
                    answers[key] = a => value;
                    answers["Get" + key] = a => value;
                    stored.Add(key);
                }
                return null;
            }

            return Empty(method, name, args);
        }

        private object Empty(MethodInfo method, string name, object[] args)
        {
            Type type = method.ReturnType;
            if (type == typeof(void))
                return null;
            if (type == typeof(string))
                return string.Empty;
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            // A host service reached without arguments, or a new object the host makes, is another stand-in;
            // a look-up by argument finds nothing.
            if (type.IsInterface && (args.Length == 0 || name.StartsWith("Create")))
            {
                lock (children)
                {
                    if (!children.TryGetValue(name, out var child) || name.StartsWith("Create"))
                        children[name] = child = Create(type);
                    return child;
                }
            }
            return null;
        }
    }
}
