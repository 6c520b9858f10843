using Microsoft.Extensions.DependencyInjection;

namespace Melravik;

/// <summary>
/// A module of the application: the host creates it and lets it add its services.
/// </summary>
public abstract record ModuleBase
{
    /// <summary>Adds the module's services; the base adds none.</summary>
    public virtual void ConfigureServices(IApplication application, IServiceCollection services) { }
}

/// <summary>Names the modules that the host loads before the marked one.</summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class DependsOnAttribute(params Type[] moduleTypes) : Attribute
{
    /// <summary>The module types depended on.</summary>
    public Type[] ModuleTypes { get; } = moduleTypes;
}

/// <summary>The validation module that validation modules depend on; it adds no services.</summary>
public sealed record MelravikValidationModule : ModuleBase;

/// <summary>The application that loads the modules; the host implements it.</summary>
public interface IApplication
{
    /// <summary>The loaded modules, each after those it depends on.</summary>
    IReadOnlyList<ModuleBase> Modules { get; }

    /// <summary>The metadata of the application's types.</summary>
    VTypesInfo TypesInfo { get; }
}
