/// <summary>
/// Copies a boxed value-type instance into a new box. Rebox closes the generic x&lt;T&gt; over the
/// value's runtime type through reflection, and x unboxes to T and boxes again. Reference types
/// throw EngineException.
/// </summary>
internal static class BoxingHelper {
    public static object Rebox(object value) {
        System.Type type = value.GetType();
        if (!type.IsValueType) {
            throw new Norrovo.Engine.EngineException("{83E710D8-34EC-4F8D-9DC2-73F33EF0097E}");
        }
        System.Reflection.MethodInfo method = unboxMethod.MakeGenericMethod(new System.Type[]{type});
        return method.Invoke((object)null, new object[]{value});
    }
    public static object x<T>(object value) where T : struct {
        T unboxed = (T)value;
        object boxed = unboxed;
        return boxed;
    }
    /// <summary>
    /// This is looked up by the name "x", so renaming that method leaves the field null and makes
    /// Rebox fail.
    /// </summary>
    private static readonly System.Reflection.MethodInfo unboxMethod = typeof(BoxingHelper).GetMethod("x");
}
