/*
 * Tests build a host from three modules, each adding its services in list order, with one label
 * for Person's Name, then resolve IVValidator from a scope. They check that FluentValidation
 * failures become VValidationResult entries, that a member's label replaces its name in the
 * message, that valid or unvalidated models give an empty collection, and that field validation
 * reports only the named field.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Melravik.Messaging;
using Xunit;

namespace Melravik.Tests;

public sealed record Person(string Name, string Email, int Age);

public sealed class PersonValidator : AbstractValidator<Person>
{
    public PersonValidator()
    {
        RuleFor(p => p.Name).NotEmpty();
        RuleFor(p => p.Email).EmailAddress().WithSeverity(Severity.Warning);
        RuleFor(p => p.Age).GreaterThan(0).WithSeverity(Severity.Info);
    }
}

public sealed class PersonChecker : IVValidator<Person>;

/// <summary>
/// This record puts the test assembly among the modules' assemblies, where PersonValidator and
/// PersonChecker are declared.
/// </summary>
public sealed record TestModule : ModuleBase;

public sealed record TestApplication(IReadOnlyList<ModuleBase> Modules, VTypesInfo TypesInfo) : IApplication;

public class ValidatorTests
{
    /// <summary>
    /// This model fails all three rules: Name is empty, "bob" is not an email address and 0 is not
    /// greater than 0.
    /// </summary>
    static readonly Person Invalid = new("", "bob", 0);

    static IServiceProvider Host()
    {
        var application = new TestApplication(
            [new MelravikValidationModule(), new MelravikFluentValidationModule(), new TestModule()],
            new(new() { [typeof(Person)] = new() { ["Name"] = "Full name" } }));
        var services = new ServiceCollection();
        foreach (var module in application.Modules)
        {
            module.ConfigureServices(application, services);
        }
        // With validateScopes set, resolving scoped services from the root provider throws, so
        // services are resolved from a created scope.
        return services.BuildServiceProvider(validateScopes: true).CreateScope().ServiceProvider;
    }

    /// <summary>
    /// Each access builds a new host, so tests share no service instances.
    /// </summary>
    static IVValidator Validator => Host().GetRequiredService<IVValidator>();

    [Fact]
    public async Task ValidateAsync_MapsEachFailureWithLabelOrMemberName()
    {
        // Severities Error, Warning and Info map to Error, Warning and Information; only Name has
        // a label, so only its message reads 'Full name'.
        Assert.Equal(
        [
            new("Name", VValidationType.Error, "'Full name' must not be empty."),
            new("Email", VValidationType.Warning, "'Email' is not a valid email address."),
            new VValidationResult("Age", VValidationType.Information, "'Age' must be greater than '0'."),
        ], await Validator.ValidateAsync(Invalid, default));
    }

    [Fact]
    public async Task ValidModelAndModelWithoutValidator_GiveEmpty()
    {
        Assert.Empty(await Validator.ValidateAsync(new Person("Ann", "ann@example.org", 30), default));
        // No validator is declared for Uri, and the result is expected to be empty rather than an
        // exception.
        Assert.Empty(await Validator.ValidateAsync(new Uri("http://x"), default));
    }

    [Fact]
    public async Task ValidateFieldAsync_ReportsOnlyThatField()
    {
        var results = await Validator.ValidateFieldAsync(Invalid, new FieldIdentifier(Invalid, "Email"), default);
        Assert.Equal("Email", Assert.Single(results).PropertyName);
    }

    [Fact]
    public void ModuleClassImplementingGenericValidator_Resolves() =>
        Assert.IsType<PersonChecker>(Host().GetService<IVValidator<Person>>());
}
