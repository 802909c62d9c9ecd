/*
 * Covers fault reports, service requests, the balance and consumption views, contract aliases,
 * contract groups and the invoice list with its PDF download. Expected values are computed from
 * the reseeded GatewayState and compared with the screen text. The state supplies the daily and
 * quarter-hour readings, the rates and the invoices. Charts print on screen as a row of
 * space-separated values. Send fills a request form for the office contract. Touch presses the
 * nearest numbered element above a text. Series formats readings the way a chart row is printed.
 * InGroup lists the supply ids in a group.
 */
using System.Text;
using System.Text.RegularExpressions;
using ApiGateway;
using PhoneHost;

namespace CYROTRA.App.Tests.Jobs;

public class ConsumptionAndRequestJobs(AppFixture app) : AppJob(app)
{
    /// <summary>
    /// Seeded supply ids; the group test shows Home and Prepaid start in the group "Hogar".
    /// </summary>
    private const string Home = "100245631";
    private const string Office = "100245648";
    private const string Prepaid = "200318705";

    [Fact]
    public void FaultReportIsRecorded()
    {
        LogIn();
        Menu("Reportar avería");
        Assert.Contains("Su reporte de falla fue registrado.", Send("Tipo de avería... ", "Cable caído", "Enviar Reporte"));
        var request = State.Requests.Single();
        // The picked "Cable caído" option is stored as type 3; the phone number and description
        // come from Send.
        Assert.Equal(("Fault report", Office, 3L, "8095550199", "Cable caído frente a la casa"), (request.Kind, request.Account, request.Type, request.Phone, request.Description));
        Assert.Contains("Inicio ══", Answer("Aceptar"));
    }

    [Fact]
    public void ServiceRequestFromHomeIsRecorded()
    {
        LogIn();
        Tap("Solicitar servicio");
        Assert.Contains("Su solicitud de servicio fue registrada.", Send("Tipo de servicio... ", "Reconexión", "Enviar Solicitud"));
        var request = State.Requests.Single();
        Assert.Equal(("Service request", Office, 1L, "8095550199"), (request.Kind, request.Account, request.Type, request.Phone));
        Assert.Contains("Inicio ══", Answer("Aceptar"));
    }

    [Fact]
    public void BalanceDetailShowsPrepaidAndPostpaidFiguresAndBothCharts()
    {
        var (prepaid, postpaid) = (Account(Prepaid), Account(Home));
        LogIn();
        Tap("Saldo");
        Pick("Selecciona un contrato...", Prepaid);
        var screen = Tap("Consultar saldo");
        // 820.50 is the seeded prepaid balance, dated GatewayState.Now.
        Assert.Contains($"Saldo: 820.50\nFecha del saldo: {GatewayState.Now:dd/MM/yyyy}", screen);
        // The reading shown is the value of the last daily reading, with two decimals.
        Assert.Contains($"Lectura: {prepaid.Daily[^1].Value:0.00}\n", screen);
        // The chart holds the last 30 daily readings; Series reverses them, so the last reading in
        // Daily comes first.
        Assert.Contains(Series(prepaid.Daily.TakeLast(30)), screen);
        // Touching the "Cada 15 minutos" tab switches to the chart of all of prepaid.Quarters.
        Assert.Contains(Series(prepaid.Quarters), Touch("Cada 15 minutos"));

        Tap("Cerrar");
        Pick("Selecciona un contrato...", Home);
        screen = Tap("Consultar saldo");
        // The month counted is the one of the last postpaid reading, from its first day on.
        var first = new DateTime(postpaid.Daily[^1].Date.Year, postpaid.Daily[^1].Date.Month, 1);
        var month = postpaid.Daily.Where(r => r.Date >= first).Select(r => r.Consumption).ToList();
        // The average is rounded before it is scaled: 12 days summing 120 kWh give 10.00, and at
        // rate 8 the cost is 10 × 30 × 8 = 2,400.00.
        var average = Math.Round(month.Sum() / month.Count, 2);
        // A postpaid balance is the sum of what is still pending on that contract's invoices.
        Assert.Contains($"Saldo: {State.Invoices.Where(i => i.Account == Home).Sum(i => i.Pending):0.00}\n", screen);
        Assert.Contains($"Consumo: {month.Sum():N2} kWh\n", screen);
        Assert.Contains($"Costo aproximado: RD$ {Math.Round(average * 30 * postpaid.Rate, 2):N2}\n", screen);
        Assert.Contains(Series(postpaid.Daily.TakeLast(30)), screen);
    }

    [Fact]
    public void ContractAliasIsChanged()
    {
        LogIn();
        Tap("Consumo");
        Tap("Alias");
        // The label keeps its trailing space, matching the field shown as "Alias : «".
        Type("Alias ", "Casa de playa");
        Assert.Contains("Casa de playa\n", Tap("Confirmar"));
        Assert.Equal("Casa de playa", Account(Home).Alias);
    }

