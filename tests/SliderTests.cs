/*
 * Creates a Java BrightnessSlider through JNI and uses it only through the C# AbstractSlider
 * binding. It checks the assembled color before and after inflation ends, and that calling a
 * method signature the Java class lacks raises Java's NoSuchMethodError.
 */
using System;
using Android.Runtime;
using Com.Telmelor.Colorpickerview.Sliders;
using Xunit;

namespace Tests
{
    public class SliderTests
    {
        static AbstractSlider JavaSlider(int color)
        {
            var handle = JNIEnv.CreateInstance("com/telmelor/colorpickerview/sliders/BrightnessSlider", "(I)V", new JValue(color));
            // TransferLocalRef gives the wrapper the local reference returned by CreateInstance,
            // so nothing else should release it.
            return Java.Lang.Object.GetObject<AbstractSlider>(handle, JniHandleOwnership.TransferLocalRef);
        }

        [Fact]
        public void AJavaSliderIsUsedThroughAbstractSlider()
        {
            var slider = JavaSlider(unchecked((int)0x803366CC));
            Assert.Equal(unchecked((int)0x80000000), slider.AssembleColor());
            slider.OnInflateFinished();
            Assert.Equal(unchecked((int)0x803366CC), slider.AssembleColor());
        }

        [Fact]
        public unsafe void AnIdTheJavaObjectLacksFailsAsJavaWould()
        {
            var slider = JavaSlider(0);
            Assert.Throws<Java.Lang.NoSuchMethodError>(() => slider.JniPeerMembers.InstanceMethods.InvokeAbstractVoidMethod("onInflateFinished.(I)V", slider, null));
        }
    }
}
