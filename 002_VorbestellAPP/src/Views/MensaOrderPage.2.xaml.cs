using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;
using VorbestellAPP.ViewModels;
using VorbestellAPP.Models;
using VorbestellAPP.Classes;
using System.Net.Http;
using System.Text.Json;
using VorbestellAPP.Services;
using VorbestellAPP.PopUp;
using CommunityToolkit.Maui.Views;
using Mopups.Services;
using static CommunityToolkit.Maui.Markup.GridRowsColumns;
using NotificationPopup = VorbestellAPP.PopUp.Notification;
using NotificationResult = VorbestellAPP.PopUp.NotificationResult;
using CommunityToolkit.Maui.Alerts;
using nux = VorbestellAPP.Classes.ClassGlobalShare.NotificationResult;
using ZXing.Net.Maui;
using System.Reflection.Metadata;

namespace VorbestellAPP.Views;

public partial class MensaOrderPage : ContentPage
{
    //Buttons eines UserItem (BindingContext = UserItem)
    private static VerticalStackLayout CreateUserItemButtons()
    {
        //Für Benachrichtigungen
        var notificationButton = new Button();
        // nameof only checks at compile time that the name exists on UserItem. The path is still
        // looked up on the runtime BindingContext, and a wrong context leaves the binding
        // unresolved without throwing.
        notificationButton.SetBinding(VisualElement.BackgroundColorProperty, nameof(UserItem.BG_Color_Cntopennotification));
        notificationButton.SetBinding(Button.BorderColorProperty, nameof(UserItem.Border_Color_Cntopennotification));

        //Für offene Bestellungen heute
        var foodButton = new Button();
        foodButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WR_FoodButton));
        foodButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleFoodButton));
        foodButton.SetBinding(Button.TextProperty, nameof(UserItem.Cntopenorder_today));

        //Für den Warenkorb
        var warenkorbButton = new Button();
        warenkorbButton.SetBinding(VisualElement.BackgroundColorProperty, nameof(UserItem.BG_Color_Warenkorb));
        warenkorbButton.SetBinding(Button.BorderColorProperty, nameof(UserItem.Border_Color_Warenkorb));
        warenkorbButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WR_OrderNotPayed));
        // Visibility follows IsVisibleFoodButton, so the cart is shown or hidden together with
        // today's open orders.
        warenkorbButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleFoodButton));

        var counterWKLabel = new Label();
        counterWKLabel.SetBinding(Label.TextProperty, nameof(UserItem.CounterWK));
        counterWKLabel.SetBinding(Label.TextColorProperty, nameof(UserItem.Color_CounterWK));

        //Für den Speiseplan
        var consumerImageButton = new ImageButton();
        consumerImageButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleConsumerButton));
        // The image and the text button bind the same command and parameter, so tapping either one
        // opens the menu plan the same way.
        consumerImageButton.SetBinding(ImageButton.CommandParameterProperty, nameof(UserItem.XMenuPlanCommandPar));
        consumerImageButton.SetBinding(ImageButton.CommandProperty, nameof(UserItem.MenuPlanPageCommand));
        consumerImageButton.SetBinding(ImageButton.SourceProperty, nameof(UserItem.ConsumerImageSource));

        var consumerButton = new Button();
        consumerButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleConsumerButton));
        consumerButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WidthRequestDefaultButton));
        consumerButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XMenuPlanCommandPar));
        consumerButton.SetBinding(Button.CommandProperty, nameof(UserItem.MenuPlanPageCommand));
        // This margin goes to consumerImageButton, not to consumerButton.
        consumerImageButton.SetBinding(View.MarginProperty, nameof(UserItem.ImgButtonMargin));

        //Für das Konto
        var kontoImageButton = new ImageButton();
        kontoImageButton.SetBinding(ImageButton.CommandProperty, nameof(UserItem.KontoPageCommand));
        kontoImageButton.SetBinding(ImageButton.CommandParameterProperty, nameof(UserItem.XLoadOrderCommanPar));

        var kontoButton = new Button();
        kontoButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WidthRequestDefaultButton));
        kontoButton.SetBinding(Button.CommandProperty, nameof(UserItem.KontoPageCommand));
        kontoButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XLoadOrderCommanPar));
        // This margin goes to kontoImageButton, not to kontoButton.
        kontoImageButton.SetBinding(View.MarginProperty, nameof(UserItem.ImgButtonMargin));

        //Für UserZeile3
        var userZeile3Frame = new Frame();
        userZeile3Frame.SetBinding(VisualElement.BackgroundColorProperty, nameof(UserItem.BG_Color_UserZeile3));
        userZeile3Frame.SetBinding(Frame.BorderColorProperty, nameof(UserItem.Border_Color_UserZeile3));

        var userZeile3Label = new Label();
        userZeile3Label.SetBinding(Label.TextProperty, nameof(UserItem.UserZeile3));
        userZeile3Label.SetBinding(Label.TextColorProperty, nameof(UserItem.TextColorZeile3));
        // The label sets no context of its own. It takes the Frame's, which in turn takes the
        // item's.
        userZeile3Frame.Content = userZeile3Label;

        //für EBON
        var ebonImageButton = new ImageButton();
        ebonImageButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleEBonButton));
        // The e-receipt and account buttons pass the same XLoadOrderCommanPar as their parameter.
        ebonImageButton.SetBinding(ImageButton.CommandParameterProperty, nameof(UserItem.XLoadOrderCommanPar));
        ebonImageButton.SetBinding(ImageButton.CommandProperty, nameof(UserItem.EbonPageCommand));

        var ebonButton = new Button();
        ebonButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleEBonButton));
        ebonButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WidthRequestDefaultButton));
        ebonButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XLoadOrderCommanPar));
        ebonButton.SetBinding(Button.CommandProperty, nameof(UserItem.EbonPageCommand));
        ebonImageButton.SetBinding(View.MarginProperty, nameof(UserItem.ImgButtonMargin));

        //Für Bons heute
        var cntreceiptsLabel = new Label();
        // The width of the daily receipt counter comes from WR_EbonButton, and its visibility is
        // separate from IsVisibleEBonButton.
        cntreceiptsLabel.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WR_EbonButton));
        cntreceiptsLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleCntreceipts_today));
        cntreceiptsLabel.SetBinding(Label.TextProperty, nameof(UserItem.Cntreceipts_today));

        // für den Ausweis-Button
        var ausweisImageButton = new ImageButton();
        ausweisImageButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleAusweisButton));
        ausweisImageButton.SetBinding(ImageButton.CommandParameterProperty, nameof(UserItem.XGetKartenNrCommandPar));
        ausweisImageButton.SetBinding(ImageButton.CommandProperty, nameof(UserItem.GetKartenNrCommand));

        var ausweisButton = new Button();
        ausweisButton.SetBinding(VisualElement.IsVisibleProperty, nameof(UserItem.IsVisibleAusweisButton));
        ausweisButton.SetBinding(VisualElement.WidthRequestProperty, nameof(UserItem.WidthRequestDefaultButton));
        ausweisButton.SetBinding(Button.CommandParameterProperty, nameof(UserItem.XGetKartenNrCommandPar));

        // The order of Children is the top-to-bottom order on screen. No BindingContext is set
        // here, so every binding above resolves only once the layout sits where a UserItem is the
        // context. Each call builds new controls, so each item gets its own set.
        return new VerticalStackLayout
        {
            Children =
            {
                notificationButton,
                foodButton,
                warenkorbButton,
                counterWKLabel,
                consumerImageButton,
                consumerButton,
                kontoImageButton,
                kontoButton,
                userZeile3Frame,
                ebonImageButton,
                ebonButton,
                cntreceiptsLabel,
                ausweisImageButton,
                ausweisButton
            }
        };
    }

}//CLASS---------------------------------
