// Stand-in for the old static AutoMapper API this program calls (Mapper.CreateMap, ForMember with
// MapFrom or Ignore, Include, Mapper.Map, IMappingEngine), which no served AutoMapper has. The maps
// are handed on to the served AutoMapper, which does the mapping.
extern alias Served;

using System;
using System.Linq.Expressions;
using Real = Served::AutoMapper;

namespace AutoMapper
{
    /// <summary>
    /// One Map method only, while AutoMapper's IMappingEngine also offers Map overloads that take a
    /// destination object or runtime types.
    /// </summary>
    public interface IMappingEngine
    {
        TDestination Map<TSource, TDestination>(TSource source);
    }

    public interface IMappingExpression<TSource, TDestination>
    {
        IMappingExpression<TSource, TDestination> ForMember<TMember>(Expression<Func<TDestination, TMember>> destinationMember, Action<IMemberConfigurationExpression<TSource>> memberOptions);

        IMappingExpression<TSource, TDestination> Include<TOtherSource, TOtherDestination>() where TOtherSource : TSource where TOtherDestination : TDestination;
    }

    /// <summary>
    /// Only MapFrom and Ignore exist here, while AutoMapper's member options also offer others,
    /// such as Condition and NullSubstitute.
    /// </summary>
    public interface IMemberConfigurationExpression<TSource>
    {
        void MapFrom<TSourceMember>(Expression<Func<TSource, TSourceMember>> sourceMember);

        void Ignore();
    }

    public static class Mapper
    {
        private static readonly Real.Configuration.MapperConfigurationExpression Configuration = new Real.Configuration.MapperConfigurationExpression();
        private static Real.IMapper _mapper;

        /// <summary>The engine over every map created so far.</summary>
        public static IMappingEngine Engine { get; } = new MappingEngine();

        public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            lock (Configuration)
            {
                _mapper = null;
                return new MappingExpression<TSource, TDestination>(Configuration.CreateMap<TSource, TDestination>());
            }
        }

        public static TDestination Map<TSource, TDestination>(TSource source)
        {
            Real.IMapper mapper;
            lock (Configuration)
            {
                mapper = _mapper ?? (_mapper = new Real.MapperConfiguration(Configuration).CreateMapper());
            }
            return mapper.Map<TSource, TDestination>(source);
        }

        private class MappingEngine : IMappingEngine
        {
            public TDestination Map<TSource, TDestination>(TSource source)
            {
                return Mapper.Map<TSource, TDestination>(source);
            }
        }

        private class MappingExpression<TSource, TDestination> : IMappingExpression<TSource, TDestination>
        {
            private readonly Real.IMappingExpression<TSource, TDestination> _served;

            public MappingExpression(Real.IMappingExpression<TSource, TDestination> served)
            {
                _served = served;
            }

            public IMappingExpression<TSource, TDestination> ForMember<TMember>(Expression<Func<TDestination, TMember>> destinationMember, Action<IMemberConfigurationExpression<TSource>> memberOptions)
            {
                _served.ForMember(destinationMember, options => memberOptions(new MemberConfiguration<TMember>(options)));
                return this;
            }

            public IMappingExpression<TSource, TDestination> Include<TOtherSource, TOtherDestination>() where TOtherSource : TSource where TOtherDestination : TDestination
            {
                _served.Include<TOtherSource, TOtherDestination>();
                return this;
            }

            private class MemberConfiguration<TMember> : IMemberConfigurationExpression<TSource>
            {
                private readonly Real.IMemberConfigurationExpression<TSource, TDestination, TMember> _served;

                public MemberConfiguration(Real.IMemberConfigurationExpression<TSource, TDestination, TMember> served)
                {
                    _served = served;
                }

                public void MapFrom<TSourceMember>(Expression<Func<TSource, TSourceMember>> sourceMember)
                {
                    _served.MapFrom(sourceMember);
                }

                public void Ignore()
                {
                    _served.Ignore();
                }
            }
        }
    }
}
