// Stand-in for Mono.Android's Java.Lang.Object: every object of the stand-in's Java side has a
// handle in JNIEnv's table; a managed peer either is that Java object itself or wraps a Java object
// of a class that stubs/ stands in for.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
            Handle = JNIEnv.NewHandle(this);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public virtual JniPeerMembers JniPeerMembers => null;

        protected virtual Type ThresholdType => GetType();

        /// <summary>
        /// The managed peer of a Java object: the object itself where it was made in managed code,
        /// else a new T, or T's Invoker where T is abstract.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            if (JNIEnv.Resolve(handle) is T peer) return peer;
            var type = typeof(T).IsAbstract ? typeof(T).Assembly.GetType(typeof(T).FullName + "Invoker", true) : typeof(T);
            return (T)Activator.CreateInstance(type, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { handle, transfer }, null);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Thrown where a Java object has no method with the JNI id called.</summary>
    public class NoSuchMethodError : Exception
    {
        public NoSuchMethodError(string message) : base(message)
        {
        }
    }
}
