// Stand-in for Microcharts and Microcharts.Droid: a chart is its entries; ChartView shows the
// chart's kind and its entries' value labels (a LineChart: label=value each).
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using SkiaSharp;

namespace Microcharts
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }

    public class ChartEntry
    {
        /// <summary>
        /// The value is dropped in this stub, unlike Microcharts, whose ChartEntry keeps it as
        /// Value.
        /// </summary>
        public ChartEntry(float value)
        {
        }

        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; }
        public SKColor TextColor { get; set; }
        public SKColor ValueLabelColor { get; set; }
    }

    public abstract class Chart
    {
        public IEnumerable<ChartEntry> Entries { get; set; }
        public SKColor BackgroundColor { get; set; }
        public SKColor LabelColor { get; set; }
        public float LabelTextSize { get; set; }
        public float MinValue { get; set; }
        public float MaxValue { get; set; }
        public float Margin { get; set; }
    }

    public class RadialGaugeChart : Chart
    {
    }

    public class LineChart : Chart
    {
        public float LineSize { get; set; }
        public Orientation ValueLabelOrientation { get; set; }
        public Orientation LabelOrientation { get; set; }
    }
}

namespace Microcharts.Droid
{
    public class ChartView : Android.Views.View
    {
        public ChartView(Context context) : base(context)
        {
        }

        public Chart Chart { get; set; }

        internal override string State => Chart == null ? "" : Chart.GetType().Name + " [" + string.Join(" ", Chart.Entries.Select(e => Chart is LineChart ? $"{e.Label}={e.ValueLabel}" : e.ValueLabel)) + "]";
    }
}
