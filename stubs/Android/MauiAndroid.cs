// Stand-in for MAUI's Android layer (MauiApplication, MauiAppCompatActivity, WebAuthenticatorCallbackActivity):
// builds the app, gives MAUI the phone's dispatcher and Essentials, and creates the app's window.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using PhoneStandIn;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application, IPlatformApplication
    {
        public IServiceProvider Services { get; private set; } = null!;

        public IApplication Application { get; private set; } = null!;

        // As on a phone, the platform's services (Essentials) work from the start of the process.
        protected MauiApplication() => PhoneEssentials.Install();

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            PhoneState.Reset();
            PhoneState.Dispatcher.RunOnUiThread(() =>
            {
#pragma warning disable CS0612 // the app's XAML still uses named font sizes
                DependencyService.Register<IFontNamedSizeService, AndroidFontNamedSizes>();
#pragma warning restore CS0612
                DispatcherProvider.SetCurrent(new PhoneDispatcherProvider());
                IPlatformApplication.Current = this;
                Services = CreateMauiApp().Services;
                Application = Services.GetRequiredService<IApplication>();
                Controls.Application.Current = (Controls.Application)Application;
            });
            base.OnCreate();
        }

#pragma warning disable CS0612
        // The text sizes (sp) Android's type scale gives the named font sizes of XAML (FontSize="Medium").
        sealed class AndroidFontNamedSizes : IFontNamedSizeService
        {
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 14,
                NamedSize.Medium => 17,
                NamedSize.Large => 22,
                NamedSize.Body => 16,
                NamedSize.Header => 96,
                NamedSize.Title => 24,
                NamedSize.Subtitle => 16,
                NamedSize.Caption => 12,
                _ => 14,
            };
        }
#pragma warning restore CS0612

        sealed class PhoneDispatcherProvider : IDispatcherProvider
        {
            // The phone runs its UI on one thread; work from any thread reaches it through this dispatcher.
            public IDispatcher? GetForCurrentThread() => PhoneState.Dispatcher;
        }
    }

    public class MauiAppCompatActivity : Android.App.Activity
    {
        protected internal override void OnCreate(Android.OS.Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            PhoneState.Dispatcher.RunOnUiThread(() =>
            {
                var platform = IPlatformApplication.Current!;
                // The window's own service scope, as MAUI gives each window.
                var context = new MauiContext(new WindowServices(platform.Services.CreateScope().ServiceProvider));
                foreach (var service in context.Services.GetServices<IMauiInitializeScopedService>())
                    service.Initialize(context.Services);
                var window = (Window)platform.Application.CreateWindow(new ActivationState(context));
                Connect(window, new PhoneWindowHandler(), context);
                // Each page the window shows gets its platform part, as the phone's renderers give it one.
                window.DescendantAdded += (_, e) => ConnectPage(e.Element, context);
                ((Application)platform.Application).PageAppearing += (_, page) => ConnectPage(page, context);
                // Android lays a shown page out to the screen's size when it appears (OnSizeAllocated).
                ((Application)platform.Application).PageAppearing += (_, page) => LayOut(page);
                foreach (var element in window.GetVisualTreeDescendants())
                    ConnectPage(element, context);
                PhoneState.Window = window;
                ((IWindow)window).Created();
                ((IWindow)window).Activated();
            });
        }

        static void ConnectPage(object element, IMauiContext context)
        {
            if (element is Page { Handler: null } page)
                Connect(page, new PhoneViewHandler(), context);
        }

        static void LayOut(Page page)
        {
            var screen = Devices.DeviceDisplay.Current.MainDisplayInfo;
            var size = new Graphics.Size(screen.Width / screen.Density, screen.Height / screen.Density);
            ((IView)page).Measure(size.Width, size.Height);
            ((IView)page).Arrange(new Graphics.Rect(Graphics.Point.Zero, size));
        }

        static void Connect(Element element, IElementHandler handler, IMauiContext context)
        {
            handler.SetMauiContext(context);
            element.Handler = handler;
        }

        // MAUI's handlers with a platform part that is a plain object: the text screen has no native views.
        sealed class PhoneWindowHandler : Handlers.WindowHandler
        {
            protected override object CreatePlatformElement() => new();
        }

        sealed class PhoneViewHandler() : Handlers.ViewHandler<IView, object>(ViewMapper)
        {
            protected override object CreatePlatformView() => new();
        }

        // The window's services: the app's, and the phone's dialogs, which MAUI asks for by key.
        sealed class WindowServices(IServiceProvider app) : IServiceProvider, IKeyedServiceProvider
        {
            public object? GetService(Type serviceType) => app.GetService(serviceType);

            public object? GetKeyedService(Type serviceType, object? serviceKey) => serviceKey switch
            {
                "Microsoft.Maui.Controls.DisplayAlert" => (Func<Page, AlertArguments, Task<bool>>)ShowAlert,
                "Microsoft.Maui.Controls.DisplayActionSheet" => (Func<Page, ActionSheetArguments, Task<string>>)ShowSheet,
                "Microsoft.Maui.Controls.DisplayPrompt" => (Func<Page, PromptArguments, Task<string>>)ShowPrompt,
                _ => ((IKeyedServiceProvider)app).GetKeyedService(serviceType, serviceKey),
            };

            public object GetRequiredKeyedService(Type serviceType, object? serviceKey)
                => GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service for {serviceType} keyed {serviceKey}.");

            static async Task<bool> ShowAlert(Page page, AlertArguments alert)
            {
                string[] buttons = alert.Accept != null ? [alert.Accept, alert.Cancel] : [alert.Cancel];
                return await Show("alert", alert.Title, alert.Message, buttons) == alert.Accept;
            }

            static async Task<string> ShowSheet(Page page, ActionSheetArguments sheet)
            {
                string[] buttons = [.. new[] { sheet.Destruction }.Concat(sheet.Buttons).Append(sheet.Cancel).Where(b => b != null)];
                return (await Show("sheet", sheet.Title, null, buttons))!;
            }

            static async Task<string> ShowPrompt(Page page, PromptArguments prompt)
            {
                string? answer = await Show("prompt", prompt.Title, prompt.Message, [prompt.Accept, prompt.Cancel]);
                return (answer == prompt.Cancel ? null : answer)!;
            }

            static Task<string?> Show(string kind, string? title, string? message, string[] buttons)
            {
                var dialog = new Dialog(kind, title, message, buttons, new TaskCompletionSource<string?>());
                PhoneState.AddDialog(dialog);
                return dialog.Result.Task;
            }
        }
    }
}

namespace Microsoft.Maui.Authentication
{
    // Receives the redirect of a web authentication; the app starts none on this phone.
    public abstract class WebAuthenticatorCallbackActivity : Android.App.Activity
    {
    }
}
