// Stand-in for the Java side of a concrete slider of com/telmelor/colorpickerview/sliders: it keeps
// a colour and a selector position from 0 (start) to 1 (end); its methods are reached only by their
// exact JNI ids.
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Colorpickerview.Sliders.JavaSide
{
    [Register("com/telmelor/colorpickerview/sliders/BrightnessSlider")]
    public class BrightnessSlider : JavaSideObject
    {
        const string AttributesNamespace = "http://schemas.android.com/apk/res-auto";
        int color;
        float selectorPosition;
        readonly Dictionary<string, JavaMethod> methods;

        [Register("<init>", "(I)V", "")]
        public unsafe BrightnessSlider(int color)
        {
            this.color = color;
            methods = new Dictionary<string, JavaMethod>
            {
                ["assembleColor.()I"] = args => AssembleColor(),
                ["onInflateFinished.()V"] = args => { selectorPosition = 1; return null; },
                ["getAttrs.(Landroid/util/AttributeSet;)V"] = args => { GetAttrs((Android.Util.IAttributeSet)JNIEnv.Resolve(args[0].l)); return null; },
                ["updatePaint.(Landroid/graphics/Paint;)V"] = args => { ((Android.Graphics.Paint)JNIEnv.Resolve(args[0].l)).Color = AssembleColor(); return null; },
            };
        }

        protected override IReadOnlyDictionary<string, JavaMethod> Methods => methods;

        /// <summary>The colour with its brightness scaled by the selector position; alpha kept.</summary>
        int AssembleColor()
        {
            int Scale(int shift) => (int)Math.Round(((color >> shift) & 0xFF) * selectorPosition) << shift;
            return (color & unchecked((int)0xFF000000)) | Scale(16) | Scale(8) | Scale(0);
        }

        void GetAttrs(Android.Util.IAttributeSet attrs)
        {
            if (attrs == null) return;
            color = attrs.GetAttributeIntValue(AttributesNamespace, "color", color);
            selectorPosition = attrs.GetAttributeFloatValue(AttributesNamespace, "selectorPosition", selectorPosition);
        }
    }
}
