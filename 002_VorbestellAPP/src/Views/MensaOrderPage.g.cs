using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using VorbestellAPP.Resources;
using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;

namespace VorbestellAPP.Views
{
    public partial class MensaOrderPage
    {
        [MemberNotNull("This")]
        [MemberNotNull("wrapLayout")]
        [MemberNotNull("BackButton")]
        [MemberNotNull("CloseButton")]
        [MemberNotNull("StLFQRCode")]
        [MemberNotNull("FQRCode")]
        [MemberNotNull("slErklaerung")]
        [MemberNotNull("lErklaerung")]
        [MemberNotNull("newTimespan")]
        [MemberNotNull("lCustomername")]
        [MemberNotNull("BarcodeImageView")]
        [MemberNotNull("lZahlbetrag")]
        [MemberNotNull("UserNameRV")]
        [MemberNotNull("UserNameCV")]
        [MemberNotNull("UserDT")]
        private void InitializeComponent()
        {
            var pageScope = (Microsoft.Maui.Controls.Internals.NameScope)(Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new Microsoft.Maui.Controls.Internals.NameScope());
            Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, pageScope);
            Microsoft.Maui.Controls.Internals.INameScope names = pageScope;
            names.RegisterName("This", this);
            if (StyleId == null)
                StyleId = "This";

            var templateScopes = new Microsoft.Maui.Controls.Internals.NameScope[31];
            for (var i = 0; i < templateScopes.Length; i++)
                templateScopes[i] = new Microsoft.Maui.Controls.Internals.NameScope();

            void Register(string name, Element element)
            {
                names.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            wrapLayout = new StackLayout();
            var headerGrid = new Grid();
            BackButton = new ImageButton();
            var logoFrame = new Frame();
            var logoImage = new Image();
            CloseButton = new ImageButton();
            var titleFrame = new Frame();
            var titleLabel = new Label();
            StLFQRCode = new VerticalStackLayout();
            FQRCode = new Frame();
            slErklaerung = new VerticalStackLayout();
            lErklaerung = new Label();
            var passFrame = new Frame();
            var passGrid = new Grid();
            var expiryLabel = new Label();
            newTimespan = new Button();
            lCustomername = new Label();
            BarcodeImageView = new BarcodeGeneratorView();
            lZahlbetrag = new Label();
            UserNameRV = new RefreshView();
            UserNameCV = new CollectionView();
            UserDT = new DataTemplate();

            Register("wrapLayout", wrapLayout);
            Register("BackButton", BackButton);
            Register("CloseButton", CloseButton);
            Register("StLFQRCode", StLFQRCode);
            Register("FQRCode", FQRCode);
            Register("slErklaerung", slErklaerung);
            Register("lErklaerung", lErklaerung);
            Register("newTimespan", newTimespan);
            Register("lCustomername", lCustomername);
            Register("BarcodeImageView", BarcodeImageView);
            Register("lZahlbetrag", lZahlbetrag);
            Register("UserNameRV", UserNameRV);
            Register("UserNameCV", UserNameCV);
            names.RegisterName("UserDT", UserDT);

            This = this;

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.MergedDictionaries.Add(new ResourceDictionary());
            resources.MergedDictionaries.Add(new VorbestellAPP.Themes.LightTheme());

            resources.Add(new Style(typeof(ImageButton))
            {
                Class = "Ausweis",
                Setters =
                {
                    new Setter { Property = ImageButton.BorderColorProperty, Value = App.RennoLioGruen },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = App.RennoLioGruen },
                    new Setter { Property = ImageButton.BorderWidthProperty, Value = 0.5 },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                }
            });

            resources.Add(new Style(typeof(Button))
            {
                Class = "Timespan",
                Setters =
                {
                    new Setter { Property = Button.BorderColorProperty, Value = Colors.Black },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = App.RennoLioGruen },
                    new Setter { Property = Button.TextColorProperty, Value = Colors.White },
                    new Setter { Property = Button.BorderWidthProperty, Value = 0.5 },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                }
            });

