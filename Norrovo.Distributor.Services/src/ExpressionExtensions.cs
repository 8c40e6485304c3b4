/*
 * Pulls the member access out of a lambda such as x => x.Name, rejecting bodies that are not field
 * or property access and properties that cannot be written.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

internal static class ExpressionExtensions
{
    internal static MemberExpression GetMemberExpression(this LambdaExpression expression)
    {
        var memberExpression = expression.Body as MemberExpression;
        // Bodies like x => (object)x.Id or x => x.Get() are not member accesses and fail here.
        if (memberExpression == null)
            throw new ArgumentException("The expression's Body is not a MemberExpression. Most likely this is because it does not represent access to a property or field.",
                "propertyPicker");

        var propertyInfo = memberExpression.Member as PropertyInfo;
        // Fields pass; a getter-only property, or one whose setter is not public, is refused.
        if (propertyInfo != null && propertyInfo.GetSetMethod() == null)
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                "The property \"{0}\" is read-only.", propertyInfo.Name), "propertyPicker");

        return memberExpression;
    }
}
