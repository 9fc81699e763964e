using System.Windows.Input;
using Microsoft.Maui.Controls.Internals;

namespace VorbestellAPP.Views;

/// <summary>
/// A day of the order calendar (CreateCalendarPage): week, date, the day's text as a button and
/// the order/cancel deadlines. A tap runs DayBestellPageCommand with the day's Xurl.
/// </summary>
public partial class DaylyDayView : DayViewBase
{
    /// <summary>
    /// The week label formats this as "KW {0}", so 23 shows as "KW 23". The default of 0 shows "KW
    /// 0" until a value is bound.
    /// </summary>
    public static readonly BindableProperty WeekOfYearProperty = Create<DaylyDayView, int>(nameof(WeekOfYear));
    public static readonly BindableProperty ClosinggroupProperty = Create<DaylyDayView, string>(nameof(Closinggroup));
    public static readonly BindableProperty ClosingdetailProperty = Create<DaylyDayView, string>(nameof(Closingdetail));
    /// <summary>
    /// Bound as the Source of the small image button beside the day text.
    /// </summary>
    public static readonly BindableProperty ButtonImgSourceProperty = Create<DaylyDayView, ImageSource>(nameof(ButtonImgSource));
    /// <summary>
    /// Bound as the text of the wide button, which wraps words and shares the view's font size,
    /// family and colour.
    /// </summary>
    public static readonly BindableProperty ButtonTextProperty = Create<DaylyDayView, string>(nameof(ButtonText));
    /// <summary>
    /// Shows the order-deadline icon when the new value is non-empty and hides it when the value is
    /// null or "", so "10:00" shows it and "" hides it. The pattern match skips the update while
    /// IBestellschluss is still null, which is the case before InitializeComponent has stored it.
    /// </summary>
    public static readonly BindableProperty Display_OrderProperty = Create<DaylyDayView, string>(nameof(Display_Order), null!, (b, o, n) => { if (((DaylyDayView)b).IBestellschluss is { } i) i.IsVisible = !string.IsNullOrEmpty((string)n); });
    /// <summary>
    /// Same rule as Display_Order, applied to the cancel-deadline icon IStornoschluss.
    /// </summary>
    public static readonly BindableProperty Display_CancelProperty = Create<DaylyDayView, string>(nameof(Display_Cancel), null!, (b, o, n) => { if (((DaylyDayView)b).IStornoschluss is { } i) i.IsVisible = !string.IsNullOrEmpty((string)n); });
    public static readonly BindableProperty XurlProperty = Create<DaylyDayView, string>(nameof(Xurl));
    /// <summary>
    /// Five elements bind to this command by FindAncestor: the view itself, the outer frame, the
    /// day frame, the image button and the text button. While it is null, a tap runs nothing.
    /// </summary>
    public static readonly BindableProperty DayBestellPageCommandProperty = Create<DaylyDayView, ICommand>(nameof(DayBestellPageCommand));
    /// <summary>
    /// Only the week label binds this, so it sizes independently of FontSize; it defaults to 10.
    /// </summary>
    public static readonly BindableProperty FontSizeKWProperty = Create<DaylyDayView, double>(nameof(FontSizeKW), 10d);
    /// <summary>
    /// From here on, each property is forwarded one-to-one to the day label XDay through a binding
    /// of the same name.
    /// </summary>
    public static readonly BindableProperty HorizontalTextAlignmentProperty = Create<DaylyDayView, TextAlignment>(nameof(HorizontalTextAlignment));
    public static readonly BindableProperty VerticalTextAlignmentProperty = Create<DaylyDayView, TextAlignment>(nameof(VerticalTextAlignment));
    public static readonly BindableProperty CharacterSpacingProperty = Create<DaylyDayView, double>(nameof(CharacterSpacing));
    public static readonly BindableProperty FontAttributesProperty = Create<DaylyDayView, FontAttributes>(nameof(FontAttributes));
    /// <summary>
    /// A Label shows FormattedText instead of Text whenever FormattedText is set, so setting it
    /// overrides the plain day text.
    /// </summary>
    public static readonly BindableProperty FormattedTextProperty = Create<DaylyDayView, FormattedString>(nameof(FormattedText));
    /// <summary>
    /// The defaults here match a Label's own defaults, so an unset property leaves XDay looking
    /// like a plain Label.
    /// </summary>
    public static readonly BindableProperty LineBreakModeProperty = Create<DaylyDayView, LineBreakMode>(nameof(LineBreakMode), LineBreakMode.WordWrap);
    /// <summary>
    /// In MAUI, -1 means the platform's default line height.
    /// </summary>
    public static readonly BindableProperty LineHeightProperty = Create<DaylyDayView, double>(nameof(LineHeight), -1d);
    /// <summary>
    /// In MAUI, -1 means no line limit.
    /// </summary>
    public static readonly BindableProperty MaxLinesProperty = Create<DaylyDayView, int>(nameof(MaxLines), -1);
    public static readonly BindableProperty TextDecorationsProperty = Create<DaylyDayView, TextDecorations>(nameof(TextDecorations));
    public static readonly BindableProperty TextTransformProperty = Create<DaylyDayView, TextTransform>(nameof(TextTransform));
    public static readonly BindableProperty TextTypeProperty = Create<DaylyDayView, TextType>(nameof(TextType), TextType.Text);

