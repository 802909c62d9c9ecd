/*
 * Checks the welcome page's two entries, and logging in with the one-time code, once directly and
 * once after asking for the code again.
 */
using PhoneHost;

namespace CYROTRA.App.Tests.Jobs;

public class WelcomeAndLoginJobs(AppFixture app) : AppJob(app)
{
    [Fact]
    public void WelcomeLeadsToLoginAndToRegister()
    {
        Assert.Contains("Iniciar sesión ══", Tap("Iniciar sesión"));
        Phone.Do("back");
        Assert.Contains("(Registrarse)", Screen);
        Assert.Contains("Registro de Usuario ══", Tap("Registrarse"));
    }

    [Fact]
    public void NewDeviceLogsInWithTheOneTimeCode()
    {
        var home = LogIn();
        Assert.Contains("Inicio ══", home);
        // Logging in from this phone records a non-empty device entry on the seeded user,
        // State.Users[0].
        Assert.Contains(State.Users[0].Devices, device => device.Length > 0);
    }

    [Fact]
    public void ResentOneTimeCodeLogsIn()
    {
        Tap("Iniciar sesión");
        Type("Correo electrónico", Email);
        Type("Contraseña", Password);
        Tap("Iniciar sesión");
        WaitFor("Código");
        var first = State.Codes.Last(code => code.Kind == "OTP").Code;
        Tap("Reenviar código");
        WaitFor("Se ha reenviado el código OTP.");
        Answer("Aceptar");
        var resent = State.Codes.Last(code => code.Kind == "OTP").Code;
        // Resending must record a new OTP that differs from the first.
        Assert.NotEqual(first, resent);
        // Clearing the field shows it as required before the resent code is typed.
        Assert.Contains("Código: «»  (*Requerido)", Type("Código", ""));
        Type("Código", resent);
        Tap("Confirmar");
        Assert.Contains("Inicio ══", WaitFor("Menú:"));
    }
}
