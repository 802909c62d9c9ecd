/*
 * Covers cards and payments: adding a card, validating it with the code the gateway recorded,
 * deleting a card, a recharge paid by card, using the advance, paying selected invoices and the
 * payment history. Besides the AppJob helpers, two local ones are used. PayWithSeededCard
 * completes the shared payment method page with the seeded validated card ending in 1111. TapAfter
 * finds a list item's own button by searching only the screen text after that item. The expected
 * figures rest on the seed that AppJob restores before each test: balances, wallet and invoices.
 */
using System.Text.RegularExpressions;
using ApiGateway;
using PhoneHost;

namespace CYROTRA.App.Tests.Jobs;

public class CardAndPaymentJobs(AppFixture app) : AppJob(app)
{
    /// <summary>
    /// Supply id of the seeded prepaid contract used by the recharge, advance and history tests.
    /// </summary>
    private const string Prepaid = "200318705";

    [Fact]
    public void CardIsAddedValidatedWithTheSentCodeAndDeleted()
    {
        LogIn();
        Menu("Mis tarjetas");
        // The card still to validate comes first.
        Assert.Matches(@"4444\nMastercard\nSin validar[\s\S]*1111\nVisa\nValidada", WaitFor("Validada"));
        Tap("Agregar tarjeta");
        Type("Nombre en la tarjeta*", "ANA PEREZ");
        Type("Número de tarjeta*", "4012888888881881");
        Type("Alias*", "Viajes");
        Pick("Mes", "07");
        Pick("Año", "2031");
        Type("CVV*", "321");
        Tap("Guardar");
        var added = State.Cards.Single(c => c.Number == "4012888888881881");
        // The month and year picked on the form must be stored as the numbers 7 and 2031, and the
        // new card starts unvalidated.
        Assert.Equal(("ANA PEREZ", "Viajes", 7, 2031, "321", false), (added.NameOnCard, added.Alias, added.Month, added.Year, added.Cvv, added.Validated));

        Tap("Actualizar");
        TapAfter("**** **** **** 1881", "Validar");
        Type("Código", State.Codes.Last(c => c.Kind == "Card validation code").Code);
        // Searching after the code field picks the form's Validar button, not the card's own
        // Validar shown higher up.
        TapAfter("Código", "Validar");
        Answer("Aceptar");
        Assert.True(added.Validated);
        Assert.Contains("**** **** **** 1881\nVisa\nValidada", Screen);

        // Deletes the seeded unvalidated Mastercard, whose full number in state is
        // 5555555555554444.
        TapAfter("**** **** **** 4444", "Eliminar");
        Answer("Aceptar");
        Assert.DoesNotContain(State.Cards, c => c.Number == "5555555555554444");
        Assert.DoesNotContain("5555", Screen);
    }

    [Fact]
    public void RechargePaidByCardEndsOnTheConfirmationWithTheOrder()
    {
        LogIn();
        Menu("Recarga");
        Pick("Selecciona un contrato...", Prepaid);
        Tap("Recargar");
        Type("Monto", "500");
        Tap("Continuar");
        var screen = PayWithSeededCard();
        var payment = State.Payments.Last();
        Assert.Equal((Prepaid, 500m), (payment.Account, payment.Amount));
        // 1320.50 is the seeded prepaid balance of 820.50 (see the balance test) plus the 500
        // paid.
        Assert.Equal(1320.50m, Account(Prepaid).Balance);
        Assert.Contains("RD$  500.00", screen);
        // The payment's own number is shown as the approval number on the confirmation.
        Assert.Matches($@"aprobación es\n\s*{payment.Number}\n", screen);
        Assert.Contains("Recarga ══", Tap("Regresar"));
    }

