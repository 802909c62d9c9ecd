// Stands in for the phone (the device and its platform): it starts the app as a phone does
// (MauiProgram.CreateMauiApp(), then the app's window), shows the window as text and passes on
// what the person does. Tests drive the same phone through Start, Do and WaitFor.
using System.Text;
using CYROTRA.App.Maui;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;

namespace PhoneHost;

public static class Phone
{
    public const string Help = """
        Órdenes:
          N            toca el elemento N (botón, elemento de lista, pestaña); en un campo lo vacía
          N texto      escribe el texto en el campo N
          N K          elige la opción K del selector N
          menu K       abre la entrada K del menú
          alert K      responde la alerta abierta con su botón K
          back         botón atrás del teléfono
          (vacío)      vuelve a mostrar la pantalla
          help         esta ayuda
          quit         sale

        """;

    private static readonly object Gate = new();
    private static readonly List<AlertArguments> Alerts = [];
    private static readonly List<string> Notices = [];
    private static UiThread _ui;
    private static Window _window;
    private static Screen _screen;
    private static List<Element> _menu = [];

    /// <summary>The gateway stand-in started beside the app, if this phone started it.</summary>
    public static WebApplication Gateway { get; private set; }

    /// <summary>
    /// Starts the gateway stand-in on 127.0.0.1:5080 (the address in the app's appsettings.json)
    /// unless told it is running already, then the app, once per process (the app's Ioc.Default
    /// can be set only once).
    /// </summary>
    public static void Start(bool startGateway = true)
    {
        lock (Gate)
        {
            if (_ui != null)
                return;
            if (startGateway)
            {
                Gateway = ApiGateway.Gateway.Build(["--urls", "http://127.0.0.1:5080"]);
                Gateway.Start();
            }
            var ui = new UiThread();
            DispatcherProvider.SetCurrent(ui);
            Essentials.Install(Notice);
            _screen = new Screen(Directory.CreateTempSubdirectory("phone-screen-").FullName);
            ui.Run(() =>
            {
                var app = MauiProgram.CreateMauiApp();
                var context = new MauiContext(new PhoneServices(app.Services, AlertSubscription.Create(alert => ui.Dispatch(() => Alerts.Add(alert)))));
                var application = app.Services.GetRequiredService<IApplication>();
                _window = (Window)application.CreateWindow(new ActivationState(context));
                var handler = new WindowHandler();
                handler.SetMauiContext(context);
                _window.Handler = handler;
                ((IWindow)_window).Created();
                ((IWindow)_window).Activated();
                return 0;
            });
            _ui = ui;
        }
        Settle();
    }

    private static void Notice(string text)
    {
        lock (Notices)
            Notices.Add(text);
    }

    /// <summary>The page the person sees: the top modal page, else the Shell's current page.</summary>
    private static Page Current
    {
        get
        {
            var page = _window.Navigation.ModalStack.LastOrDefault() ?? (_window.Page as Shell)?.CurrentPage ?? _window.Page;
            return page is NavigationPage navigation ? navigation.CurrentPage : page;
        }
    }

    public static string Screen() => _ui.Run(Draw);

    private static string Draw()
    {
        if (_window.Page is Shell { CurrentItem.CurrentItem.CurrentItem: IShellContentController content })
            content.GetOrCreateContent();
        var page = Current;
        foreach (var shown in new[] { _window.Page, page }.Where(p => p is { Handler: null }))
        {
            var handler = new PageHandler();
            handler.SetMauiContext(_window.Handler.MauiContext);
            shown.Handler = handler;
        }
        var text = new StringBuilder();
        text.AppendLine($"══ {page?.Title} ══  {(_window.Page as Shell)?.CurrentState?.Location}");
        if (page != null)
            text.Append(_screen.Draw(page));
        _menu = _window.Page is Shell { FlyoutBehavior: FlyoutBehavior.Flyout } shell
            ? ((IShellController)shell).GenerateFlyoutGrouping().SelectMany(group => group).ToList()
            : [];
        if (_menu.Count > 0)
            text.AppendLine("Menú: " + string.Join(" · ", _menu.Select((entry, i) => $"{i + 1} {(entry as BaseShellItem)?.Title ?? (entry as MenuItem)?.Text}")));
        foreach (var alert in Alerts)
        {
            text.AppendLine($"┌ alerta: {alert.Title}");
            text.AppendLine($"│ {alert.Message}");
            text.AppendLine($"└ {string.Join("  ", AlertButtons(alert).Select((b, i) => $"[alert {i + 1}] {b}"))}");
        }
        lock (Notices)
            foreach (var notice in Notices)
                text.AppendLine(notice);
        return text.ToString();
    }

