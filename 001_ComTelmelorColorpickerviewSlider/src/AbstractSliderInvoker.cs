/*
 * Lets managed code call a Java object known only as the abstract slider base, with each abstract
 * member forwarding through JNI to the Java method of the same name and signature. Every call
 * resolves through the shared static _members table, bound to the Java class name, and passes
 * object arguments as their JNI handles.
 */
using System;

namespace Com.Telmelor.Colorpickerview.Sliders
{
    [global::Android.Runtime.Register("com/telmelor/colorpickerview/sliders/AbstractSlider", DoNotGenerateAcw = true)]
    internal class AbstractSliderInvoker : AbstractSlider
    {
        /// <summary>
        /// Wraps an existing Java reference; transfer says whether this wrapper takes ownership of
        /// that handle.
        /// </summary>
        public AbstractSliderInvoker(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// Points type checks at the same peer type that _members was built for.
        /// </summary>
        protected override Type ThresholdType => _members.ManagedPeerType;

        [global::Android.Runtime.Register("assembleColor", "()I", "GetAssembleColorHandler")]
        public override unsafe int AssembleColor()
        {
            // The id joins the Java method name and its JNI signature; "()I" means no arguments
            // and an int result.
            const string __id = "assembleColor.()I";
            return _members.InstanceMethods.InvokeAbstractInt32Method(__id, this, null);
        }

        [global::Android.Runtime.Register("getAttrs", "(Landroid/util/AttributeSet;)V", "GetGetAttrs_Landroid_util_AttributeSet_Handler")]
        protected override unsafe void GetAttrs(global::Android.Util.IAttributeSet p0)
        {
            const string __id = "getAttrs.(Landroid/util/AttributeSet;)V";

            // One stack slot per Java parameter, valid only for this call.
            var __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            // A null p0 becomes a zero handle, so Java receives null; a non-null p0 must be a
            // Java.Lang.Object or the cast throws.
            __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, __args);
        }

        [global::Android.Runtime.Register("onInflateFinished", "()V", "GetOnInflateFinishedHandler")]
        public override unsafe void OnInflateFinished()
        {
            const string __id = "onInflateFinished.()V";
            _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, null);
        }

        [global::Android.Runtime.Register("updatePaint", "(Landroid/graphics/Paint;)V", "GetUpdatePaint_Landroid_graphics_Paint_Handler")]
        protected override unsafe void UpdatePaint(global::Android.Graphics.Paint p0)
        {
            const string __id = "updatePaint.(Landroid/graphics/Paint;)V";

            var __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, __args);
        }

        /// <summary>
        /// Hides the base table so lookups bind to this type.
        /// </summary>
        internal static new readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/telmelor/colorpickerview/sliders/AbstractSlider", typeof(AbstractSliderInvoker));
    }
}
