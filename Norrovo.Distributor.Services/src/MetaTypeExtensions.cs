/*
 * Registers a member on a protobuf-net type model under a field number, naming it from a lambda
 * and returning the model for chaining.
 */
using System;
using System.Linq.Expressions;

internal static class MetaTypeExtensions
{
    public static ProtoBuf.Meta.MetaType AddMember<TSource, TMember>(this ProtoBuf.Meta.MetaType metaType, int fieldNumber, 
        Expression<Func<TSource, TMember>> memberSelector)
    {
        var memberName = ExpressionExtensions.GetMemberExpression(memberSelector).Member.Name;
        metaType.Add(fieldNumber, memberName);
        return metaType;
    }
}
