/*
 * Adapts FluentValidation to IVValidator. Each call resolves IValidator<TModel> from the service
 * provider, runs it, and converts each failure into a VValidationResult holding the property name,
 * the mapped severity and the message. Whole-model and single-field validation share the same
 * conversion. A model type with no registered validator, or one that passes, yields
 * VValidationCollection.Empty.
 */
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using Melravik.Messaging;

namespace Melravik;

public sealed record VFluentValidator(IServiceProvider Services) : IVValidator
{
    /// <inheritdoc/>
    public async ValueTask<VValidationCollection> ValidateAsync<TModel>(TModel model, CancellationToken cancellationToken)
    {
        // GetService returns null rather than throwing when no validator is registered for TModel,
        // so such models pass without any checks.
        var validator = Services.GetService<IValidator<TModel>>();
        if (validator is not null)
        {
            var results = await validator.ValidateAsync(model, cancellationToken);
            if (results.IsValid)
            {
                return VValidationCollection.Empty;
            }

            var collection = new VValidationCollection();
            var vResult = results.Errors.Select(validation =>
            {
                // Error, Warning and Info map to their counterparts, and any other severity falls
                // back to Error, so an unmapped value still reports as a failure.
                var validationType = validation.Severity switch
                {
                    FluentValidation.Severity.Error   => VValidationType.Error,
                    FluentValidation.Severity.Warning => VValidationType.Warning,
                    FluentValidation.Severity.Info    => VValidationType.Information,
                    _                                 => VValidationType.Error
                };
                return new VValidationResult(
                    validation.PropertyName,
                    validationType,
                    validation.ErrorMessage);
            });
            collection.AddRange(vResult);
            return collection;
        }

        return VValidationCollection.Empty;
    }

    /// <inheritdoc/>
    public async ValueTask<VValidationCollection> ValidateFieldAsync<TModel>(
        TModel                                   model, 
        Microsoft.AspNetCore.Components.Forms.FieldIdentifier fieldIdentifier,
        CancellationToken                        cancellationToken)
    {
        var validator = Services.GetService<IValidator<TModel>>();
        if (validator is not null)
        {
            var results = await validator.ValidateAsync(model, options =>
            {
                // IncludeProperties limits the run to rules for the named property, so a FieldName
                // of "Email" reports only Email failures. The name is matched against the rules of
                // TModel itself, and the identifier's Model is not used.
                options.IncludeProperties( fieldIdentifier.FieldName );
            }, cancellationToken);
            if (results.IsValid)
            {
                return VValidationCollection.Empty;
            }

            var collection = new VValidationCollection();
            var vResult = results.Errors.Select(validation =>
            {
                // This repeats the whole-model severity mapping, so a change to one switch should
                // be made in both.
                var validationType = validation.Severity switch
                {
                    FluentValidation.Severity.Error   => VValidationType.Error,
                    FluentValidation.Severity.Warning => VValidationType.Warning,
                    FluentValidation.Severity.Info    => VValidationType.Information,
                    _                                 => VValidationType.Error
                };
                return new VValidationResult(
                    validation.PropertyName,
                    validationType,
                    validation.ErrorMessage);
            });
            collection.AddRange(vResult);
            return collection;
        }

        // A missing validator means the field is treated as valid.
        return VValidationCollection.Empty;
    }
}
