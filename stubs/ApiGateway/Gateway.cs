// Stands in for the utility's API gateway: the REST endpoints the app's business services call,
// answered from GatewayState and the request.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ApiGateway;

public static class Gateway
{
    record LoginBody(string? UserName, string? Password, string? DeviceType, string? TokenID);
    record OtpBody(string? Otp, string? TokenID);
    record RegisterBody(string? Name, string? Email, string? Password, string? IdentificationId, string? Phone);
    record CodeBody(string? Code, string? Email);
    record PasswordBody(string? UserEmail, string? PasswordCurrent, string? PasswordNew);
    record PushTokenBody(string? DeviceType, string? OldToken, string? NewToken);
    record ProfileBody(string? FirstName, string? SurName, string? MobileNumber, string? Address);
    record AliasBody(string? Account, string? Alias);
    record GroupBody(List<string?>? Accounts, string? Name);
    record AdvanceBody(string? Account, decimal Amount);
    record CardBody(string? Number, string? Alias, string? NameOnCard, int Month, int Year, string? Cvv);
    record ValidateCardBody(string? Number, string? ValidationCode);
    record PaymentBody(string? CardNumber, string? Cvv, decimal[]? Amounts, bool IsAdvance, int Month, int Year, string[]? Accounts);
    record RequestBody(string? Account, string? Description, long FaultType, long ServiceType, string? Phone);

    record LoginReply(
        [property: JsonPropertyName("access_token")] string? AccessToken,
        [property: JsonPropertyName("token_type")] string? TokenType,
        [property: JsonPropertyName("expire_in")] int ExpireIn,
        [property: JsonPropertyName("registered")] bool Registered);

    const string UnauthorizedBody = "{\"type\":\"https://httpstatuses.com/401\",\"title\":\"Unauthorized\",\"status\":401}";
    static readonly JsonSerializerOptions ReadOptions = new(JsonSerializerDefaults.Web);
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var state = new GatewayState(Path.Combine(AppContext.BaseDirectory, "gateway-seed.json"));
        builder.Services.AddSingleton(state);
        var app = builder.Build();

        // One request at a time touches the state.
        var gate = new SemaphoreSlim(1);
        var open = app.MapGroup("").AddEndpointFilter(async (context, next) =>
        {
            await gate.WaitAsync();
            try { return await next(context); }
            finally { gate.Release(); }
        });
        var api = open.MapGroup("").AddEndpointFilter(async (context, next) =>
            state.UserOf(context.HttpContext) is null
                ? Results.Content(UnauthorizedBody, "application/problem+json", statusCode: 401)
                : await next(context));
        GatewayUser Me(HttpContext context) => state.UserOf(context)!;

        // ---------- auth ----------
        open.MapPost("/auth/login", async (HttpContext context) =>
        {
            var body = await Body<LoginBody>(context);
            var user = state.FindUser(body.UserName);
            if (user is null || user.Password != body.Password)
                return Json(new LoginReply(null, null, 0, false), 401);
            if (!user.Active)
                return Conflict("La cuenta no ha sido activada, use el código de activación enviado a su correo.");
            var registered = user.Devices.Contains(body.TokenID ?? "");
            if (!registered)
                state.Otps[body.TokenID ?? ""] = (user.Email, state.SendCode("OTP", user.Email, 5));
            return Json(new LoginReply(state.NewToken(user), "Bearer", state.SessionSeconds, registered));
        });

        open.MapGet("/auth/send-OTP", (HttpContext context) =>
        {
            var device = context.Request.Query["tokenId"].ToString();
            var email = state.UserOf(context)?.Email ?? (state.Otps.TryGetValue(device, out var pending) ? pending.Email : null);
            if (email is null)
                return Conflict("No hay un inicio de sesión pendiente para este dispositivo.");
            state.Otps[device] = (email, state.SendCode("OTP", email, 5));
            return Results.NoContent();
        });

        open.MapPost("/auth/validate-OTP", async (HttpContext context) =>
        {
            var body = await Body<OtpBody>(context);
            if (!state.Otps.TryGetValue(body.TokenID ?? "", out var pending) || pending.Code != body.Otp)
                return Conflict("El código OTP no es válido.");
            state.Otps.Remove(body.TokenID!);
            state.FindUser(pending.Email)?.Devices.Add(body.TokenID!);
            return Results.NoContent();
        });

