/*
 * Binds the Java abstract class com/telmelor/colorpickerview/sliders/AbstractSlider, a
 * FrameLayout, to C#. _members resolves JNI members by that class name. Each abstract method's
 * Register attribute gives the Java method name, its JNI signature and the connector name the
 * runtime looks up. Instances wrap existing Java objects through the handle constructor.
 */
using System;

namespace Com.Telmelor.Colorpickerview.Sliders
{
    /// <summary>
    /// Managed binding of the abstract Java class; a Java slider with no binding of its own is
    /// used through it, and AbstractSliderInvoker calls its methods on the Java object.
    /// </summary>
    [global::Android.Runtime.Register("com/telmelor/colorpickerview/sliders/AbstractSlider", DoNotGenerateAcw = true)]
    public abstract class AbstractSlider : global::Android.Widget.FrameLayout
    {
        /// <summary>
        /// Static and shared by every wrapper; the JNI name here must equal the one in the class's
        /// Register attribute.
        /// </summary>
        internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/telmelor/colorpickerview/sliders/AbstractSlider", typeof(AbstractSlider));

        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        protected override Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// transfer tells the wrapper what to do with the given JNI reference; the example caller
        /// passes TransferLocalRef.
        /// </summary>
        protected AbstractSlider(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register("assembleColor", "()I", "GetAssembleColorHandler")]
        public abstract int AssembleColor();

        [global::Android.Runtime.Register("getAttrs", "(Landroid/util/AttributeSet;)V", "GetGetAttrs_Landroid_util_AttributeSet_Handler")]
        protected abstract void GetAttrs(global::Android.Util.IAttributeSet p0);

        [global::Android.Runtime.Register("onInflateFinished", "()V", "GetOnInflateFinishedHandler")]
        public abstract void OnInflateFinished();

        [global::Android.Runtime.Register("updatePaint", "(Landroid/graphics/Paint;)V", "GetUpdatePaint_Landroid_graphics_Paint_Handler")]
        protected abstract void UpdatePaint(global::Android.Graphics.Paint p0);
    }
}