            resources.Add(new Style(typeof(MyButtonClass))
            {
                Class = "Papierkorb",
                Setters =
                {
                    new Setter { Property = Button.BorderColorProperty, Value = Colors.Red },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Red },
                    new Setter { Property = Button.TextColorProperty, Value = Colors.White },
                    new Setter { Property = Button.BorderWidthProperty, Value = 0.5 },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 70d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 70d },
                }
            });

            resources.Add(new Style(typeof(Frame))
            {
                Class = "FrImgButtonStyle",
                Setters =
                {
                    new Setter { Property = Frame.CornerRadiusProperty, Value = 10f },
                    new Setter { Property = Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, Value = new Thickness(0d) },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.85 },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 107d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 85d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.WhiteSmoke },
                    new Setter { Property = Frame.BorderColorProperty, Value = Colors.Transparent },
                }
            });

            resources.Add(new Style(typeof(Label))
            {
                Class = "LaImgStyle",
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Colors.Black },
                    new Setter { Property = Label.FontSizeProperty, Value = 12d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.9 },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = -1d },
                    new Setter { Property = Label.FontFamilyProperty, Value = "Nexa_Light" },
                }
            });

            resources.Add(new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 8d },
                }
            });

            SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            if (Resources.TryGetValue("Page", out var pageStyle) || Application.Current?.Resources.TryGetValue("Page", out pageStyle) == true)
                Style = pageStyle as Style;

            this.SetBinding(Page.BackgroundImageSourceProperty, "BackgroundImage");
            Visual = App.AppDesign;
            Shell.SetNavBarIsVisible(this, false);

            var backButtonBehavior = new BackButtonBehavior();
            backButtonBehavior.SetValue(BackButtonBehavior.IsEnabledProperty, false);
            backButtonBehavior.SetValue(BackButtonBehavior.IsVisibleProperty, false);
            Shell.SetBackButtonBehavior(this, backButtonBehavior);

            wrapLayout.Spacing = 0d;
            wrapLayout.Margin = new Thickness(0d);
            wrapLayout.Padding = new Thickness(0d);
            wrapLayout.IsVisible = true;

            headerGrid.BackgroundColor = Colors.Transparent;
            headerGrid.ColumnSpacing = 0d;
            headerGrid.Margin = new Thickness(0d, 15d, 0d, 0d);
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45d) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

            Grid.SetRow(BackButton, 0);
            Grid.SetColumn(BackButton, 0);
            BackButton.Source = ImageSource.FromFile("dotts_bl.png");
            BackButton.IsEnabled = true;
            BackButton.IsVisible = true;
            BackButton.Scale = 0.9;
            BackButton.StyleClass = new List<string> { "ImageButtonStyle", "Dotts" };
            BackButton.SetBinding(ImageButton.CommandProperty, "GoToMainCommand");
            BackButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            headerGrid.Children.Add(BackButton);

            Grid.SetRow(logoFrame, 0);
            Grid.SetColumn(logoFrame, 1);
            logoFrame.BackgroundColor = Colors.White;
            logoFrame.Opacity = 0.7;
            logoFrame.CornerRadius = 20f;
            logoFrame.WidthRequest = 250d;
            logoFrame.Margin = new Thickness(0d);
            logoFrame.HorizontalOptions = LayoutOptions.Center;
            logoImage.Source = ImageSource.FromFile("lunchtime.png");
            logoImage.HorizontalOptions = LayoutOptions.Center;
            logoImage.SetBinding(VisualElement.ScaleProperty, "ImgScale");
            logoFrame.Content = logoImage;
            headerGrid.Children.Add(logoFrame);

            Grid.SetRow(CloseButton, 0);
            Grid.SetColumn(CloseButton, 2);
            CloseButton.Source = ImageSource.FromFile("close_bl.png");
            CloseButton.IsEnabled = true;
            CloseButton.SetBinding(VisualElement.IsVisibleProperty, "Schalter_Off");
            CloseButton.StyleClass = new List<string> { "ImageButtonStyle", "Close" };
            CloseButton.Scale = 0.9;
            CloseButton.SetBinding(ImageButton.CommandProperty, "GoBackCommand");
            CloseButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            headerGrid.Children.Add(CloseButton);
            wrapLayout.Children.Add(headerGrid);

            titleFrame.StyleClass = new List<string> { "Ueb1" };
            titleFrame.SetBinding(VisualElement.WidthRequestProperty, "UebWR");
            titleLabel.SetBinding(Label.TextProperty, "Ueberschrift");
            titleLabel.TextColor = Colors.Black;
            titleLabel.BackgroundColor = Colors.White;
            titleLabel.SetBinding(Label.FontSizeProperty, "FZUeb1");
            titleLabel.FontFamily = "Nexa_Bold";
            titleLabel.VerticalOptions = LayoutOptions.Center;
            titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            titleLabel.Opacity = 0.8;
            titleLabel.Margin = new Thickness(0d);
            titleFrame.Content = titleLabel;
            wrapLayout.Children.Add(titleFrame);

            StLFQRCode.SetBinding(VisualElement.IsVisibleProperty, "Schalter_Off");

            FQRCode.HasShadow = false;
            FQRCode.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0d, 0d, 0d, 0d));
            FQRCode.Margin = new Thickness(0d, 25d, 0d, 0d);
            FQRCode.HeightRequest = 80d;
            slErklaerung.Spacing = 0d;
            slErklaerung.VerticalOptions = LayoutOptions.Center;
            lErklaerung.FontAttributes = FontAttributes.Italic;
            lErklaerung.TextColor = Colors.White;
            lErklaerung.SetBinding(Label.FontSizeProperty, "FZErklaerung");
            lErklaerung.FontFamily = "Nexa_Light";
            lErklaerung.Text = VorbestellAPPRes.mensa_erklaer1;
            lErklaerung.LineBreakMode = LineBreakMode.WordWrap;
            slErklaerung.Children.Add(lErklaerung);
            FQRCode.Content = slErklaerung;
            StLFQRCode.Children.Add(FQRCode);

            passFrame.BackgroundColor = Colors.WhiteSmoke;
            passFrame.SetBinding(VisualElement.WidthRequestProperty, "WidthAusweis");
            passFrame.HeightRequest = 600d;

            var timespanRow = new RowDefinition();
            timespanRow.SetBinding(RowDefinition.HeightProperty, "HeightTimespanBT");
            passGrid.RowDefinitions.Add(timespanRow);
            passGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40d) });
            var qrCodeRow = new RowDefinition();
            qrCodeRow.SetBinding(RowDefinition.HeightProperty, "HeightFQR");
            passGrid.RowDefinitions.Add(qrCodeRow);
            passGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30d) });
            passGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d, GridUnitType.Star) });
            passGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            expiryLabel.SetBinding(Label.TextProperty, "Ablaufzeit");
            expiryLabel.SetBinding(Label.FontSizeProperty, "FZAblaufzeit");
            expiryLabel.BackgroundColor = App.RennoLioGruen;
            expiryLabel.VerticalTextAlignment = TextAlignment.Center;
            expiryLabel.Padding = new Thickness(5d, 0d, 15d, 0d);
            expiryLabel.TextColor = Colors.White;
            Grid.SetRow(expiryLabel, 0);
            Grid.SetColumn(expiryLabel, 0);
            expiryLabel.FontFamily = "Nexa_Light";
            passGrid.Children.Add(expiryLabel);

            newTimespan.SetBinding(Button.FontFamilyProperty, "TSFontfamily");
            newTimespan.SetBinding(Button.FontSizeProperty, "FZTimespanBT");
            newTimespan.Text = "\uE94C";
            newTimespan.StyleClass = new List<string> { "Timespan" };
            newTimespan.Padding = new Thickness(0d);
            newTimespan.Clicked += GetNewTimespan;
            Grid.SetRow(newTimespan, 0);
            Grid.SetColumn(newTimespan, 1);
            passGrid.Children.Add(newTimespan);

            lCustomername.Padding = new Thickness(5d, 0d, 15d, 0d);
            lCustomername.Margin = new Thickness(0d, 0d, 0d, 0d);
            lCustomername.SetBinding(Label.TextProperty, "CustomerName");
            lCustomername.SetBinding(Label.FontSizeProperty, "FZCustomername");
            lCustomername.BackgroundColor = Colors.White;
            lCustomername.TextColor = Colors.Black;
            lCustomername.VerticalTextAlignment = TextAlignment.Center;
            lCustomername.FontFamily = "Nexa_Light";
            Grid.SetRow(lCustomername, 1);
            Grid.SetColumn(lCustomername, 0);
            Grid.SetColumnSpan(lCustomername, 2);
            passGrid.Children.Add(lCustomername);

            BarcodeImageView.HeightRequest = 300d;
            BarcodeImageView.WidthRequest = 300d;
            BarcodeImageView.SetValue(BarcodeGeneratorView.FormatProperty, BarcodeFormat.QrCode);
            Grid.SetRow(BarcodeImageView, 2);
            Grid.SetColumn(BarcodeImageView, 0);
            Grid.SetColumnSpan(BarcodeImageView, 2);
            passGrid.Children.Add(BarcodeImageView);

            lZahlbetrag.Padding = new Thickness(5d, 0d, 15d, 0d);
            lZahlbetrag.Margin = new Thickness(25d, 5d, 0d, 0d);
            lZahlbetrag.SetBinding(Label.TextProperty, "Verfuegbetrag");
            lZahlbetrag.SetBinding(Label.TextColorProperty, "TextcolorZB");
            lZahlbetrag.SetBinding(Label.FontSizeProperty, "FZCustomername");
            lZahlbetrag.FontFamily = "Nexa_Light";
            Grid.SetRow(lZahlbetrag, 3);
            Grid.SetColumn(lZahlbetrag, 0);
            Grid.SetColumnSpan(lZahlbetrag, 2);
            passGrid.Children.Add(lZahlbetrag);

            passFrame.Content = passGrid;
            StLFQRCode.Children.Add(passFrame);
            wrapLayout.Children.Add(StLFQRCode);

            UserNameRV.SetBinding(RefreshView.CommandProperty, "LoadItemsCommand", BindingMode.OneWay);
            UserNameRV.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy");
            UserNameRV.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0d, 5d));
            UserNameRV.RefreshColor = Colors.Teal;
            UserNameRV.Margin = new Thickness(0d);
            UserNameRV.SetBinding(VisualElement.IsVisibleProperty, "Schalter_On");

            UserNameCV.SetBinding(ItemsView.ItemsSourceProperty, "Items");
            UserNameCV.VerticalOptions = LayoutOptions.Start;
            UserNameCV.HorizontalOptions = LayoutOptions.Start;

            var templateLoader = new gh();
            templateLoader._scope0 = templateLoader._scope1 = templateLoader._scope2 = templateLoader._scope3 = templateLoader._scope4 =
                templateLoader._scope5 = templateLoader._scope6 = templateLoader._scope7 = templateLoader._scope8 = templateLoader._scope9 =
                templateLoader._scope10 = templateLoader._scope11 = templateLoader._scope12 = templateLoader._scope13 = templateLoader._scope14 =
                templateLoader._scope15 = templateLoader._scope16 = templateLoader._scope17 = templateLoader._scope18 = templateLoader._scope19 = pageScope;
            templateLoader._scope20 = templateLoader._scope21 = templateLoader._scope22 = templateScopes[0];
            templateLoader._scope23 = templateLoader._scope24 = templateLoader._scope25 = templateScopes[1];
            templateLoader._scope26 = templateLoader._scope27 = templateLoader._scope28 = templateScopes[2];
            templateLoader._scope29 = templateLoader._scope30 = templateLoader._scope31 = templateScopes[3];
            templateLoader._scope32 = templateLoader._scope33 = templateLoader._scope34 = templateScopes[4];
            templateLoader._scope35 = templateLoader._scope36 = templateLoader._scope37 = pageScope;
            templateLoader._scope38 = templateLoader._scope39 = templateLoader._scope40 = templateScopes[5];
            templateLoader._scope41 = templateLoader._scope42 = templateLoader._scope43 = templateScopes[6];
            templateLoader._scope44 = templateLoader._scope45 = templateLoader._scope46 = templateScopes[7];
            templateLoader._scope47 = templateLoader._scope48 = templateLoader._scope49 = templateScopes[8];
            templateLoader._scope50 = templateLoader._scope51 = templateLoader._scope52 = templateScopes[9];
            templateLoader._scope53 = templateLoader._scope54 = templateLoader._scope55 = templateScopes[10];
            templateLoader._scope56 = templateLoader._scope57 = templateLoader._scope58 = pageScope;
            templateLoader._scope59 = templateLoader._scope60 = templateLoader._scope61 = templateScopes[11];
            templateLoader._scope62 = templateLoader._scope63 = templateLoader._scope64 = templateScopes[12];
            templateLoader._scope65 = templateLoader._scope66 = templateLoader._scope67 = templateScopes[13];
            templateLoader._scope68 = templateLoader._scope69 = templateLoader._scope70 = templateScopes[14];
            templateLoader._scope71 = templateLoader._scope72 = templateLoader._scope73 = templateScopes[15];
            templateLoader._scope74 = templateLoader._scope75 = templateLoader._scope76 = templateScopes[16];
            templateLoader._scope77 = templateLoader._scope78 = templateLoader._scope79 = pageScope;
            templateLoader._scope80 = templateLoader._scope81 = templateLoader._scope82 = templateScopes[17];
            templateLoader._scope83 = templateLoader._scope84 = templateLoader._scope85 = templateScopes[18];
            templateLoader._scope86 = templateLoader._scope87 = templateLoader._scope88 = templateScopes[19];
            templateLoader._scope89 = templateLoader._scope90 = templateLoader._scope91 = templateScopes[20];
            templateLoader._scope92 = templateLoader._scope93 = templateLoader._scope94 = templateScopes[21];
            templateLoader._scope95 = templateLoader._scope96 = templateLoader._scope97 = templateScopes[22];
            templateLoader._scope98 = templateLoader._scope99 = templateLoader._scope100 = templateScopes[23];
            templateLoader._scope101 = templateLoader._scope102 = templateLoader._scope103 = pageScope;
            templateLoader._scope104 = templateLoader._scope105 = templateLoader._scope106 = templateScopes[24];
            templateLoader._scope107 = templateLoader._scope108 = templateLoader._scope109 = templateScopes[25];
            templateLoader._scope110 = templateLoader._scope111 = templateLoader._scope112 = templateScopes[26];
            templateLoader._scope113 = templateLoader._scope114 = templateLoader._scope115 = templateScopes[27];
            templateLoader._scope116 = templateLoader._scope117 = templateLoader._scope118 = templateScopes[28];
            templateLoader._scope119 = templateLoader._scope120 = templateLoader._scope121 = templateScopes[29];
            templateLoader._scope122 = templateLoader._scope123 = pageScope;
            templateLoader._scope124 = templateLoader._scope125 = templateLoader._scope126 = templateScopes[30];
            templateLoader._scope127 = templateLoader._scope128 = templateLoader._scope129 = templateLoader._scope130 = templateLoader._scope131 = templateLoader._scope132 = templateLoader._scope133 = templateLoader._scope134 =
                templateLoader._scope135 = templateLoader._scope136 = templateLoader._scope137 = templateLoader._scope138 = templateLoader._scope139 = templateLoader._scope140 = templateLoader._scope141 = templateLoader._scope142 =
                templateLoader._scope143 = templateLoader._scope144 = templateLoader._scope145 = templateLoader._scope146 = templateLoader._scope147 = templateLoader._scope148 = templateLoader._scope149 = templateLoader._scope150 =
                templateLoader._scope151 = templateLoader._scope152 = templateLoader._scope153 = templateLoader._scope154 = templateLoader._scope155 = templateLoader._scope156 = templateLoader._scope157 = templateLoader._scope158 =
                templateLoader._scope159 = templateLoader._scope160 = templateLoader._scope161 = templateLoader._scope162 = templateLoader._scope163 = templateLoader._scope164 = templateLoader._scope165 = templateLoader._scope166 =
                templateLoader._scope167 = templateLoader._scope168 = templateLoader._scope169 = templateLoader._scope170 = templateLoader._scope171 = templateLoader._scope172 = templateLoader._scope173 = templateLoader._scope174 =
                templateLoader._scope175 = templateLoader._scope176 = templateLoader._scope177 = templateLoader._scope178 = templateLoader._scope179 = templateLoader._scope180 = templateLoader._scope181 = templateLoader._scope182 =
                templateLoader._scope183 = templateLoader._scope184 = templateLoader._scope185 = templateLoader._scope186 = templateLoader._scope187 = templateLoader._scope188 = templateLoader._scope189 = templateLoader._scope190 =
                templateLoader._scope191 = templateLoader._scope192 = templateLoader._scope193 = templateLoader._scope194 = templateLoader._scope195 = templateLoader._scope196 = templateLoader._scope197 = templateLoader._scope198 =
                templateLoader._scope199 = templateLoader._scope200 = templateLoader._scope201 = templateLoader._scope202 = templateLoader._scope203 = templateLoader._scope204 = templateLoader._scope205 = templateLoader._scope206 =
                templateLoader._scope207 = templateLoader._scope208 = templateLoader._scope209 = templateLoader._scope210 = templateLoader._scope211 = templateLoader._scope212 = templateLoader._scope213 = templateLoader._scope214 =
                templateLoader._scope215 = templateLoader._scope216 = templateLoader._scope217 = templateLoader._scope218 = templateLoader._scope219 = templateLoader._scope220 = templateLoader._scope221 = templateLoader._scope222 =
                templateLoader._scope223 = templateLoader._scope224 = templateLoader._scope225 = templateLoader._scope226 = templateLoader._scope227 = templateLoader._scope228 = templateLoader._scope229 = templateLoader._scope230 =
                templateLoader._scope231 = templateLoader._scope232 = templateLoader._scope233 = templateLoader._scope234 = templateLoader._scope235 = templateLoader._scope236 = templateLoader._scope237 = templateLoader._scope238 =
                templateLoader._scope239 = templateLoader._scope240 = templateLoader._scope241 = templateLoader._scope242 = templateLoader._scope243 = templateLoader._scope244 = templateLoader._scope245 = templateLoader._scope246 =
                templateLoader._scope247 = templateLoader._scope248 = templateLoader._scope249 = templateLoader._scope250 = templateLoader._scope251 = templateLoader._scope252 = templateLoader._scope253 = templateLoader._scope254 =
                templateLoader._scope255 = templateLoader._scope256 = templateLoader._scope257 = templateLoader._scope258 = templateLoader._scope259 = templateLoader._scope260 = templateLoader._scope261 = templateLoader._scope262 =
                templateLoader._scope263 = templateLoader._scope264 = templateLoader._scope265 = templateLoader._scope266 = templateLoader._scope267 = templateLoader._scope268 = templateLoader._scope269 = templateLoader._scope270 =
                templateLoader._scope271 = templateLoader._scope272 = templateLoader._scope273 = templateLoader._scope274 = templateLoader._scope275 = templateLoader._scope276 = templateLoader._scope277 = templateLoader._scope278 =
                templateLoader._scope279 = templateLoader._scope280 = templateLoader._scope281 = templateLoader._scope282 = templateLoader._scope283 = templateLoader._scope284 = templateLoader._scope285 = templateLoader._scope286 =
                templateLoader._scope287 = templateLoader._scope288 = templateLoader._scope289 = templateLoader._scope290 = templateLoader._scope291 = templateLoader._scope292 = templateLoader._scope293 = templateLoader._scope294 =
                templateLoader._scope295 = templateLoader._scope296 = templateLoader._scope297 = templateLoader._scope298 = templateLoader._scope299 = templateLoader._scope300 = templateLoader._scope301 = templateLoader._scope302 =
                templateLoader._scope303 = templateLoader._scope304 = templateLoader._scope305 = templateLoader._scope306 = templateLoader._scope307 = templateLoader._scope308 = templateLoader._scope309 = templateLoader._scope310 =
                templateLoader._scope311 = templateLoader._scope312 = templateLoader._scope313 = templateLoader._scope314 = templateLoader._scope315 = templateLoader._scope316 = templateLoader._scope317 = templateLoader._scope318 =
                templateLoader._scope319 = templateLoader._scope320 = templateLoader._scope321 = templateLoader._scope322 = templateLoader._scope323 = templateLoader._scope324 = templateLoader._scope325 = templateLoader._scope326 =
                templateLoader._scope327 = templateLoader._scope328 = templateLoader._scope329 = pageScope;
            templateLoader.parentValues = new object[] { UserDT, UserNameCV, UserNameRV, wrapLayout, this };
            templateLoader.root = this;
            UserDT.LoadTemplate = templateLoader.LoadDataTemplate;

            UserNameCV.ItemTemplate = UserDT;
            UserNameRV.Content = UserNameCV;
            wrapLayout.Children.Add(UserNameRV);

            Content = wrapLayout;
        }
    }
}
