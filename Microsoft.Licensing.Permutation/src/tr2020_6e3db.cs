/*
 * Holds an operation's outcome in one of three states, set by the constructor used: svn with an
 * exception, svm with an int result, or svl with neither. dvq and dvr return the stored exception
 * or result only in the matching state and throw an engine error otherwise. dvs never throws: it
 * is true only when the state is svm and the result equals expected, so for example a result of 3
 * in state svm matches 3 but not 4.
 */
using System;
internal class tr2020_6e3db
{
    private tr2020_6e3db.eut state;
    private Exception failure;
    private int result;
    public tr2020_6e3db.eut dvp()
    {
        return this.state;
    }
    public Exception dvq()
    {
        if (this.state != tr2020_6e3db.eut.svn)
            throw new Norrovo.Engine.LW2020_6e3db("{413189F1-2845-4cf6-B5DF-B7EDD5A59059}");
        return this.failure;
    }
    public int dvr()
    {
        if (this.state != tr2020_6e3db.eut.svm)
            throw new Norrovo.Engine.LW2020_6e3db("{30B70EE6-4BE9-40d7-A75A-CF06972FC1D8}");
        return this.result;
    }
    public tr2020_6e3db(Exception exception)
    {
        this.state = tr2020_6e3db.eut.svn;
        this.failure = exception;
    }
    public tr2020_6e3db(int value)
    {
        this.state = tr2020_6e3db.eut.svm;
        this.result = value;
    }
    public tr2020_6e3db()
    {
        this.state = tr2020_6e3db.eut.svl;
    }
    public bool dvs(int expected)
    {
        bool matches = this.state == tr2020_6e3db.eut.svm && this.result == expected;
        return matches;
    }
    public enum eut
    {
        svl,
        svm,
        svn,
    }
}
