/*
 * Registers a FluentValidation-backed implementation as the scoped IVValidator. It then registers
 * every FluentValidation validator and every IVValidator<> implementation found in the
 * application's assemblies. Finally it sets a global display-name resolver so that validation
 * messages show a member's label from the application's type metadata rather than its raw name.
 */
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using Scrutor;
using Melravik.Extensions;
using Melravik.Messaging;

namespace Melravik;

/// <summary>
/// This module adds the services for performing validation.
/// </summary>
[DependsOn(typeof(MelravikValidationModule))]
public sealed record MelravikFluentValidationModule : ModuleBase
{
    /// <inheritdoc/>
    public override void ConfigureServices(
        IApplication application,
        IServiceCollection services)
    {
        
        base.ConfigureServices(application, services);
        var assemblies = application.GetAllAssemblies();
        services.AddScoped<IVValidator, VFluentValidator>();
        services.AddValidatorsFromAssemblies(assemblies);
        
        // Scrutor registers each class assignable to the open generic IVValidator<> under all of
        // the interfaces it implements.
        services.Scan(
            selector => selector
                .FromAssemblies(assemblies)
                .AddClasses(classes => classes
                    .AssignableTo(typeof(IVValidator<>)))
                .AsImplementedInterfaces()
        );
        
        // This resolver is static, process-wide state, so it affects every FluentValidation
        // validator, not only those registered here.
        ValidatorOptions.Global.DisplayNameResolver = (type, member, expression) =>
        {
            if (member is not null)
            {
                var memberInfo = 
                    application
                        .TypesInfo
                        .FindTypeInfo(type)
                        ?.FindMember(member.Name);
                if (memberInfo is not null)
                {
                    return memberInfo.Properties.Label;
                }
            }

            // A member without a type-info entry falls back to its own name, and a null member
            // yields null.
            return member?.Name;
        };
    }   
}