    [Fact]
    public void AdvanceMovesFromTheWalletToTheBalance()
    {
        LogIn();
        Menu("Recarga");
        Pick("Selecciona un contrato...", Prepaid);
        Tap("Usar anticipo");
        Type("Monto a utilizar", "150");
        Assert.Contains("Se ha solicitado el uso de RD$ 150.00 de su anticipo.", Tap("Confirmar"));
        // 150 moves from the wallet to the balance: 820.50 + 150 = 970.50, and the wallet keeps
        // 50, so it held 200 before.
        Assert.Equal((50m, 970.50m), (Account(Prepaid).Wallet, Account(Prepaid).Balance));
    }

    [Fact]
    public void SelectedInvoicesArePaidByCard()
    {
        // Takes the first pending invoice of each account, in the order State.Invoices lists them.
        var oldest = State.Invoices.Where(i => i.Pending > 0).GroupBy(i => i.Account).Select(g => g.First()).ToList();
        LogIn();
        Menu("Pagar recibos");
        foreach (var invoice in oldest)
            TapAfter($"Recibo: {invoice.Number}", "Seleccionar");
        // The total shown is the sum of the selected invoices' full amounts, formatted with two
        // decimals.
        Assert.Contains($"Total a pagar: RD$ {oldest.Sum(i => i.Amount):N2}", Tap("Pagar"));
        Tap("Continuar");
        // Continuing raises an alert first; accepting it opens the payment method page.
        WaitFor("alerta");
        Assert.Contains("Método de pago ══", Answer("Aceptar"));
        PayWithSeededCard();
        Assert.All(oldest, invoice => Assert.Equal(0m, invoice.Pending));
        // Exactly one pending invoice remains, so the seed holds one more pending invoice than the
        // ones selected here.
        Assert.Single(State.Invoices, i => i.Pending > 0);
        var unpaid = Tap("Regresar");
        Assert.All(oldest, invoice => Assert.DoesNotContain($"Recibo: {invoice.Number}", unpaid));
    }

    [Fact]
    public void PaymentHistoryListsThePaymentsOfThePeriod()
    {
        LogIn();
        Tap("Historial de pagos");
        Pick("Selecciona un contrato...", Prepaid);
        Pick("Período...", "3 meses");
        var screen = Tap("Consultar pagos");
        var payments = State.Payments.Where(p => p.Account == Prepaid).ToList();
        // Expected rows are this contract's payments dated no earlier than three months before
        // GatewayState.Now.
        var shown = payments.Where(p => p.Date >= GatewayState.Now.AddMonths(-3)).ToList();
        Assert.NotEmpty(shown);
        Assert.All(shown, p => Assert.Contains($"Pago: {p.Number}\nFecha: {p.Date:dd/MM/yyyy}\nMonto: RD$ {p.Amount:N2}", screen));
        // Counting "Pago: " also makes sure no payment outside the period is listed.
        Assert.Equal(shown.Count, Regex.Matches(screen, "Pago: ").Count);
    }

    private static SupplyAccount Account(string id) => State.Accounts.Single(a => a.SupplyId == id);

    /// <summary>On the payment method page: the seeded validated card, then its month, year and CVV.</summary>
    private static string PayWithSeededCard()
    {
        Pick("Selecciona una tarjeta...", "1111");
        Tap("Continuar");
        Pick("Mes", "12");
        Pick("Año", "2030");
        Type("CVV", "123");
        Tap("Confirmar");
        // The confirmation page is recognised by its Regresar button, and its text is returned for
        // the callers' checks.
        return WaitFor("(Regresar)");
    }

    /// <summary>Taps the first button of that caption shown after the text (e.g. a list item's own button).</summary>
    private static string TapAfter(string text, string caption)
    {
        var screen = Screen;
        Assert.Contains(text, screen);
        // The search starts at the first occurrence of the text, so the nearest button of that
        // caption below it wins.
        var button = Regex.Match(screen[screen.IndexOf(text)..], @"\[(\d+)\] \(" + Regex.Escape(caption) + @"\)");
        Assert.True(button.Success, $"No «{caption}» after «{text}»:\n{screen}");
        return Phone.Do(button.Groups[1].Value);
    }
}