    public int WeekOfYear { get => (int)GetValue(WeekOfYearProperty); set => SetValue(WeekOfYearProperty, value); }
    public string Closinggroup { get => (string)GetValue(ClosinggroupProperty); set => SetValue(ClosinggroupProperty, value); }
    public string Closingdetail { get => (string)GetValue(ClosingdetailProperty); set => SetValue(ClosingdetailProperty, value); }
    public ImageSource ButtonImgSource { get => (ImageSource)GetValue(ButtonImgSourceProperty); set => SetValue(ButtonImgSourceProperty, value); }
    public string ButtonText { get => (string)GetValue(ButtonTextProperty); set => SetValue(ButtonTextProperty, value); }
    /// <summary>Order deadline; its icon shows only while it is set (likewise Display_Cancel).</summary>
    public string Display_Order { get => (string)GetValue(Display_OrderProperty); set => SetValue(Display_OrderProperty, value); }
    public string Display_Cancel { get => (string)GetValue(Display_CancelProperty); set => SetValue(Display_CancelProperty, value); }
    /// <summary>The day's order page, the parameter of DayBestellPageCommand.</summary>
    public string Xurl { get => (string)GetValue(XurlProperty); set => SetValue(XurlProperty, value); }
    public ICommand DayBestellPageCommand { get => (ICommand)GetValue(DayBestellPageCommandProperty); set => SetValue(DayBestellPageCommandProperty, value); }
    public double FontSizeKW { get => (double)GetValue(FontSizeKWProperty); set => SetValue(FontSizeKWProperty, value); }
    public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
    public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
    public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
    public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
    public FormattedString FormattedText { get => (FormattedString)GetValue(FormattedTextProperty); set => SetValue(FormattedTextProperty, value); }
    public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
    public double LineHeight { get => (double)GetValue(LineHeightProperty); set => SetValue(LineHeightProperty, value); }
    public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
    public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
    public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
    public TextType TextType { get => (TextType)GetValue(TextTypeProperty); set => SetValue(TextTypeProperty, value); }

    // The named elements (x:Name), set by InitializeComponent.
    DaylyDayView DaylyDayView_Unique;
    /// <summary>
    /// These are assigned once, in creation order, inside InitializeComponent and are not
    /// reassigned afterwards.
    /// </summary>
    Label KalWoche, XDay, Bestellschluss, Stornoschluss;
    ImageButton IMenueBut;
    Button MenueBut;
    Frame FrDay;
    /// <summary>
    /// Both images start hidden, and only the Display_Order and Display_Cancel callbacks change
    /// their visibility.
    /// </summary>
    Image IBestellschluss, IStornoschluss;

    /// <summary>
    /// Builds the whole visual tree in code. Property values applied after this point reach the
    /// children through their bindings.
    /// </summary>
    public DaylyDayView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Formats the date as an abbreviated weekday name followed by a two-digit day, a two-digit
    /// month and a four-digit year, joined by dots. The weekday name comes from the current
    /// culture.
    /// </summary>
    protected override string DateText(DateTime date) => date.ToString("ddd dd.MM.yyyy");