        open.MapPost("/auth/register", async (HttpContext context) =>
        {
            var body = await Body<RegisterBody>(context);
            if (state.FindUser(body.Email) is not null)
                return Conflict("Cliente ya existe.");
            var names = (body.Name ?? "").Trim().Split(' ', 2);
            state.Users.Add(new GatewayUser
            {
                Email = body.Email ?? "", Password = body.Password ?? "", FirstName = names[0], Surname = names.ElementAtOrDefault(1) ?? "",
                MobileNumber = body.Phone ?? "", IdentificationId = body.IdentificationId ?? "",
                ActivationCode = state.SendCode("Activation code", body.Email ?? "", 6)
            });
            return Results.NoContent();
        });

        open.MapPost("/auth/activate", async (HttpContext context) =>
        {
            var body = await Body<CodeBody>(context);
            var user = state.FindUser(body.Email);
            if (user is null || user.ActivationCode is null || user.ActivationCode != body.Code?.Trim())
                return Conflict("El código de activación no es válido.");
            user.Active = true;
            return Results.NoContent();
        });

        open.MapPost("/auth/forgot", async (HttpContext context) =>
        {
            var body = await Body<CodeBody>(context);
            var user = state.FindUser(body.Email);
            if (user is null)
                return Conflict("El correo no está registrado.");
            user.Password = state.SendCode("Temporary password", user.Email, 6, "Tmp");
            return Results.NoContent();
        });

        open.MapPost("/auth/set-password", async (HttpContext context) =>
        {
            var body = await Body<PasswordBody>(context);
            var user = state.FindUser(body.UserEmail);
            if (user is null || user.Password != body.PasswordCurrent)
                return Conflict("Bussiness Errors: la contraseña actual no es correcta.");
            user.Password = body.PasswordNew ?? "";
            return Results.NoContent();
        });

        api.MapPost("/auth/update-token", async (HttpContext context) =>
        {
            var body = await Body<PushTokenBody>(context);
            var user = Me(context);
            user.PushTokens.Remove(body.OldToken ?? "");
            user.PushTokens.Add(body.NewToken ?? "");
            return Results.NoContent();
        });

        api.MapGet("/auth/userinfo", (HttpContext context) =>
        {
            var user = Me(context);
            return Json(new
            {
                user.Email, user.FirstName, user.Surname, user.MobileNumber,
                Properties = new Dictionary<string, string> { ["Address"] = user.Address }
            });
        });

        api.MapPut("/account", async (HttpContext context) =>
        {
            var body = await Body<ProfileBody>(context);
            var user = Me(context);
            (user.FirstName, user.Surname, user.MobileNumber, user.Address) =
                (body.FirstName ?? user.FirstName, body.SurName ?? user.Surname, body.MobileNumber ?? user.MobileNumber, body.Address ?? user.Address);
            return Json(new LoginReply(state.NewToken(user), "Bearer", state.SessionSeconds, true));
        });

        api.MapDelete("/account", (HttpContext context) =>
        {
            state.RemoveUser(Me(context));
            return Results.NoContent();
        });

        // ---------- customer ----------
        api.MapGet("/customer/accounts", (HttpContext context) => Json(state.AccountsOf(Me(context)).Select(a => new
        {
            a.Company, a.SupplyId, a.Name, a.MeterSerialNumber, a.Alias, a.Group, a.Type, Balance = state.BalanceOf(a), a.Wallet
        })));

        api.MapPut("/customer/update-alias", async (HttpContext context) =>
        {
            var body = await Body<AliasBody>(context);
            var account = state.AccountOf(Me(context), body.Account);
            if (account is null)
                return Conflict("El contrato no existe.");
            account.Alias = body.Alias;
            return Results.NoContent();
        });

