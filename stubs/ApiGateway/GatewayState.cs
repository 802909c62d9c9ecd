// Stands in for the utility's API gateway: its customers, supplies, cards, invoices, payments and
// requests, held in memory and loaded from gateway-seed.json beside the program.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ApiGateway;

public sealed class GatewayUser
{
    public string Email { get; set; } = "";
    public string Password { get; set; } = "";
    public string FirstName { get; set; } = "";
    public string Surname { get; set; } = "";
    public string MobileNumber { get; set; } = "";
    public string Address { get; set; } = "";
    public string IdentificationId { get; set; } = "";
    public bool Active { get; set; }
    public string? ActivationCode { get; set; }
    /// <summary>Devices (the app's tokenID) that passed the one-time code for this user.</summary>
    public List<string> Devices { get; set; } = [];
    public List<string> PushTokens { get; set; } = [];
}

public sealed class SupplyAccount
{
    public string SupplyId { get; set; } = "";
    /// <summary>IdentificationId of the customer that holds the supply.</summary>
    public string Customer { get; set; } = "";
    public string Name { get; set; } = "";
    public string? Alias { get; set; }
    public string? Group { get; set; }
    /// <summary>1 prepaid, 2 postpaid.</summary>
    public int Type { get; set; }
    public string Company { get; set; } = "";
    public string MeterSerialNumber { get; set; } = "";
    public string Address { get; set; } = "";
    public string Fee { get; set; } = "";
    /// <summary>Price of one kWh.</summary>
    public decimal Rate { get; set; }
    /// <summary>Mean daily use the history is drawn around.</summary>
    public decimal DailyKwh { get; set; }
    /// <summary>Meter reading a year ago, where the history starts.</summary>
    public decimal FirstReading { get; set; }
    /// <summary>Prepaid credit; a postpaid balance is what its invoices still owe.</summary>
    public decimal Balance { get; set; }
    public decimal Wallet { get; set; }
    /// <summary>How many of the latest monthly invoices are still unpaid at load time.</summary>
    public int PendingInvoices { get; set; }
    [JsonIgnore] public List<Reading> Daily { get; } = [];
    [JsonIgnore] public List<Reading> Quarters { get; } = [];
    public bool Prepaid => Type == 1;
}

public sealed record Reading(DateTime Date, decimal Consumption, decimal Value);

public sealed class Card
{
    public string Owner { get; set; } = "";
    public string Number { get; set; } = "";
    public string NameOnCard { get; set; } = "";
    public string? Alias { get; set; }
    public int Month { get; set; }
    public int Year { get; set; }
    public string Cvv { get; set; } = "";
    public bool Validated { get; set; }
    public string? ValidationCode { get; set; }
    /// <summary>The name the app shows and sends back for this card.</summary>
    public string Masked => Number[^4..];
    public string Type => Number[0] switch { '4' => "Visa", '5' or '2' => "Mastercard", '3' => "American Express", _ => "Tarjeta" };
}

public sealed class Invoice
{
    public long Number { get; set; }
    public string Account { get; set; } = "";
    public DateTime Date { get; set; }
    public DateTime DueDate { get; set; }
    public decimal Amount { get; set; }
    public decimal Consumption { get; set; }
    public decimal Pending { get; set; }
}

public sealed record Payment(long Number, string Account, DateTime Date, decimal Amount, decimal Consumption);

public sealed record TypeItem(long Id, string Name);

public sealed record SupportRequest(string Kind, string Email, string Account, long Type, string Description, string Phone, DateTime Date);

public sealed record SentCode(string Kind, string To, string Code);

public sealed class GatewayState
{
    sealed class Seed
    {
        public List<GatewayUser> Users { get; set; } = [];
        public List<SupplyAccount> Accounts { get; set; } = [];
        public List<Card> Cards { get; set; } = [];
        public List<TypeItem> FaultTypes { get; set; } = [];
        public List<TypeItem> ServiceTypes { get; set; } = [];
    }

    readonly string _seedPath;
    long _nextInvoice, _nextPayment;

    public List<GatewayUser> Users { get; private set; } = [];
    public List<SupplyAccount> Accounts { get; private set; } = [];
    public List<Card> Cards { get; private set; } = [];
    public List<Invoice> Invoices { get; } = [];
    public List<Payment> Payments { get; } = [];
    public List<TypeItem> FaultTypes { get; private set; } = [];
    public List<TypeItem> ServiceTypes { get; private set; } = [];
    public List<SupportRequest> Requests { get; } = [];
    /// <summary>Every code sent to a customer (activation, OTP, temporary password, card validation).</summary>
    public List<SentCode> Codes { get; } = [];
    /// <summary>Access token to the email it was issued for.</summary>
    public Dictionary<string, string> Tokens { get; } = [];
    /// <summary>Pending one-time codes by device (tokenID).</summary>
    public Dictionary<string, (string Email, string Code)> Otps { get; } = [];
    /// <summary>Session length, in seconds, that a login or a profile change grants.</summary>
    public int SessionSeconds { get; set; }

    public GatewayState(string seedPath)
    {
        _seedPath = seedPath;
        Reseed();
    }

    /// <summary>Local time without an offset, as the replies carry it.</summary>
    public static DateTime Now => DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

