namespace Melravik;

/// <summary>The metadata of the application's types: each type's member labels, by member name.</summary>
public sealed record VTypesInfo(Dictionary<Type, Dictionary<string, string>> Labels)
{
    /// <summary>The metadata of <paramref name="type"/>, or null where there is none.</summary>
    public VTypeInfo? FindTypeInfo(Type type) => Labels.TryGetValue(type, out var members) ? new(members) : null;
}

/// <summary>The metadata of one type: its member labels, by member name.</summary>
public sealed record VTypeInfo(Dictionary<string, string> Labels)
{
    /// <summary>The metadata of the member <paramref name="name"/>, or null where there is none.</summary>
    public VMemberInfo? FindMember(string name) => Labels.TryGetValue(name, out var label) ? new(new(label)) : null;
}

/// <summary>The metadata of one member.</summary>
public sealed record VMemberInfo(VMemberProperties Properties);

/// <summary>The properties of a member: Label is the name shown for it.</summary>
public sealed record VMemberProperties(string Label);
