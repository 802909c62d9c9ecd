// Stands in for Expander of CommunityToolkit.Maui (not served here): a header that shows or hides
// its content; tapping the header toggles IsExpanded.
namespace CommunityToolkit.Maui.Views;

/// <summary>
/// Content always goes below the header and no event is raised on toggling, while the toolkit's
/// Expander can put it above through Direction and raises ExpandedChanged.
/// </summary>
[ContentProperty(nameof(Content))]
public class Expander : VerticalStackLayout
{
    public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: OnHeaderChanged);
    public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), propertyChanged: (bindable, _, _) => ((Expander)bindable).Arrange());
    public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
        propertyChanged: (bindable, _, _) => ((Expander)bindable).Arrange());

    readonly TapGestureRecognizer _headerTap = new();

    public Expander()
    {
        _headerTap.Tapped += (_, _) => IsExpanded = !IsExpanded;
    }

    public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
    public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

    static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var expander = (Expander)bindable;
        (oldValue as View)?.GestureRecognizers.Remove(expander._headerTap);
        (newValue as View)?.GestureRecognizers.Add(expander._headerTap);
        expander.Arrange();
    }

    /// <summary>
    /// The content is a child only while expanded.
    /// </summary>
    void Arrange()
    {
        Children.Clear();
        if (Header is not null)
            Children.Add(Header);
        if (IsExpanded && Content is not null)
            Children.Add(Content);
    }
}
