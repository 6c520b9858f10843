// Does the host application's part: loads the modules, configures them and validates a customer.
using System.Reflection;
using FluentValidation;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Melravik;
using Melravik.Messaging;

var modules = new List<ModuleBase>();
void Load(Type type)
{
    if (modules.Any(module => module.GetType() == type)) return;
    foreach (var dependency in type.GetCustomAttribute<DependsOnAttribute>()?.ModuleTypes ?? [])
    {
        Load(dependency);
    }
    modules.Add((ModuleBase)Activator.CreateInstance(type)!);
}
Load(typeof(ExampleModule));

var application = new ExampleApplication(modules, new(new() { [typeof(Customer)] = new() { ["Name"] = "Full name" } }));
var services = new ServiceCollection();
foreach (var module in modules)
{
    module.ConfigureServices(application, services);
}
var validator = services.BuildServiceProvider().CreateScope().ServiceProvider.GetRequiredService<IVValidator>();

var customer = new Customer(args[0], args[1]);
var results = args.Length > 2
    ? await validator.ValidateFieldAsync(customer, new FieldIdentifier(customer, args[2]), default)
    : await validator.ValidateAsync(customer, default);
foreach (var result in results)
{
    Console.WriteLine($"{result.PropertyName}: {result.Type}: {result.Message}");
}
if (results.Count == 0) Console.WriteLine("The customer is valid.");

/// <summary>The example's module; its assembly holds the customer's validator.</summary>
[DependsOn(typeof(MelravikFluentValidationModule))]
public sealed record ExampleModule : ModuleBase;

/// <summary>The application as the host gives it to the modules.</summary>
public sealed record ExampleApplication(IReadOnlyList<ModuleBase> Modules, VTypesInfo TypesInfo) : IApplication;

/// <summary>The example's model.</summary>
public sealed record Customer(string Name, string Email);

/// <summary>Name must not be empty; Email should be an email address.</summary>
public sealed class CustomerValidator : AbstractValidator<Customer>
{
    public CustomerValidator()
    {
        RuleFor(customer => customer.Name).NotEmpty();
        RuleFor(customer => customer.Email).EmailAddress().WithSeverity(Severity.Warning);
    }
}
