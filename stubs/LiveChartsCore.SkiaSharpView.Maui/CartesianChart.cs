// Stands in for CartesianChart of LiveChartsCore.SkiaSharpView.Maui (not served here): a chart of
// bound series and axes. The drawing is done by the served LiveChartsCore.SkiaSharpView, which
// SaveImage uses to write the chart as a PNG.
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.SkiaSharpView.SKCharts;

namespace LiveChartsCore.SkiaSharpView.Maui;

public class CartesianChart : View
{
    public static readonly BindableProperty SeriesProperty = BindableProperty.Create(nameof(Series), typeof(IEnumerable<ISeries>), typeof(CartesianChart));
    public static readonly BindableProperty XAxesProperty = BindableProperty.Create(nameof(XAxes), typeof(IEnumerable<ICartesianAxis>), typeof(CartesianChart));
    public static readonly BindableProperty YAxesProperty = BindableProperty.Create(nameof(YAxes), typeof(IEnumerable<ICartesianAxis>), typeof(CartesianChart));

    public IEnumerable<ISeries> Series { get => (IEnumerable<ISeries>)GetValue(SeriesProperty); set => SetValue(SeriesProperty, value); }
    public IEnumerable<ICartesianAxis> XAxes { get => (IEnumerable<ICartesianAxis>)GetValue(XAxesProperty); set => SetValue(XAxesProperty, value); }
    public IEnumerable<ICartesianAxis> YAxes { get => (IEnumerable<ICartesianAxis>)GetValue(YAxesProperty); set => SetValue(YAxesProperty, value); }

    /// <summary>
    /// Draws the chart at its requested size (800 x 600 where none is requested) to a PNG file.
    /// </summary>
    public void SaveImage(string path)
    {
        var chart = new SKCartesianChart
        {
            Width = WidthRequest > 0 ? (int)WidthRequest : 800,
            Height = HeightRequest > 0 ? (int)HeightRequest : 600,
            Series = Series ?? [],
        };
        if (XAxes is not null)
            chart.XAxes = XAxes;
        if (YAxes is not null)
            chart.YAxes = YAxes;
        chart.SaveImage(path);
    }
}
