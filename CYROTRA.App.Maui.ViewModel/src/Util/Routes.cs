/*
 * Navigation route names kept as string constants and grouped by feature: general pages, cards,
 * services, history, balance, invoice queries and extra pages. Each value is the constant's own
 * name with a lowercase first letter, and new entries should follow that pattern.
 */
namespace CYROTRA.App.Maui.ViewModel.Util;

/// <summary>
/// Because these are const, their values are copied into referencing code at compile time, so
/// changing one means rebuilding every project that uses it.
/// </summary>
public static class Routes
{
    // Rutas generales
    public const string Home = "home";
    public const string HomeLoguedPage = "homeLoguedPage";
    public const string Profile= "profile";
    public const string Login= "login";
    public const string Logout= "logout";
    public const string RegisterUser= "registerUser";
    
    // Tarjetas
    public const string AddCard= "addCard";
    public const string CardManager= "cardManager";
    public const string Recharge = "recharge";
    public const string PaymentMethod = "paymentMethod";
    // Servicios
    public const string ValidateData = "validateData";
    public const string RequestService = "requestService";
    public const string ReportFailure = "reportFailure";
    // Historico
    public const string PaymentHistory = "paymentHistory";
    public const string PaymentHistoryDetail = "paymentHistoryDetail";
    public const string ConsumerGraph = "consumerGraph";
    public const string ConsumerGraphDetail = "consumerGraphDetail";
    // Saldo 
    public const string Balance = "balance";
    public const string BalanceDetail = "balanceDetail";
    public const string UseAdvance = "useAdvance";
    public const string PayInvoices = "payInvoices";
    // Consulta Recibos
    public const string SelectContract = "selectContract";
    public const string InvoiceQuery = "invoiceQuery";
    public const string InvoiceQueryDetail = "invoiceQueryDetail";
    // Anexas    
    public const string CustomerService = "customerService";
    public const string PassChange = "passChange";
}