    [Fact]
    public void GroupIsCreatedFromSelectedContractsRenamedAndDeleted()
    {
        LogIn();
        Tap("Consumo");
        Touch("Grupos");
        Tap("Añadir");
        Type("Nombre ", "Negocio");
        Tap("Crear");
        // Touching contracts in the new group's form selects them; Local is supply 200318712.
        Touch("Oficina");
        Touch("Local");
        Tap("Crear");
        Assert.Contains("Negocio", Answer("Aceptar"));
        Assert.Equal([Office, "200318712"], InGroup("Negocio"));

        Touch("Hogar");
        Tap("Editar");
        Type("Nombre ", "Familia");
        Tap("Confirmar");
        Answer("Aceptar");
        Assert.Equal([Home, Prepaid], InGroup("Familia"));
        // Renaming moves every member to the new name, so no account keeps the old one.
        Assert.Empty(InGroup("Hogar"));

        Touch("Familia");
        // "trash" is the delete button's caption.
        Tap("trash");
        Answer("Aceptar");
        // Only group membership is checked: no account is left in the deleted group.
        Assert.Empty(InGroup("Familia"));
    }

    [Fact]
    public void ContractDetailChartsItsLastTwelveMonths()
    {
        var office = Account(Office);
        var month = new DateTime(GatewayState.Now.Year, GatewayState.Now.Month, 1);
        // Sums the office's daily readings per calendar month, this month first and then eleven
        // back, in the order the screen must print them.
        var sums = Enumerable.Range(0, 12).Select(i => month.AddMonths(-i))
            .Select(m => office.Daily.Where(r => r.Date >= m && r.Date < m.AddMonths(1)).Sum(r => r.Consumption));
        LogIn();
        Tap("Consumo");
        var screen = Touch("Oficina");
        Assert.Contains("Contrato: " + Office, screen);
        Assert.Contains(": " + string.Join(" ", sums) + "\n", screen);
    }

    [Fact]
    public void InvoicesOfAPeriodAreListedAndOneIsDownloadedAsPdf()
    {
        var newest = State.Invoices.Where(i => i.Account == Office).MaxBy(i => i.Date)!;
        LogIn();
        Menu("Consulta de recibos");
        Pick("Selecciona un contrato...", Office);
        Pick("Período...", "3 meses");
        var list = Tap("Consultar recibos");
        // The office contract has three invoices in the last three months, each with its own
        // Descargar button.
        Assert.Equal(3, Regex.Count(list, @"\(Descargar\)"));
        Assert.Contains($"Recibo: {newest.Number}\nFecha: {newest.Date:dd/MM/yyyy}\nVence: {newest.DueDate:dd/MM/yyyy}\nMonto: RD$ {newest.Amount:N2}\n", list);
        // The download reports the saved file's path; the regex takes the part ending in .pdf
        // before " (".
        var file = Regex.Match(Tap("Descargar"), @"abre el archivo (.+\.pdf) \(").Groups[1].Value;
        // Latin1 maps each byte to one character, so the binary PDF can be searched for its header
        // and invoice number.
        var pdf = File.ReadAllText(file, Encoding.Latin1);
        Assert.StartsWith("%PDF", pdf);
        Assert.Contains($"Factura No. {newest.Number}", pdf);
    }

    /// <summary>Fills a request form for the office contract and sends it; returns the screen with the answer.</summary>
    private static string Send(string typeLabel, string type, string button)
    {
        Pick("Selecciona un contrato...", Office);
        Pick(typeLabel, type);
        Type("Número de teléfono ", "8095550199");
        Type("Descripción", "Cable caído frente a la casa");
        Tap(button);
        return WaitFor("alerta");
    }

    /// <summary>Touches the numbered thing the text is shown on or under: a tab, a list item, a card.</summary>
    private static string Touch(string text)
    {
        var screen = Screen;
        // The last [N] before the first occurrence of the text is the element that shows it or
        // holds it.
        return Phone.Do(Regex.Matches(screen[..screen.IndexOf(text)], @"\[(\d+)\]")[^1].Groups[1].Value);
    }

    /// <summary>
    /// Produces ": " and the consumptions joined by spaces, then a newline, as one chart row is
    /// printed.
    /// </summary>
    private static string Series(IEnumerable<Reading> readings) => ": " + string.Join(" ", readings.Reverse().Select(r => r.Consumption)) + "\n";

    private static SupplyAccount Account(string id) => State.Accounts.Single(a => a.SupplyId == id);

    private static string[] InGroup(string name) => State.Accounts.Where(a => a.Group == name).Select(a => a.SupplyId).ToArray();
}
