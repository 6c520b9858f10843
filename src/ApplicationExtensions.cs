using System.Reflection;

namespace Melravik.Extensions;

/// <summary>Extensions of <see cref="IApplication"/>.</summary>
public static class ApplicationExtensions
{
    /// <summary>The assemblies of the application's modules, each once.</summary>
    public static Assembly[] GetAllAssemblies(this IApplication application) =>
        application.Modules.Select(module => module.GetType().Assembly).Distinct().ToArray();
}
