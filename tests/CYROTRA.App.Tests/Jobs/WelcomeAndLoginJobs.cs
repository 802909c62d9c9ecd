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
        Assert.Contains(State.Users[0].Devices, device => device.Length > 0);
    }
}