        // add-group and update-group put the listed accounts in the group (update-group first
        // empties it); delete-group takes the listed accounts out of it, and they must be in it.
        async Task<IResult> SetGroup(HttpContext context, bool replace, bool clear)
        {
            var body = await Body<GroupBody>(context);
            var user = Me(context);
            var accounts = (body.Accounts ?? []).Where(id => id is not null).Select(id => state.AccountOf(user, id)).ToList();
            if (accounts.Any(a => a is null) || string.IsNullOrWhiteSpace(body.Name) || clear && accounts.Any(a => a!.Group != body.Name))
                return Conflict("El grupo o alguno de sus contratos no existe.");
            if (replace)
                foreach (var account in state.AccountsOf(user).Where(a => a.Group == body.Name))
                    account.Group = null;
            foreach (var account in accounts)
                account!.Group = clear ? null : body.Name;
            return Results.NoContent();
        }
        api.MapPost("/customer/add-group", Task<IResult> (HttpContext context) => SetGroup(context, false, false));
        api.MapPut("/customer/update-group", Task<IResult> (HttpContext context) => SetGroup(context, true, false));
        api.MapDelete("/customer/delete-group", Task<IResult> (HttpContext context) => SetGroup(context, false, true));

        api.MapGet("/customer/postpaid-balance", (HttpContext context) =>
        {
            var account = state.AccountOf(Me(context), context.Request.Query["account"]);
            if (account is null)
                return Conflict("El contrato no existe.");
            var start = account.Daily[^1].Date;
            start = new DateTime(start.Year, start.Month, 1);
            var period = account.Daily.Where(r => r.Date >= start).ToList();
            var consumption = period.Sum(r => r.Consumption);
            var average = Math.Round(consumption / period.Count, 2);
            return Json(new
            {
                account.Company, account.SupplyId, account.Fee, account.Name, account.Address,
                DateStartReading = start, DateEndReading = period[^1].Date,
                Consumption = consumption, AverageByDate = average, ThirtyDaysScreening = average * 30,
                ApproximateCost = Math.Round(average * 30 * account.Rate, 2),
                Balance = Money(state.BalanceOf(account)),
                StartReading = period[0].Value - period[0].Consumption, EndReading = period[^1].Value,
                DailyConsumption = Consumptions(account, account.Daily), HoursConsumption = Consumptions(account, account.Quarters)
            });
        });

        api.MapGet("/customer/prepaid-balance", (HttpContext context) =>
        {
            var account = state.AccountOf(Me(context), context.Request.Query["account"]);
            if (account is null)
                return Conflict("El contrato no existe.");
            // Days of supply the credit buys at the last month's mean daily cost.
            var dailyCost = account.Daily.TakeLast(30).Average(r => r.Consumption) * account.Rate;
            var days = (int)Math.Floor(account.Balance / dailyCost);
            return Json(new
            {
                BalanceDate = GatewayState.Now.ToString("dd/MM/yyyy HH:mm", Invariant),
                Balance = Money(account.Balance),
                Reading = account.Daily[^1].Value.ToString("0.00", Invariant),
                PowerOutage = $"{days} días",
                PowerOutageDate = GatewayState.Now.Date.AddDays(days).ToString("dd/MM/yyyy", Invariant),
                account.MeterSerialNumber,
                DailyConsumption = Consumptions(account, account.Daily), HoursConsumption = Consumptions(account, account.Quarters)
            });
        });

        // ---------- payments ----------
        api.MapPost("/payment/use-advance", async (HttpContext context) =>
        {
            var body = await Body<AdvanceBody>(context);
            var account = state.AccountOf(Me(context), body.Account);
            if (account is null)
                return Conflict("El contrato no existe.");
            if (body.Amount < 1)
                return Conflict("El monto no puede ser 0");
            if (body.Amount > account.Wallet)
                return Conflict("El monto a utilizar debe ser menor o igual al anticipo disponible");
            account.Wallet -= body.Amount;
            if (account.Prepaid)
                account.Balance += body.Amount;
            else
                account.Wallet += body.Amount - state.PayInvoices(account, body.Amount);
            return Results.NoContent();
        });

        api.MapGet("/payment/{account}/{months:int}", (HttpContext context, string account, int months) =>
        {
            if (state.AccountOf(Me(context), account) is null)
                return Conflict("El contrato no existe.");
            var from = GatewayState.Now.AddMonths(-months);
            return Json(state.Payments.Where(p => p.Account == account && p.Date >= from).OrderByDescending(p => p.Date)
                .Select(p => new { p.Number, p.Date, p.Amount, p.Consumption }));
        });

