// Stand-in for Java.Interop and Android.Runtime's JNI part: the table of Java objects by handle,
// JNIEnv.CreateInstance for the Java classes that stubs/ stands in for, and instance-method calls
// dispatched by the exact JNI id (name.signature).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Java.Interop;

namespace Java.Interop
{
    public struct JniArgumentValue
    {
        public readonly IntPtr l;

        public JniArgumentValue(IntPtr value) { l = value; }
    }

    public unsafe delegate object JavaMethod(JniArgumentValue* args);

    /// <summary>
    /// An object of a Java class that stubs/ stands in for: its methods by JNI id, as Java
    /// finds them.
    /// </summary>
    public abstract class JavaSideObject
    {
        protected abstract IReadOnlyDictionary<string, JavaMethod> Methods { get; }

        internal unsafe object Invoke(string id, JniArgumentValue* args)
        {
            if (!Methods.TryGetValue(id, out var method))
                throw new Java.Lang.NoSuchMethodError($"no method {id} in {GetType().GetCustomAttribute<Android.Runtime.RegisterAttribute>()?.Name}");
            return method(args);
        }
    }

    public class JniPeerMembers
    {
        /// <summary>
        /// The JNI type name is ignored in this stub, unlike Java.Interop, which keeps it as
        /// JniPeerTypeName.
        /// </summary>
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods();
        }

        public Type ManagedPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        public sealed class JniInstanceMethods
        {
            /// <summary>
            /// This stub makes no JNI call through a method id: it looks the encoded member up in
            /// the JavaSideObject's managed table and throws NoSuchMethodError where the member is
            /// missing.
            /// </summary>
            public unsafe int InvokeAbstractInt32Method(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters)
            {
                return (int)Target(self).Invoke(encodedMember, parameters);
            }

            public unsafe void InvokeAbstractVoidMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters)
            {
                Target(self).Invoke(encodedMember, parameters);
            }

            static JavaSideObject Target(Java.Lang.Object self)
            {
                return Android.Runtime.JNIEnv.Resolve(self.Handle) as JavaSideObject
                    ?? throw new Java.Lang.NoSuchMethodError($"{self.GetType().Name} has no Java object behind it");
            }
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }

        /// <summary>
        /// The connector is dropped here, while Mono.Android's RegisterAttribute keeps it as
        /// Connector.
        /// </summary>
        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
            Signature = signature;
        }

        public string Name { get; }
        public string Signature { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public struct JValue
    {
        public readonly int i;

        public JValue(int value) { i = value; }
    }

    public static class JNIEnv
    {
        static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
        static long lastHandle;

        internal static IntPtr NewHandle(object javaObject)
        {
            lock (objects)
            {
                var handle = new IntPtr(++lastHandle);
                objects[handle] = javaObject;
                return handle;
            }
        }

        /// <summary>The Java object behind a handle; null for IntPtr.Zero.</summary>
        public static object Resolve(IntPtr handle)
        {
            lock (objects) return objects.TryGetValue(handle, out var o) ? o : null;
        }

        /// <summary>
        /// Creates an object of the Java class stubs/ stands in for, by its JNI name and the
        /// constructor's signature; gives its handle.
        /// </summary>
        public static IntPtr CreateInstance(string jniClassName, string signature, params JValue[] constructorParameters)
        {
            // The class is found by scanning this assembly for a JavaSideObject with that Register
            // name, not through JNI.
            var type = typeof(JNIEnv).Assembly.GetTypes().FirstOrDefault(t => typeof(JavaSideObject).IsAssignableFrom(t) && t.GetCustomAttribute<RegisterAttribute>()?.Name == jniClassName)
                ?? throw new Java.Lang.NoSuchMethodError($"no class {jniClassName}");
            var ctor = type.GetConstructors().FirstOrDefault(c => c.GetCustomAttribute<RegisterAttribute>()?.Signature == signature)
                ?? throw new Java.Lang.NoSuchMethodError($"no constructor {signature} in {jniClassName}");
            return NewHandle(ctor.Invoke(constructorParameters.Select(p => (object)p.i).ToArray()));
        }
    }
}
