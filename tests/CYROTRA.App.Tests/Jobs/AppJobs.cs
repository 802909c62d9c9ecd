using System.Text.RegularExpressions;
using ApiGateway;
using Microsoft.Extensions.DependencyInjection;
using PhoneHost;

namespace CYROTRA.App.Tests.Jobs;

/// <summary>
/// The app in the phone stand-in, against the gateway stand-in it starts on the app's address.
/// The app is one per process, so the job tests run one after another in one collection.
/// </summary>
public sealed class AppFixture
{
    public const string Collection = "app";

    public AppFixture() => Phone.Start();
}

[CollectionDefinition(AppFixture.Collection)]
public sealed class AppCollection : ICollectionFixture<AppFixture>;

/// <summary>
/// Each job starts on the welcome page with the gateway at its seed, and is driven as a person
/// does it: by the captions, labels and menu entries the screen shows.
/// </summary>
[Collection(AppFixture.Collection)]
public abstract class AppJob
{
    protected const string Email = "cliente@cyrotra.test";
    protected const string Password = "Cyrotra2025";

    protected AppJob(AppFixture app)
    {
        Phone.Home();
        State.Reseed();
    }

    protected static GatewayState State => Phone.Gateway.Services.GetRequiredService<GatewayState>();

    protected static string Screen => Phone.Screen();

    /// <summary>Taps the button or entry whose caption is shown as "[N] (caption)".</summary>
    protected static string Tap(string caption) => Phone.Do(Number(@"\((" + Regex.Escape(caption) + @")\)"));

    /// <summary>Types into the field shown as "[N] label: «…»".</summary>
    protected static string Type(string label, string text) => Phone.Do($"{Number(Regex.Escape(label) + ": «")} {text}");

    /// <summary>Picks, in the picker shown as "[N] label: «…»  elija: 1 a · 2 b", the first option containing the text.</summary>
    protected static string Pick(string label, string option)
    {
        var line = Line(Regex.Escape(label) + ": «.*elija:");
        var options = line[(line.IndexOf("elija:") + 6)..].Split(" · ").Select(o => o.Trim()).ToList();
        var index = options.FindIndex(o => o.Contains(option));
        Assert.True(index >= 0, $"No option «{option}» in: {line}");
        return Phone.Do($"{Number(Regex.Escape(label) + ": «")} {index + 1}");
    }

    /// <summary>Opens the menu entry with that title.</summary>
    protected static string Menu(string title)
    {
        var menu = Line("^Menú: ");
        var match = Regex.Match(menu, @"(\d+) " + Regex.Escape(title) + "( ·|$)");
        Assert.True(match.Success, $"No menu entry «{title}» in: {menu}");
        return Phone.Do("menu " + match.Groups[1].Value);
    }

    /// <summary>Answers the open alert with the button of that caption.</summary>
    protected static string Answer(string button) => Phone.Do("alert " + Regex.Match(Line(@"\[alert \d+\] " + Regex.Escape(button)), @"\[alert (\d+)\] " + Regex.Escape(button)).Groups[1].Value);

    protected static string WaitFor(string text) => Phone.WaitFor(text, TimeSpan.FromSeconds(20));

    /// <summary>Logs the seeded customer in from the welcome page, passing the one-time code the gateway sent.</summary>
    protected static string LogIn()
    {
        Tap("Iniciar sesión");
        return SignIn(Email, Password);
    }

    /// <summary>From the login page: signs in and passes the one-time code the gateway sent last.</summary>
    protected static string SignIn(string email, string password)
    {
        Type("Correo electrónico", email);
        Type("Contraseña", password);
        Tap("Iniciar sesión");
        WaitFor("Código");
        Type("Código", State.Codes.Last(code => code.Kind == "OTP").Code);
        Tap("Confirmar");
        return WaitFor("Menú:");
    }

    private static string Line(string pattern)
    {
        var screen = Screen;
        var line = screen.Split('\n').FirstOrDefault(l => Regex.IsMatch(l, pattern));
        Assert.True(line != null, $"Nothing matches «{pattern}» on the screen:\n{screen}");
        return line!;
    }

    private static string Number(string pattern) => Regex.Match(Line(@"\[\d+\].*" + pattern), @"\[(\d+)\]").Groups[1].Value;
}
