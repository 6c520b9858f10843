using Microsoft.AspNetCore.Components.Forms;

namespace Melravik.Messaging;

/// <summary>Validates models.</summary>
public interface IVValidator
{
    /// <summary>Validates <paramref name="model"/>; the collection is empty when it is valid.</summary>
    ValueTask<VValidationCollection> ValidateAsync<TModel>(TModel model, CancellationToken cancellationToken);

    /// <summary>Validates only the field of <paramref name="model"/> that <paramref name="fieldIdentifier"/> names.</summary>
    ValueTask<VValidationCollection> ValidateFieldAsync<TModel>(
        TModel            model,
        FieldIdentifier   fieldIdentifier,
        CancellationToken cancellationToken);
}

/// <summary>A validator of <typeparamref name="TModel"/>; the module registers each public class of a module's assembly that implements it.</summary>
public interface IVValidator<TModel>;

/// <summary>The results of a validation.</summary>
public sealed class VValidationCollection : List<VValidationResult>
{
    /// <summary>A new empty collection each time, since callers may add to it.</summary>
    public static VValidationCollection Empty => new();
}

/// <summary>One failure of a validation.</summary>
public sealed record VValidationResult(string PropertyName, VValidationType Type, string Message);

/// <summary>How serious a validation result is.</summary>
public enum VValidationType { Error, Warning, Information }
