// Stands in for the utility's API gateway: starts it on the addresses given with --urls.
namespace ApiGateway;

public static class Program
{
    public static void Main(string[] args) => Gateway.Build(args).Run();
}