        // The total goes, in this order: to the wallet of the first account when it is an advance;
        // otherwise to the oldest unpaid invoice of each listed postpaid account (the app lists an
        // account once for each invoice chosen), then to their other unpaid invoices, oldest first,
        // and what is left to the first account (prepaid credit, or postpaid wallet).
        api.MapPost("/payment/add-payment", async (HttpContext context) =>
        {
            var body = await Body<PaymentBody>(context);
            var user = Me(context);
            var card = state.Cards.FirstOrDefault(c => c.Owner == user.Email && c.Masked == body.CardNumber);
            if (card is null)
                return Conflict("La tarjeta no existe.");
            if (!card.Validated)
                return Conflict("La tarjeta no ha sido validada.");
            if (card.Cvv != body.Cvv || card.Month != body.Month || card.Year != body.Year)
                return Conflict("Los datos de la tarjeta no son correctos.");
            var total = body.Amounts?.Sum() ?? 0;
            if (total < 1)
                return Conflict("El monto no puede ser 0");
            var accounts = (body.Accounts ?? []).Distinct().Select(id => state.AccountOf(user, id)).ToList();
            if (accounts.Count == 0 || accounts.Any(a => a is null))
                return Conflict("El contrato no existe.");

            var applied = accounts.ToDictionary(a => a!, _ => 0m);
            var rest = total;
            if (!body.IsAdvance)
                foreach (var (account, invoices) in body.Accounts!.Select(id => (state.AccountOf(user, id), 1))
                             .Concat(accounts.Select(a => (a, int.MaxValue))).Where(p => !p.Item1!.Prepaid))
                {
                    var used = state.PayInvoices(account!, rest, invoices);
                    applied[account!] += used;
                    rest -= used;
                }
            var first = accounts[0]!;
            if (rest > 0)
            {
                if (first.Prepaid && !body.IsAdvance)
                    first.Balance += rest;
                else
                    first.Wallet += rest;
                applied[first] += rest;
            }

            var order = state.NextPaymentNumber();
            foreach (var (account, amount) in applied.Where(p => p.Value > 0))
                state.Payments.Add(new Payment(order, account.SupplyId, GatewayState.Now, amount, Math.Round(amount / account.Rate, 2)));
            return Json(new
            {
                ResponseCode = "00", OrderId = order.ToString(Invariant), TransactionId = Digits(12), Validate = "OK", Approved = true,
                Receipt = $"RD$ {Money(total)} - {card.Masked}", AuthorizationCode = Digits(6), RetrivalReferenceNumber = Digits(12)
            });
        });

        // ---------- cards ----------
        api.MapGet("/card", (HttpContext context) =>
            Json(state.Cards.Where(c => c.Owner == Me(context).Email).Select(c => new { CardNumber = c.Masked, c.Type, c.Validated })));

        api.MapPost("/card/add-card", async (HttpContext context) =>
        {
            var body = await Body<CardBody>(context);
            var user = Me(context);
            var card = new Card
            {
                Owner = user.Email, Number = new string((body.Number ?? "").Where(char.IsDigit).ToArray()), NameOnCard = body.NameOnCard ?? "",
                Alias = body.Alias, Month = body.Month, Year = body.Year, Cvv = body.Cvv ?? ""
            };
            if (card.Number.Length < 12)
                return Conflict("El número de tarjeta no es válido.");
            if (state.Cards.Any(c => c.Owner == user.Email && c.Masked == card.Masked))
                return Conflict("La tarjeta ya está registrada.");
            card.ValidationCode = state.SendCode("Card validation code", card.Masked, 6);
            state.Cards.Add(card);
            return Results.NoContent();
        });

        api.MapPut("/card/validate-card", async (HttpContext context) =>
        {
            var body = await Body<ValidateCardBody>(context);
            var card = state.Cards.FirstOrDefault(c => c.Owner == Me(context).Email && c.Masked == body.Number);
            if (card is null || card.ValidationCode != body.ValidationCode?.Trim())
                return Conflict("El código de validación no es correcto.");
            card.Validated = true;
            return Results.NoContent();
        });

