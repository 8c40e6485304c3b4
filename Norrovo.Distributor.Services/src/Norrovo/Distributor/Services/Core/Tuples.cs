/*
 * Small generic holders for two, three or four values. Each is filled once by its constructor and
 * exposes read-only properties, since the setters are private. None overrides Equals or
 * GetHashCode, so two separate instances holding the same values are unequal under default
 * equality. A value may be null or its type's default.
 */
namespace Norrovo.Distributor.Services.Core
{
    /// <summary>
    /// Values are assigned through private setters in the constructor and cannot be changed from
    /// outside afterwards.
    /// </summary>
    internal class Pair<TFirst, TSecond>
    {
        private TFirst first;
        private TSecond second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public TFirst First
        {
            get { return this.first; }
            private set { this.first = value; }
        }

        public TSecond Second
        {
            get { return this.second; }
            private set { this.second = value; }
        }
    }

    /// <summary>
    /// Same pattern as Pair, with a third value; RightsSet stores its rights as a Triple&lt;string,
    /// string, string&gt;.
    /// </summary>
    internal class Triple<TFirst, TSecond, TThird>
    {
        private TFirst first;
        private TSecond second;
        private TThird third;

        public Triple(TFirst first, TSecond second, TThird third)
        {
            First = first;
            Second = second;
            Third = third;
        }

        public TFirst First
        {
            get { return this.first; }
            private set { this.first = value; }
        }

        public TSecond Second
        {
            get { return this.second; }
            private set { this.second = value; }
        }

        public TThird Third
        {
            get { return this.third; }
            private set { this.third = value; }
        }
    }

    /// <summary>
    /// The four-value form, whose fields are also set only in the constructor through private
    /// setters.
    /// </summary>
    internal class Quadruple<TFirst, TSecond, TThird, TFourth>
    {
        private TFirst first;
        private TSecond second;
        private TThird third;
        private TFourth fourth;

        public Quadruple(TFirst first, TSecond second, TThird third, TFourth fourth)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
        }

        public TFirst First
        {
            get { return this.first; }
            private set { this.first = value; }
        }

        public TSecond Second
        {
            get { return this.second; }
            private set { this.second = value; }
        }

        public TThird Third
        {
            get { return this.third; }
            private set { this.third = value; }
        }

        public TFourth Fourth
        {
            get { return this.fourth; }
            private set { this.fourth = value; }
        }
    }
}
