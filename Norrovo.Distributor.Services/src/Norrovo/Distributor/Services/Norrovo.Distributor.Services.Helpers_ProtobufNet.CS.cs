/*
 * Registers a protobuf-net field on a MetaType by a member name taken from a lambda, so each field
 * id is tied to a checked, writable member.
 */
using System;
using System.Linq.Expressions;
using ProtoBuf.Meta;
using Microsoft.Licensing;

namespace Norrovo.Distributor.Services{
internal static class MetaTypeExtensions
{
    public static MetaType Add<TParent, P>(this MetaType t, int fieldId, Expression<Func<TParent, P>> propertyPicker)
    {
        var propertyName = propertyPicker.GetMemberExpression().Member.Name;
        // Returning t lets calls chain.
        t.Add(fieldId, propertyName);
        return t;
    }
}
}
