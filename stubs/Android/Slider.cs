// Stand-in for the parts of Mono.Android that the slider binding (001) uses beside the views.
namespace Android.Util
{
    public interface IAttributeSet
    {
        int GetAttributeIntValue(string namespace_, string attribute, int defaultValue);

        float GetAttributeFloatValue(string namespace_, string attribute, float defaultValue);
    }
}

namespace Android.Graphics
{
    public class Paint : Java.Lang.Object
    {
        /// <summary>The colour, ARGB.</summary>
        public int Color { get; set; }
    }
}
