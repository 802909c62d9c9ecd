using System.Text.RegularExpressions;
using PhoneHost;

namespace CYROTRA.App.Tests.Jobs;

public class AccountJobs(AppFixture app) : AppJob(app)
{
    [Fact]
    public void NewUserRegistersActivatesAndLogsIn()
    {
        Tap("Registrarse");
        Type("Nombre*", "Pedro Gómez");
        Type("N° de cédula, pasaporte o RNC*", "00112345678");
        Type("Teléfono celular*", "8095551234");
        Type("Email", "pedro@cyrotra.test");
        Type("Contraseña*", "Nuevo2025x");
        Type("Confirmar contraseña*", "Nuevo2025x");
        Tap("Registrar");
        WaitFor("Registro exitoso.");
        Answer("Aceptar");
        // Single works only because the reseed left no other activation code; a second one would
        // make it throw.
        Type("Código", State.Codes.Single(code => code.Kind == "Activation code").Code);
        Tap("Confirmar");
        WaitFor("Su cuenta fue activada.");
        Answer("Aceptar");
        var user = State.FindUser("pedro@cyrotra.test")!;
        // The typed name "Pedro Gómez" must be stored split into first name and surname, and
        // Active must be true once the code was confirmed.
        Assert.Equal(("Pedro", "Gómez", "00112345678", "8095551234", true), (user.FirstName, user.Surname, user.IdentificationId, user.MobileNumber, user.Active));

        Tap("Iniciar sesión");
        // SignIn passes the newest OTP the gateway recorded, so this proves the new account's
        // password works.
        Assert.Contains("Inicio ══", SignIn("pedro@cyrotra.test", "Nuevo2025x"));
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        Tap("Iniciar sesión");
        Type("Correo electrónico", Email);
        Type("Contraseña", "Equivocada1");
        Tap("Iniciar sesión");
        var screen = WaitFor("Credenciales incorrectas.");
        Assert.StartsWith("══ Iniciar sesión ══", screen);
        // A wrong password keeps the app on the login page, and the menu shown only after login
        // never appears.
        Assert.DoesNotContain("Menú:", screen);
    }

    [Fact]
    public void ForgottenPasswordIsReplacedWithANewOne()
    {
        Tap("Iniciar sesión");
        Tap("¿Olvidó su contraseña?");
        // The popup's email field, below the login page's own.
        Phone.Do($"{Regex.Matches(Screen, @"\[(\d+)\] Correo electrónico: «")[^1].Groups[1].Value} {Email}");
        Tap("Enviar");
        WaitFor("(Cambiar contraseña)");
        Tap("Cambiar contraseña");
        // The temporary password the gateway recorded is typed as the current password to set a
        // new one.
        Type("Contraseña actual*", State.Codes.Single(code => code.Kind == "Temporary password").Code);
        Type("Nueva contraseña*", "Nueva2026x");
        Type("Confirmar contraseña*", "Nueva2026x");
        Tap("Guardar");
        WaitFor("Contraseña actualizada con éxito.");
        Answer("Aceptar");
        Assert.Equal("Nueva2026x", State.FindUser(Email)!.Password);
        Assert.Contains("Inicio ══", SignIn(Email, "Nueva2026x"));
    }

    [Fact]
    public void SessionCountsDownAndEnds()
    {
        // An 8-second session lets the countdown and its end happen within WaitFor's 20-second
        // limit.
        State.SessionSeconds = 8;
        LogIn();
        // The countdown is already running on the returned screen and must be within the shortened
        // 8 seconds.
        Assert.Matches(@"La sesión expira en: 00:00:0[1-8]", Phone.Do("back"));
        WaitFor("La sesión expira en: 00:00:01");
        // The end of the session must be reported once, not repeated on the screen.
        Assert.Single(Regex.Matches(WaitFor("La sesión ha finalizado."), "La sesión ha finalizado."));
        var welcome = Answer("Aceptar");
        Assert.Contains("Bienvenido ══", welcome);
        Assert.DoesNotContain("Menú:", welcome);
    }

    [Fact]
    public void ProfileIsUpdatedThenDeleted()
    {
        LogIn();
        Menu("Perfil");
        WaitFor("«Rodríguez Peña»");
        Type("Teléfono celular*", "8295550000");
        Type("Dirección", "Calle Sol 3, Santiago");
        Tap("Actualizar");
        // The first Aceptar confirms the update; the one after the success message closes it and
        // lands on the home page.
        Answer("Aceptar");
        WaitFor("Sus datos fueron actualizados correctamente.");
        Assert.Contains("Inicio ══", Answer("Aceptar"));
        var user = State.FindUser(Email)!;
        Assert.Equal(("8295550000", "Calle Sol 3, Santiago"), (user.MobileNumber, user.Address));

        Menu("Perfil");
        Tap("Eliminar cuenta");
        Answer("Aceptar");
        WaitFor("Su cuenta fue eliminada.");
        Assert.Contains("Bienvenido ══", Answer("Aceptar"));
        Assert.Null(State.FindUser(Email));
    }

    [Fact]
    public void LogoutReturnsToWelcome()
    {
        LogIn();
        Menu("Cerrar sesión");
        // Cancelling the logout prompt keeps the session, so the home page and its menu are still
        // shown.
        var home = Answer("Cancelar");
        Assert.Contains("Inicio ══", home);
        Assert.Contains("Menú:", home);
        Menu("Cerrar sesión");
        WaitFor("¿Seguro que desea cerrar sesión?");
        var welcome = Answer("Aceptar");
        Assert.Contains("Bienvenido ══", welcome);
        Assert.DoesNotContain("Menú:", welcome);
    }

    [Fact]
    public void CustomerServiceDialsItsNumber()
    {
        LogIn();
        Menu("Atención al cliente");
        WaitFor("(Llamar)");
        // Tapping Llamar returns the phone's note that the dialer was opened with that number.
        Assert.Contains("marcador abierto con el número 8002976872", Tap("Llamar"));
        Menu("Atención al cliente");
        WaitFor("(Cerrar)");
        Assert.Contains("Inicio ══", Tap("Cerrar"));
    }
}
