// Stands in for the text editors' common base of DevExpress.Maui.Editors (DevExpress .NET MAUI
// controls, not served here): the members the pages set on TextEdit, PasswordEdit and
// MultilineEdit. Typing sets Text, which binds two-way.
namespace DevExpress.Maui.Editors;

/// <summary>
/// Holds the editors' settings without drawing an editor. The view has no content, so LabelText,
/// HelpText, ErrorText, HasError, the icons, Keyboard and ReturnType are only stored, unlike
/// DevExpress, whose editors draw a field with them.
/// </summary>
public enum CharacterCountOverflowMode { None, LimitInput }

public enum IconVisibility { Auto, Always, Never }

public abstract class TextEditBase : ContentView
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextEditBase), null, BindingMode.TwoWay, coerceValue: CoerceText);
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(TextEditBase));
    public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(TextEditBase));
    public static readonly BindableProperty HelpTextProperty = BindableProperty.Create(nameof(HelpText), typeof(string), typeof(TextEditBase));
    public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(TextEditBase));
    public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool), typeof(TextEditBase), false);
    public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(TextEditBase), Keyboard.Default);
    public static readonly BindableProperty MaskProperty = BindableProperty.Create(nameof(Mask), typeof(string), typeof(TextEditBase));
    public static readonly BindableProperty MaxCharacterCountProperty = BindableProperty.Create(nameof(MaxCharacterCount), typeof(int), typeof(TextEditBase), 0);
    public static readonly BindableProperty MaxCharacterCountOverflowModeProperty = BindableProperty.Create(nameof(MaxCharacterCountOverflowMode), typeof(CharacterCountOverflowMode), typeof(TextEditBase), CharacterCountOverflowMode.None);
    public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(TextEditBase), ReturnType.Default);
    public static readonly BindableProperty StartIconProperty = BindableProperty.Create(nameof(StartIcon), typeof(ImageSource), typeof(TextEditBase));
    public static readonly BindableProperty ClearIconVisibilityProperty = BindableProperty.Create(nameof(ClearIconVisibility), typeof(IconVisibility), typeof(TextEditBase), IconVisibility.Auto);
    public static readonly BindableProperty AffixIndentProperty = BindableProperty.Create(nameof(AffixIndent), typeof(double), typeof(TextEditBase), 0d);
    public static readonly BindableProperty TextHorizontalAlignmentProperty = BindableProperty.Create(nameof(TextHorizontalAlignment), typeof(TextAlignment), typeof(TextEditBase), TextAlignment.Start);

    /// <summary>
    /// With a Mask, Text holds only the digits typed for its '0' places (the other mask
    /// characters are literals shown around them), so "(809) 555-1234" under "(000) 000-0000"
    /// is "8095551234". With MaxCharacterCount above 0 and LimitInput, longer text is cut.
    /// </summary>
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
    public string PlaceholderText { get => (string)GetValue(PlaceholderTextProperty); set => SetValue(PlaceholderTextProperty, value); }
    public string HelpText { get => (string)GetValue(HelpTextProperty); set => SetValue(HelpTextProperty, value); }
    public string ErrorText { get => (string)GetValue(ErrorTextProperty); set => SetValue(ErrorTextProperty, value); }
    public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }
    public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
    public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
    public int MaxCharacterCount { get => (int)GetValue(MaxCharacterCountProperty); set => SetValue(MaxCharacterCountProperty, value); }
    public CharacterCountOverflowMode MaxCharacterCountOverflowMode { get => (CharacterCountOverflowMode)GetValue(MaxCharacterCountOverflowModeProperty); set => SetValue(MaxCharacterCountOverflowModeProperty, value); }
    public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
    public ImageSource StartIcon { get => (ImageSource)GetValue(StartIconProperty); set => SetValue(StartIconProperty, value); }
    public IconVisibility ClearIconVisibility { get => (IconVisibility)GetValue(ClearIconVisibilityProperty); set => SetValue(ClearIconVisibilityProperty, value); }
    public double AffixIndent { get => (double)GetValue(AffixIndentProperty); set => SetValue(AffixIndentProperty, value); }
    public TextAlignment TextHorizontalAlignment { get => (TextAlignment)GetValue(TextHorizontalAlignmentProperty); set => SetValue(TextHorizontalAlignmentProperty, value); }

    static object CoerceText(BindableObject bindable, object value)
    {
        var edit = (TextEditBase)bindable;
        if (value is not string text)
            return value;
        // Only the '0' places are counted and only digits are kept, with every other mask
        // character taken as a literal; DevExpress masks also have placeholders for other
        // characters, such as letters. Under "(000) 000-0000", typing "80955512345" gives
        // "8095551234", because the mask has ten '0' places.
        if (!string.IsNullOrEmpty(edit.Mask))
            text = new string(text.Where(char.IsDigit).Take(edit.Mask.Count(c => c == '0')).ToArray());
        if (edit.MaxCharacterCount > 0 && edit.MaxCharacterCountOverflowMode == CharacterCountOverflowMode.LimitInput && text.Length > edit.MaxCharacterCount)
            text = text[..edit.MaxCharacterCount];
        return text;
    }
}
