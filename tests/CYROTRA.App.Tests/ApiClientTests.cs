/*
 * Drives the app's REST client against the gateway fixture, checking how each kind of reply comes
 * back. A single object, an array, an empty body and raw bytes all arrive in the Data list, while
 * conflict and ended-session replies become exceptions. Each test reseeds the gateway first, so
 * the counts and messages it checks come from the seeded state and not from an earlier test.
 */
using System.Text;
using CYROTRA.App.Core.DTOs;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Enums;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Core.DTOs.Responses;
using Microsoft.Extensions.Logging.Abstractions;
using RestSharp;
using AppApiClient = CYROTRA.App.Core.Infrastructure.Data.ApiClient;
using LoggingApiClient = CYROTRA.App.Infrastructure.RestClient.ApiClient;

namespace CYROTRA.App.Tests;

[Collection(GatewayFixture.Collection)]
public class ApiClientTests(GatewayFixture gateway)
{
    private static readonly Dictionary<string, string> NoParameters = [];
    private static readonly LoginRequest Login = new(GatewayFixture.Email, GatewayFixture.Password, "Android", "device-1");

    /// <summary>
    /// Reseeds before building the client, so a test that changes data, such as the alias update,
    /// leaves nothing behind for the next one.
    /// </summary>
    private AppApiClient Client()
    {
        gateway.Reseed();
        return new AppApiClient { BaseUrl = gateway.BaseUrl };
    }

    [Fact]
    public async Task ReadsObjectArrayAndNoContentReplies()
    {
        var client = Client();
        // A single-object reply still comes back as a list in Data, hence Single(). The login
        // token is then set as BearerToken for the calls that follow.
        var login = (await client.Post<LoginRequest, LoginResponse>("/auth/login", Login, true)).Data.Single();
        Assert.Equal("Bearer", login.TokenType);
        Assert.True(login.ExpireIn > 0);
        client.BearerToken = login.AccessToken;

        var accounts = (await client.Get<AccountDto>("/customer/accounts", NoParameters)).Data;
        Assert.Equal(4, accounts.Count);
        Assert.Contains(accounts, a => a.Type == AccountType.Prepago && a.Wallet > 0);

        var alias = await client.Put<UpdateAliasReq, string>("/customer/update-alias", new UpdateAliasReq { Account = accounts[0].SupplyId, Alias = "Recibos en PDF" });
        // A reply with no content yields an empty Data list.
        Assert.Empty(alias.Data);
        Assert.Contains((await client.Get<AccountDto>("/customer/accounts", NoParameters)).Data, a => a.Alias == "Recibos en PDF");

        var invoice = gateway.State.Invoices[0];
        // Bytes are taken as the raw body: the first five bytes of the downloaded invoice must be
        // the PDF signature.
        var pdf = (await client.Get<byte[]>("/invoice/download", new Dictionary<string, string>
        {
            { "account", invoice.Account },
            { "number", invoice.Number.ToString() }
        })).Data.Single();
        Assert.Equal("%PDF-", Encoding.ASCII.GetString(pdf, 0, 5));
    }

    [Fact]
    public async Task TurnsConflictAndEndedSessionIntoExceptions()
    {
        var client = Client();
        // The seeded customer already uses this email, so the gateway's conflict reply surfaces as
        // a BusinessException carrying the server's message.
        var conflict = await Assert.ThrowsAsync<BusinessException>(() => client.Post<RegisterUserRequest, RegisterResponse>("/auth/register",
            new RegisterUserRequest("Ana Pérez", GatewayFixture.Email, "Clave2025", "Clave2025", "00112345678", "8095550000", "device-1")));
        Assert.Equal("Cliente ya existe.", conflict.Message);

        client.BearerToken = (await client.Post<LoginRequest, LoginResponse>("/auth/login", Login, true)).Data.Single().AccessToken;
        var missing = await Assert.ThrowsAsync<BusinessException>(() => client.Delete("/card/delete-card", new Dictionary<string, string> { { "cardNumber", "0000" } }));
        Assert.Equal("La tarjeta no existe.", missing.Message);

        // A token the gateway does not accept gives an AuthenticationException, kept apart from
        // the business errors above.
        client.BearerToken = "ended-session";
        var ended = await Assert.ThrowsAsync<AuthenticationException>(() => client.Get<AccountDto>("/customer/accounts", NoParameters));
        Assert.Equal("La sesión ha finalizado", ended.Message);
    }

    [Fact]
    public async Task LoggingClientReadsTheLoginReply()
    {
        gateway.Reseed();
        // This client takes its RestClient and logger from outside. A null logger is enough to
        // check that it parses the same login reply.
        var client = new LoggingApiClient(new RestClient(), NullLogger<LoggingApiClient>.Instance) { BaseUrl = gateway.BaseUrl };
        var login = (await client.Post<LoginRequest, LoginResponse>("/auth/login", Login, true)).Data.Single();
        Assert.False(string.IsNullOrEmpty(login.AccessToken));
    }
}