    public void Reseed()
    {
        var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(_seedPath), new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip })!;
        (Users, Accounts, Cards, FaultTypes, ServiceTypes) = (seed.Users, seed.Accounts, seed.Cards, seed.FaultTypes, seed.ServiceTypes);
        foreach (var list in new System.Collections.IList[] { Invoices, Payments, Requests, Codes })
            list.Clear();
        Tokens.Clear();
        Otps.Clear();
        SessionSeconds = 1800;
        _nextInvoice = 880001;
        _nextPayment = 550001;
        foreach (var account in Accounts)
            BuildHistory(account);
    }

    /// <summary>
    /// A year of days up to yesterday drawn around DailyKwh (seasonal curve plus a fixed per-day
    /// ripple), yesterday again in 15-minute steps, and a month of invoices (postpaid) or of
    /// recharges (prepaid) for each of the last twelve whole months.
    /// </summary>
    void BuildHistory(SupplyAccount account)
    {
        var today = Now.Date;
        var reading = account.FirstReading;
        var salt = account.SupplyId.Sum(c => c);
        for (var day = today.AddDays(-365); day < today; day = day.AddDays(1))
        {
            var season = 1 + 0.25 * Math.Cos(2 * Math.PI * (day.DayOfYear - 200) / 365.0);
            var ripple = ((DateOnly.FromDateTime(day).DayNumber * 37 + salt) % 21 - 10) / 100.0;
            var kwh = Math.Round(account.DailyKwh * (decimal)(season + ripple), 2);
            reading += kwh;
            account.Daily.Add(new Reading(day, kwh, reading));
        }

        var last = account.Daily[^1];
        var weights = Enumerable.Range(0, 96).Select(q => q / 4.0)
            .Select(h => 0.6 + 0.5 * Math.Exp(-(h - 8) * (h - 8) / 8) + 0.9 * Math.Exp(-(h - 20) * (h - 20) / 8)).ToList();
        var quarterReading = last.Value - last.Consumption;
        for (var q = 0; q < 96; q++)
        {
            var kwh = Math.Round(last.Consumption * (decimal)(weights[q] / weights.Sum()), 3);
            quarterReading += kwh;
            account.Quarters.Add(new Reading(last.Date.AddMinutes(15 * q), kwh, quarterReading));
        }

        var thisMonth = new DateTime(today.Year, today.Month, 1);
        for (var back = 12; back >= 1; back--)
        {
            var start = thisMonth.AddMonths(-back);
            var kwh = account.Daily.Where(r => r.Date >= start && r.Date < start.AddMonths(1)).Sum(r => r.Consumption);
            var amount = Math.Round(kwh * account.Rate, 2);
            if (account.Prepaid)
            {
                Payments.Add(new Payment(_nextPayment++, account.SupplyId, start.AddDays(2), amount, kwh));
                continue;
            }
            var invoice = new Invoice
            {
                Number = _nextInvoice++, Account = account.SupplyId, Date = start.AddMonths(1), DueDate = start.AddMonths(1).AddDays(20),
                Amount = amount, Consumption = kwh, Pending = back <= account.PendingInvoices ? amount : 0
            };
            Invoices.Add(invoice);
            if (invoice.Pending == 0)
                Payments.Add(new Payment(_nextPayment++, account.SupplyId, invoice.DueDate.AddDays(-3), amount, kwh));
        }
    }

    public GatewayUser? FindUser(string? email) =>
        Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));

    public GatewayUser? UserOf(HttpContext context)
    {
        var header = context.Request.Headers.Authorization.ToString();
        return header.StartsWith("Bearer ") && Tokens.TryGetValue(header[7..], out var email) ? FindUser(email) : null;
    }

    public string NewToken(GatewayUser user)
    {
        var token = Guid.NewGuid().ToString("N");
        Tokens[token] = user.Email;
        return token;
    }

    public IEnumerable<SupplyAccount> AccountsOf(GatewayUser user) => Accounts.Where(a => a.Customer == user.IdentificationId);

    public SupplyAccount? AccountOf(GatewayUser user, string? supplyId) => AccountsOf(user).FirstOrDefault(a => a.SupplyId == supplyId);

    public decimal BalanceOf(SupplyAccount account) =>
        account.Prepaid ? account.Balance : Invoices.Where(i => i.Account == account.SupplyId).Sum(i => i.Pending);

    /// <summary>Pays the account's unpaid invoices (at most that many), oldest first, and returns how much it used.</summary>
    public decimal PayInvoices(SupplyAccount account, decimal amount, int invoices = int.MaxValue)
    {
        var used = 0m;
        foreach (var invoice in Invoices.Where(i => i.Account == account.SupplyId && i.Pending > 0).OrderBy(i => i.DueDate).Take(invoices))
        {
            var part = Math.Min(amount - used, invoice.Pending);
            invoice.Pending -= part;
            used += part;
        }
        return used;
    }

    public long NextPaymentNumber() => _nextPayment++;

    public void RemoveUser(GatewayUser user)
    {
        Users.Remove(user);
        Cards.RemoveAll(c => c.Owner == user.Email);
        foreach (var token in Tokens.Where(t => t.Value == user.Email).Select(t => t.Key).ToList())
            Tokens.Remove(token);
    }

    /// <summary>Makes a code of the given digits, sends it (to the console) and keeps it.</summary>
    public string SendCode(string kind, string to, int digits, string prefix = "")
    {
        var code = prefix + Random.Shared.NextInt64((long)Math.Pow(10, digits - 1), (long)Math.Pow(10, digits));
        Codes.Add(new SentCode(kind, to, code));
        Console.WriteLine($"[gateway] {kind} for {to}: {code}");
        return code;
    }

    public string? LastCode(string kind, string to) => Codes.LastOrDefault(c => c.Kind == kind && c.To == to)?.Code;
}

