/*
 * Checks the input rules of the user, card, account, failure and service business classes with
 * table-driven cases. Each case gives the expected error text (null when the input is accepted) or
 * the expected valid flag. The business objects are built once and shared by all cases, with a
 * configuration that answers only the gateway URL key. Failure and service checks run side by side
 * on the same data, so both classes must keep identical rules.
 */
using CYROTRA.App.Core.Application.Services.Implementation;
using CYROTRA.App.Core.Infrastructure.Data;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;

namespace CYROTRA.App.Tests;

public class BusinessRulesTests
{
    const string Required = "*Requerido";
    const string BadPassword = "La contraseña debe contener mínimo 8 caracteres, una letra mayúscula y una letra minúscula.";
    const string Mismatch = "Las contraseñas deben coincidir.";
    const string Card = "4111111111111111";

    /// <summary>
    /// Answers only ApiGatewayBaseUrl; any other key reads as null and setting a key is ignored.
    /// GetSection and GetReloadToken throw, so a business class that asked for them would fail
    /// here.
    /// </summary>
    sealed class Config : IConfiguration
    {
        public string? this[string key] { get => key == "ApiGatewayBaseUrl" ? "http://127.0.0.1:9" : null; set { } }
        public IEnumerable<IConfigurationSection> GetChildren() => [];
        public IChangeToken GetReloadToken() => throw new NotSupportedException();
        public IConfigurationSection GetSection(string key) => throw new NotSupportedException();
    }

    /// <summary>
    /// UserBusiness gets null! for its third dependency, so the cases below pass only while
    /// validation leaves it untouched.
    /// </summary>
    static readonly UserBusiness User = new(new ApiClient(), new Config(), null!);
    static readonly CardBusiness Cards = new(new ApiClient(), new Config());
    static readonly AccountBusiness Accounts = new(new ApiClient(), new Config());
    static readonly FailureBusiness Failures = new(new ApiClient(), new Config());
    static readonly ServiceBusiness Services = new(new ApiClient(), new Config());

    [Theory]
    [InlineData(" ", Required)]
    [InlineData("user@mail", "Email incorrecto.")]
    [InlineData("user.name@mail.com", null)]
    public void Email(string email, string? error) => Assert.Equal(error, User.ValidateEmail(email));

    /// <summary>
    /// Minimum length is 8 with one upper-case and one lower-case letter. Abcdefg (7) fails,
    /// Abcdefgh (8) passes, and abcdefgh fails for lack of a capital.
    /// </summary>
    [Theory]
    [InlineData("", Required)]
    [InlineData("abcdefgh", BadPassword)]
    [InlineData("Ab", BadPassword)]
    [InlineData("Abcdefg", BadPassword)]
    [InlineData("Abcdefgh", null)]
    public void Password(string password, string? error) => Assert.Equal(error, User.ValidatePassword(password));

    /// <summary>
    /// The first case has equal entries yet reports the password rule, so strength is checked
    /// before the match.
    /// </summary>
    [Theory]
    [InlineData("abcdefgh", "abcdefgh", BadPassword)]
    [InlineData("Abcdefgh", "Abcdefgi", Mismatch)]
    [InlineData("Abcdefgh", "Abcdefgh", null)]
    public void RePassword(string password, string rePassword, string? error) =>
        Assert.Equal(error, User.ValidateRePassword(password, rePassword));

    /// <summary>
    /// Every field must pass. A bad email, a weak or unmatched password, an empty name, a blank
    /// document or a 9-digit phone makes the whole form invalid; the phone needs 10 digits.
    /// </summary>
    [Theory]
    [InlineData("Ana", "Abcdefgh", "ana@mail.com", "123", "Abcdefgh", "3001234567", true)]
    [InlineData("Ana", "Abcdefgh", "ana@mail", "123", "Abcdefgh", "3001234567", false)]
    [InlineData("Ana", "abcdefgh", "ana@mail.com", "123", "abcdefgh", "3001234567", false)]
    [InlineData("Ana", "Abcdefgh", "ana@mail.com", "123", "Abcdefgx", "3001234567", false)]
    [InlineData("", "Abcdefgh", "ana@mail.com", "123", "Abcdefgh", "3001234567", false)]
    [InlineData("Ana", "Abcdefgh", "ana@mail.com", " ", "Abcdefgh", "3001234567", false)]
    [InlineData("Ana", "Abcdefgh", "ana@mail.com", "123", "Abcdefgh", "300123456", false)]
    public void Register(string name, string password, string email, string document, string rePassword, string phone, bool valid) =>
        Assert.Equal(valid, User.IsValidRegister(name, password, email, document, rePassword, phone));

