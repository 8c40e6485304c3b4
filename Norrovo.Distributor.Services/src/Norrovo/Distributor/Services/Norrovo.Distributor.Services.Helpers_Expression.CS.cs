/*
 * Checks that a lambda picks a writable member and returns its MemberExpression, so callers can
 * take the member name from a strongly typed expression.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

namespace Norrovo.Distributor.Services{
internal static class ExpressionExtensions
{
    internal static MemberExpression GetMemberExpression(this LambdaExpression propertyPicker)
    {
        // A body such as x => x.Name passes, while a method call such as x => x.ToString() fails
        // here.
        var member = propertyPicker.Body as MemberExpression;
        if (member == null)
        {
            throw new ArgumentException(
                "The expression's Body is not a MemberExpression. Most likely this is because it does not represent access to a property or field.",
                "propertyPicker");
        }

        // Fields pass without a check. Only properties with no public setter are rejected, since
        // GetSetMethod() with no argument ignores non-public setters.
        var property = member.Member as PropertyInfo;
        if ((property != null) && (property.GetSetMethod() == null))
        {
            throw new ArgumentException(
                string.Format(CultureInfo.CurrentCulture, "The property \"{0}\" is read-only.", new object[] { property.Name }),
                "propertyPicker");
        }

        return member;
    }
}
}
