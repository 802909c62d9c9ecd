using ApiGateway;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace CYROTRA.App.Tests;

/// <summary>
/// Runs the API gateway stand-in in-process on a free loopback port, once for every test class in
/// the "gateway" collection; those classes run one after another and share its state.
/// </summary>
public sealed class GatewayFixture : IAsyncLifetime
{
    public const string Collection = "gateway";
    public const string Email = "cliente@cyrotra.test";
    public const string Password = "Cyrotra2025";

    private WebApplication _app = null!;

    public string BaseUrl { get; private set; } = "";

    public GatewayState State => _app.Services.GetRequiredService<GatewayState>();

    public async Task InitializeAsync()
    {
        _app = Gateway.Build(["--urls", "http://127.0.0.1:0"]);
        await _app.StartAsync();
        BaseUrl = _app.Urls.First();
    }

    /// <summary>Puts the gateway back to its seed: the state of every test's start.</summary>
    public void Reseed() => State.Reseed();

    public async Task DisposeAsync() => await _app.DisposeAsync();
}

[CollectionDefinition(GatewayFixture.Collection)]
public sealed class GatewayCollection : ICollectionFixture<GatewayFixture>;