    /// <summary>
    /// The old and the new password must both meet the strength rule, and the confirmation must
    /// match the new one.
    /// </summary>
    [Theory]
    [InlineData("Oldpassw", "Newpassw", "Newpassw", true)]
    [InlineData("oldpassw", "Newpassw", "Newpassw", false)]
    [InlineData("Oldpassw", "newpassw", "newpassw", false)]
    [InlineData("Oldpassw", "Newpassw", "Newpassx", false)]
    public void ChangePassword(string old, string next, string confirm, bool valid) =>
        Assert.Equal(valid, User.IsValidChangePassword(old, next, confirm));

    /// <summary>
    /// The 19-digit number is refused, while the 16-digit test card is accepted.
    /// </summary>
    [Theory]
    [InlineData("", Required)]
    [InlineData("4111111111111112345", "*Tarjeta inválida")]
    [InlineData(Card, null)]
    public void CardNumber(string number, string? error) => Assert.Equal(error, Cards.ValidateCreditCardNumber(number));

    /// <summary>
    /// A 1234 number or a two-digit CCV each sink the card, and so do a blank name, an empty alias
    /// or an empty date.
    /// </summary>
    [Theory]
    [InlineData("Ana", Card, "Casa", "0728", "123", true)]
    [InlineData(" ", Card, "Casa", "0728", "123", false)]
    [InlineData("Ana", "1234", "Casa", "0728", "123", false)]
    [InlineData("Ana", Card, "", "0728", "123", false)]
    [InlineData("Ana", Card, "Casa", "", "123", false)]
    [InlineData("Ana", Card, "Casa", "0728", "12", false)]
    public void NewCard(string name, string number, string alias, string date, string ccv, bool valid) =>
        Assert.Equal(valid, Cards.IsValidNewCard(name, number, alias, date, ccv));

    /// <summary>
    /// 0.5 already gets the zero-amount message while 1 passes. The message form and the bool form
    /// must agree.
    /// </summary>
    [Theory]
    [InlineData(0.5, "El monto no puede ser 0")]
    [InlineData(1, null)]
    public void Recharge(double value, string? error)
    {
        Assert.Equal(error, Accounts.ValidateRechargeValue((decimal)value));
        Assert.Equal(error == null, Accounts.IsValidRechargeValue((decimal)value));
    }

    /// <summary>
    /// The amount may equal the available advance (100 of 100) but may not exceed it by a cent
    /// (100.01).
    /// </summary>
    [Theory]
    [InlineData(0.5, 0, "El monto no puede ser 0")]
    [InlineData(100.01, 100, "El monto a utilizar debe ser menor o igual al anticipo disponible")]
    [InlineData(100, 100, null)]
    public void UseAdvance(double value, double advance, string? error)
    {
        Assert.Equal(error, Accounts.ValidateUseAdvanceValue((decimal)value, (decimal)advance));
        Assert.Equal(error == null, Accounts.IsValidateUseAdvanceValue((decimal)value, (decimal)advance));
    }

    /// <summary>
    /// Eight digits are refused and ten accepted, the same in both classes.
    /// </summary>
    [Theory]
    [InlineData("", Required)]
    [InlineData("30012345", "Teléfono es incorrecto.")]
    [InlineData("3001234567", null)]
    public void Phone(string phone, string? error)
    {
        Assert.Equal(error, Failures.ValidatePhone(phone));
        Assert.Equal(error, Services.ValidatePhone(phone));
    }

    /// <summary>
    /// Nine characters give an empty string, not null, so a caller must tell an empty error from no
    /// error. Ten characters pass.
    /// </summary>
    [Theory]
    [InlineData("", Required)]
    [InlineData("123456789", "")]
    [InlineData("1234567890", null)]
    public void Description(string description, string? error)
    {
        Assert.Equal(error, Failures.ValidateDescription(description));
        Assert.Equal(error, Services.ValidateDescription(description));
    }

    /// <summary>
    /// A request needs a non-blank account, a description of at least ten characters, a valid phone
    /// and a type that is set and not 0. Sin luz (7 characters) fails on its description alone.
    /// </summary>
    [Theory]
    [InlineData("S1", "Sin luz en la casa", "3001234567", 2L, true)]
    [InlineData("S1", "Sin luz", "3001234567", 2L, false)]
    [InlineData("S1", "Sin luz en la casa", "300123", 2L, false)]
    [InlineData(" ", "Sin luz en la casa", "3001234567", 2L, false)]
    [InlineData("S1", "Sin luz en la casa", "3001234567", null, false)]
    [InlineData("S1", "Sin luz en la casa", "3001234567", 0L, false)]
    public void Request(string account, string description, string phone, long? type, bool valid)
    {
        Assert.Equal(valid, Failures.isValidFailureRequest(account, description, phone, type));
        Assert.Equal(valid, Services.isValidServiceRequest(account, description, phone, type));
    }
}