        api.MapDelete("/card/delete-card", (HttpContext context) =>
        {
            var email = Me(context).Email;
            return state.Cards.RemoveAll(c => c.Owner == email && c.Masked == context.Request.Query["cardNumber"]) == 0
                ? Conflict("La tarjeta no existe.")
                : Results.NoContent();
        });

        // ---------- invoices ----------
        api.MapGet("/invoice/pending", (HttpContext context) =>
        {
            var accounts = state.AccountsOf(Me(context)).ToDictionary(a => a.SupplyId);
            return Json(state.Invoices.Where(i => i.Pending > 0 && accounts.ContainsKey(i.Account)).OrderBy(i => i.DueDate).Select(i => new
            {
                i.Number, i.Date, i.DueDate, i.Amount, i.Consumption, i.Pending, i.Account,
                Type = accounts[i.Account].Prepaid ? "Prepago" : "Postpago"
            }));
        });

        api.MapGet("/invoice/download", (HttpContext context) =>
        {
            var account = state.AccountOf(Me(context), context.Request.Query["account"]);
            var invoice = state.Invoices.FirstOrDefault(i => i.Account == account?.SupplyId && i.Number.ToString(Invariant) == context.Request.Query["number"]);
            return invoice is null
                ? Conflict("La factura no existe.")
                : Results.Bytes(InvoicePdf.Build(invoice, account!), "application/pdf", $"factura-{invoice.Number}.pdf");
        });

        api.MapGet("/invoice/{account}/{months:int}", (HttpContext context, string account, int months) =>
        {
            if (state.AccountOf(Me(context), account) is null)
                return Conflict("El contrato no existe.");
            var from = GatewayState.Now.AddMonths(-months);
            return Json(state.Invoices.Where(i => i.Account == account && i.Date >= from).OrderByDescending(i => i.Date)
                .Select(i => new { i.Number, i.Date, i.DueDate, i.Amount, Paid = i.Pending == 0, i.Consumption }));
        });

        // ---------- support ----------
        api.MapGet("/support/fault-types", () => Json(state.FaultTypes));
        api.MapGet("/support/service-types", () => Json(state.ServiceTypes));
        api.MapPost("/support/add-fault", Task<IResult> (HttpContext context) => AddRequest(context, "Fault report", state.FaultTypes, b => b.FaultType));
        api.MapPost("/support/add-service", Task<IResult> (HttpContext context) => AddRequest(context, "Service request", state.ServiceTypes, b => b.ServiceType));

        async Task<IResult> AddRequest(HttpContext context, string kind, List<TypeItem> types, Func<RequestBody, long> type)
        {
            var body = await Body<RequestBody>(context);
            var user = Me(context);
            if (state.AccountOf(user, body.Account) is null || types.All(t => t.Id != type(body)))
                return Conflict("El contrato o el tipo de solicitud no existe.");
            var request = new SupportRequest(kind, user.Email, body.Account!, type(body), body.Description ?? "", body.Phone ?? "", GatewayState.Now);
            state.Requests.Add(request);
            Console.WriteLine($"[gateway] {kind} {state.Requests.Count} for {request.Account}: type {request.Type}, phone {request.Phone}, \"{request.Description}\"");
            return Results.NoContent();
        }

        return app;
    }

    static async Task<T> Body<T>(HttpContext context) =>
        await JsonSerializer.DeserializeAsync<T>(context.Request.Body, ReadOptions) ?? throw new BadHttpRequestException("Empty body");

    static IEnumerable<object> Consumptions(SupplyAccount account, List<Reading> readings) =>
        readings.Select(r => new { Account = account.SupplyId, r.Date, r.Consumption, Reading = r.Value });

    static string Money(decimal value) => value.ToString("0.00", Invariant);

    static string Digits(int count) => string.Concat(Enumerable.Range(0, count).Select(_ => Random.Shared.Next(10)));

    static IResult Conflict(string message) => Json(new { message }, 409);

    static IResult Json(object value, int status = 200) =>
        Results.Content(JsonSerializer.Serialize(value), "application/json", statusCode: status);
}