    /// <summary>
    /// Builds the card in code; every child binds back to this view and taps run
    /// DayBestellPageCommand with Xurl.
    /// </summary>
    private void InitializeComponent()
    {
        WidthRequest = new OnIdiom<double> { Phone = 350, Tablet = 630 };
        Opacity = 0.9;

        // Fügt einen TapGestureRecognizer hinzu, um auf den Tap zu reagieren
        var tapGesture = new TapGestureRecognizer();
        tapGesture.NumberOfTapsRequired = 1; // Legt fest, dass ein Tap ausreicht
        tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Xurl", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DaylyDayView))));
        tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DayBestellPageCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DaylyDayView))));
        this.GestureRecognizers.Add(tapGesture);

        var borderView = new Frame();
        borderView.Margin = 2;
        borderView.Padding = new Thickness(2, 2, 2, 2); // Innenabstand



        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("DaylyDayView_Unique", this);
        StyleId ??= "DaylyDayView_Unique";
        DaylyDayView_Unique = this;
        borderView.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        borderView.SetBinding(Microsoft.Maui.Controls.Frame.BorderColorProperty, new Binding("DayBorderColor", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        borderView.CornerRadius = 0;


        var tapGesture2 = new TapGestureRecognizer();
        tapGesture2.NumberOfTapsRequired = 1; // Legt fest, dass ein Tap ausreicht
        tapGesture2.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Xurl", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DaylyDayView))));
        tapGesture2.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DayBestellPageCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DaylyDayView))));
        borderView.GestureRecognizers.Add(tapGesture2);


        var ImgKW_V_Grid = new VerticalStackLayout();
        ImgKW_V_Grid.BackgroundColor = Colors.Transparent;

        var label_KW = new Label() { Text = "", Opacity = 1 };
        label_KW.SetBinding(Label.TextProperty, new Binding("WeekOfYear", stringFormat: "KW {0}", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        label_KW.BackgroundColor = Colors.White;
        label_KW.SetBinding(Label.FontSizeProperty, new Binding("FontSizeKW", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        label_KW.SetBinding(Label.FontFamilyProperty, new Binding("FontFamily", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        label_KW.IsVisible = true;
        label_KW.Margin = new Thickness(3, 3, 0, 0);
        ImgKW_V_Grid.Children.Add(label_KW);
        nameScope.RegisterName("KalWoche", label_KW);
        label_KW.StyleId ??= "KalWoche";
        KalWoche = label_KW;


        var fr_day = new Frame() { Padding = 0, Margin = 0, HasShadow = false, IsVisible = true, BorderColor = Colors.Transparent };
        fr_day.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));

        var tapGesture3 = new TapGestureRecognizer();
        tapGesture3.NumberOfTapsRequired = 1; // Legt fest, dass ein Tap ausreicht
        tapGesture3.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Xurl", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DaylyDayView))));
        tapGesture3.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DayBestellPageCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DaylyDayView))));
        fr_day.GestureRecognizers.Add(tapGesture3);

        var DayMenue_H_Grid = new HorizontalStackLayout();
        DayMenue_H_Grid.BackgroundColor = Colors.Transparent;
        DayMenue_H_Grid.HorizontalOptions = LayoutOptions.Start;
        DayMenue_H_Grid.Padding = 0;
        DayMenue_H_Grid.Margin = new Thickness(0);
        DayMenue_H_Grid.HeightRequest = new OnIdiom<double> { Phone = 60, Tablet = 75 };

        var x_day = new Label() { Text = "", Opacity = 1, };
        x_day.SetBinding(Label.CharacterSpacingProperty, new Binding("CharacterSpacing", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.FontAttributesProperty, new Binding("FontAttributes", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.FontFamilyProperty, new Binding("FontFamily", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.FontSizeProperty, new Binding("FontSize", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.FormattedTextProperty, new Binding("FormattedText", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("HorizontalTextAlignment", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.LineBreakModeProperty, new Binding("LineBreakMode", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.LineHeightProperty, new Binding("LineHeight", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.MaxLinesProperty, new Binding("MaxLines", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.TextProperty, new Binding("Text", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.TextColorProperty, new Binding("TextColor", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.TextDecorationsProperty, new Binding("TextDecorations", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.TextTransformProperty, new Binding("TextTransform", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.TextTypeProperty, new Binding("TextType", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.SetBinding(Label.VerticalTextAlignmentProperty, new Binding("VerticalTextAlignment", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        x_day.BackgroundColor = Colors.Transparent;
        x_day.WidthRequest = new OnIdiom<double> { Phone = 125, Tablet = 150 };
        x_day.VerticalOptions = LayoutOptions.Center;
        DayMenue_H_Grid.Children.Add(x_day);
        nameScope.RegisterName("XDay", x_day);
        x_day.StyleId ??= "XDay";
        XDay = x_day;


        var imageButtonIMenu = new ImageButton();
        imageButtonIMenu.SetBinding(ImageButton.SourceProperty, new Binding("ButtonImgSource", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        imageButtonIMenu.Scale = 0.5;
        imageButtonIMenu.WidthRequest = new OnIdiom<double> { Phone = 40, Tablet = 150 };
        imageButtonIMenu.BackgroundColor = Colors.Transparent;
        imageButtonIMenu.BorderColor = Colors.DarkRed;

        imageButtonIMenu.SetBinding(ImageButton.CommandParameterProperty, new Binding("Xurl", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DaylyDayView))));
        imageButtonIMenu.SetBinding(ImageButton.CommandProperty, new Binding("DayBestellPageCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DaylyDayView))));
        DayMenue_H_Grid.Children.Add(imageButtonIMenu);
        nameScope.RegisterName("IMenueBut", imageButtonIMenu);
        imageButtonIMenu.StyleId ??= "IMenueBut";
        IMenueBut = imageButtonIMenu;


        var buttonMenu = new Button { };
        buttonMenu.SetBinding(Button.TextProperty, new Binding("ButtonText", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        buttonMenu.SetBinding(Button.FontSizeProperty, new Binding("FontSize", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        buttonMenu.SetBinding(Button.FontFamilyProperty, new Binding("FontFamily", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        buttonMenu.SetBinding(Button.TextColorProperty, new Binding("TextColor", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        buttonMenu.BackgroundColor = Colors.Transparent;
        buttonMenu.WidthRequest = new OnIdiom<double> { Phone = 130, Tablet = 345 };
        buttonMenu.BorderColor = Colors.WhiteSmoke;
        buttonMenu.BorderWidth = 0;
        buttonMenu.LineBreakMode = LineBreakMode.WordWrap;
        buttonMenu.Padding = 0;
        buttonMenu.HorizontalOptions = LayoutOptions.FillAndExpand;
        buttonMenu.VerticalOptions = LayoutOptions.CenterAndExpand;
        buttonMenu.SetBinding(Button.CommandParameterProperty, new Binding("Xurl", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DaylyDayView))));
        buttonMenu.SetBinding(Button.CommandProperty, new Binding("DayBestellPageCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DaylyDayView))));
        DayMenue_H_Grid.Children.Add(buttonMenu);
        nameScope.RegisterName("MenueBut", buttonMenu);
        buttonMenu.StyleId ??= "MenueBut";
        MenueBut = buttonMenu;


        fr_day.Content = DayMenue_H_Grid;
        ImgKW_V_Grid.Children.Add(fr_day);
        nameScope.RegisterName("FrDay", fr_day);
        fr_day.StyleId ??= "FrDay";
        FrDay = fr_day;



        var ImaAndLabelGrid = new HorizontalStackLayout();
        ImaAndLabelGrid.Margin = new Thickness(3, 0, 0, 0);
        ImaAndLabelGrid.HeightRequest = 15;
        ImaAndLabelGrid.Spacing = 6;


        var image_Bestellschluss = new Image { Source = ImageSource.FromFile("bestellschluss.png"), IsVisible = false };
        ImaAndLabelGrid.Children.Add(image_Bestellschluss);
        nameScope.RegisterName("IBestellschluss", image_Bestellschluss);
        image_Bestellschluss.StyleId ??= "IBestellschluss";
        IBestellschluss = image_Bestellschluss;


        var label_Bestellschluss = new Label { BackgroundColor = Colors.White, FontSize = 12 };
        label_Bestellschluss.SetBinding(Label.TextProperty, new Binding("Display_Order", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        label_Bestellschluss.SetBinding(Label.FontFamilyProperty, new Binding("FontFamily", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        label_Bestellschluss.IsVisible = true;
        ImaAndLabelGrid.Children.Add(label_Bestellschluss);
        nameScope.RegisterName("Bestellschluss", label_Bestellschluss);
        label_Bestellschluss.StyleId ??= "Bestellschluss";
        Bestellschluss = label_Bestellschluss;


        var image_Storno = new Image { Source = ImageSource.FromFile("stornoschluss.png"), IsVisible = false };
        ImaAndLabelGrid.Children.Add(image_Storno);
        nameScope.RegisterName("IStornoschluss", image_Storno);
        image_Storno.StyleId ??= "IStornoschluss";
        IStornoschluss = image_Storno;


        var label_Storno = new Label { BackgroundColor = Colors.White, FontSize = 12 };
        label_Storno.SetBinding(Label.TextProperty, new Binding("Display_Cancel", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        label_Storno.SetBinding(Label.FontFamilyProperty, new Binding("FontFamily", source: this.FindByName<DaylyDayView>("DaylyDayView_Unique")));
        label_Storno.IsVisible = true;
        ImaAndLabelGrid.Children.Add(label_Storno);
        nameScope.RegisterName("Stornoschluss", label_Storno);
        label_Storno.StyleId ??= "Stornoschluss";
        Stornoschluss = label_Storno;




        ImgKW_V_Grid.Children.Add(ImaAndLabelGrid);

        borderView.Content = ImgKW_V_Grid;
        Content = borderView;
    }
}