    private static string[] AlertButtons(AlertArguments alert) => alert.Accept == null ? [alert.Cancel] : [alert.Accept, alert.Cancel];

    /// <summary>Runs one command on the UI thread, waits until the app settles and returns the new screen.</summary>
    public static string Do(string line)
    {
        lock (Notices)
            Notices.Clear();
        var answer = _ui.Run(() => Act(line.Trim()));
        return answer == null ? Settle() : answer + Environment.NewLine + Screen();
    }

    private static string Act(string line)
    {
        Draw();
        var words = line.Split(' ', 2);
        var argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "":
                return null;
            case "help":
                return Help;
            case "back":
                if (!((IWindow)_window).BackButtonClicked())
                    Notice("[teléfono] nadie atendió el botón atrás: la app pasaría a segundo plano");
                return null;
            case "menu" when int.TryParse(argument, out var entry) && entry >= 1 && entry <= _menu.Count:
                ((IShellController)_window.Page).OnFlyoutItemSelected(_menu[entry - 1]);
                return null;
            case "alert" when int.TryParse(argument, out var button) && Alerts.Count > 0 && button >= 1 && button <= AlertButtons(Alerts[0]).Length:
                var alert = Alerts[0];
                Alerts.RemoveAt(0);
                alert.SetResult(alert.Accept != null && button == 1);
                return null;
            default:
                if (int.TryParse(words[0], out var number) && number >= 1 && number <= _screen.Targets.Count)
                    return _screen.Targets[number - 1](argument);
                return "Orden no entendida.\n" + Help;
        }
    }

    /// <summary>Waits until the UI thread is idle and the screen stays the same for a moment (at most 15 s).</summary>
    private static string Settle()
    {
        var deadline = DateTime.UtcNow.AddSeconds(15);
        string last = null;
        var since = DateTime.UtcNow;
        while (true)
        {
            Thread.Sleep(50);
            if (_ui.Busy && DateTime.UtcNow < deadline)
                continue;
            var screen = Screen();
            if (screen != last)
            {
                last = screen;
                since = DateTime.UtcNow;
            }
            else if (DateTime.UtcNow - since > TimeSpan.FromMilliseconds(400) || DateTime.UtcNow > deadline)
                return screen;
        }
    }

    /// <summary>
    /// Back to the welcome page by the app's own means: an open alert is accepted, an open
    /// session is closed through the menu's logout entry, any other page is left with the back button.
    /// </summary>
    public static string Home()
    {
        for (var step = 0; step < 20; step++)
        {
            var command = _ui.Run(() =>
            {
                Draw();
                var logout = _menu.FindIndex(entry => entry is BaseShellItem { Route: "logout" });
                if (Alerts.Count > 0)
                    return "alert 1";
                if (logout >= 0)
                    return $"menu {logout + 1}";
                var home = _window.Navigation.ModalStack.Count == 0 && (_window.Page as Shell)?.CurrentState.Location.OriginalString == "//home";
                return home ? null : "back";
            });
            if (command == null)
                return Screen();
            Do(command);
        }
        throw new TimeoutException("No se volvió a la página de bienvenida:\n" + Screen());
    }

    /// <summary>Waits until the screen shows the text; returns that screen.</summary>
    public static string WaitFor(string text, TimeSpan timeout)
    {
        var deadline = DateTime.UtcNow + timeout;
        while (true)
        {
            var screen = Screen();
            if (screen.Contains(text, StringComparison.Ordinal))
                return screen;
            if (DateTime.UtcNow > deadline)
                throw new TimeoutException($"No apareció «{text}» en la pantalla:\n{screen}");
            Thread.Sleep(100);
        }
    }

    public static void Main(string[] args)
    {
        Start(!args.Contains("--no-gateway"));
        Console.WriteLine(Help);
        Console.Write(Screen());
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Console.Write(Do(line));
    }
}
