/*
 * Describes a reflected method for the call machinery. It wraps a MethodBase and answers whether
 * it is static, a constructor or virtual, and reports its parameter count, parameter types and
 * return type. ung must be called first to load the parameter list. Every other member checks for
 * that list and throws an engine error without it, even members that never read the parameters.
 */
using System;
using System.Reflection;
internal class tI2020_6e3db : tP2020_6e3db
{
    private readonly MethodBase method;
    private ParameterInfo[] parameters;

    public tI2020_6e3db(MethodBase method)
    {
        if (method == null)
            throw new Microsoft.Licensing.Utils.GenException((Exception) new ArgumentNullException(),
                "{{5DC4211A-2799-428d-B386-D3F1733C1400}}");
        this.method = method;
    }

    public void ung()
    {
        // Loads the parameters and is safe to repeat. td2020_6e3db.mra calls it before reading xvc
        // and unh.
        this.parameters = this.method.GetParameters();
    }

    public bool xuz
    {
        get
        {
            this.EnsureParameters();
            return this.method.IsStatic;
        }
    }

    public bool xva
    {
        get
        {
            this.EnsureParameters();
            return this.method.IsConstructor;
        }
    }

    public bool xvb
    {
        get
        {
            this.EnsureParameters();
            return this.method.IsVirtual;
        }
    }

    public int xvc
    {
        get
        {
            this.EnsureParameters();
            return this.parameters.Length;
        }
    }

    public Type unh(int index)
    {
        this.EnsureParameters();
        return this.parameters[index].ParameterType;
    }

    public Type xvd
    {
        get
        {
            this.EnsureParameters();
            Type type = (Type) null;
            // Constructors are ConstructorInfo rather than MethodInfo, so for them this returns
            // null rather than typeof(void).
            MethodInfo methodInfo = this.method as MethodInfo;
            if (methodInfo != null)
                type = methodInfo.ReturnType;
            return type;
        }
    }

    private void EnsureParameters()
    {
        if (this.parameters == null)
            throw new Norrovo.Engine.LW2020_6e3db("{3DAA1361-BF52-4587-A940-98F8E66A4E31}");
    }
}
