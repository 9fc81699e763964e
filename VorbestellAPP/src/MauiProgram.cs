/*
 * Builds the MAUI app. It registers fonts, the barcode reader, Shiny, the Community Toolkit, and
 * Mopups, then adds services to the container and to the DependencyService.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;

using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;

using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Markup;

using Shiny;
using Mopups.Hosting;
using Microsoft.Maui.Storage;
using VorbestellAPP.Views;
using VorbestellAPP.ViewModels;
using VorbestellAPP.Delegates;
using VorbestellAPP.Android;

using VorbestellAPP.Services;
using VorbestellApp.Services;

namespace VorbestellAPP
{
  public static class MauiProgram
  {
    public static MauiApp CreateMauiApp()
    {
      var builder = MauiApp.CreateBuilder();
      builder.UseMauiApp<App>()
      .UseBarcodeReader()
      .ConfigureFonts(fonts =>
        {
            // The second argument is the alias that FontFamily values must use.
            fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
            fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
            fonts.AddFont("ess_icon_font.ttf", "ess_icon_font");
            fonts.AddFont("Nexa_Bold.otf", "Nexa_Bold");
            fonts.AddFont("Nexa_Light.otf", "Nexa_Light");
        });
      builder.UseShiny();
      builder
       .UseMauiCommunityToolkit().UseMauiCommunityToolkitMarkup().UseMauiCommunityToolkit(options =>
       {
         options.SetShouldSuppressExceptionsInConverters(false);
         options.SetShouldSuppressExceptionsInBehaviors(false);
         options.SetShouldSuppressExceptionsInAnimations(false);
       });

      builder.ConfigureMopups();
      builder.UseBarcodeReader();

      // Singletons share one page and view model for the app's lifetime.
      builder.Services.AddSingleton<MainPage>();
      builder.Services.AddSingleton<MainViewModel>();

      builder.Services.AddSingleton<IHttpsClientHandlerService, HttpsClientHandlerService>();
      builder.Services.AddSingleton<IRestService<Ess_base>, RestService<Ess_base>>();
      builder.Services.AddSingleton<ITodoService<Ess_base>, TodoService<Ess_base>>();
      // Registers MyPushDelegate with Shiny push.
      builder.Services.AddPush<MyPushDelegate>();

      // These are resolved through DependencyService.Get, not through the constructor-injection
      // container.
      DependencyService.Register<ImeiService>();
      DependencyService.Register<HasCameraRightsService>();
      DependencyService.Register<PhotoPickerService>();

      return builder.Build();
    }
  }
}
