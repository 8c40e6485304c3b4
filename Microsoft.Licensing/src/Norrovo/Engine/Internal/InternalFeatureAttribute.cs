/*
 * Attribute for constructors and methods that stores a feature name and a code rule type, both as
 * strings; the two constants hold the property names that read those values back.
 */
using System;

namespace Norrovo.Engine.Internal
{
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
	public class InternalFeatureAttribute : Attribute
	{
		/// <summary>
		/// The parameterless form leaves the feature name empty and sets the rule to Include.
		/// </summary>
		public InternalFeatureAttribute() : this(string.Empty)
		{
		}

		protected InternalFeatureAttribute(string featureName)
		{
			this.codeRuleTypeName = Norrovo.Engine.Internal.CodeRuleType.Include.ToString();
			this.featureName = featureName;
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so the feature name stays empty and only
		/// the rule text is replaced, for example CodeRuleType.Include becomes "Include".
		/// </summary>
		public InternalFeatureAttribute(CodeRuleType codeRuleType) : this()
		{
			this.codeRuleTypeName = codeRuleType.ToString();
		}

		public string FeatureName
		{
			get
			{
				return this.featureName;
			}
		}

		public string CodeRuleType
		{
			get
			{
				return this.codeRuleTypeName;
			}
		}

		public const string FEATURE_PROPERTY_NAME = "FeatureName";

		public const string CODE_RULE_TYPE_PROPERTY_NAME = "CodeRuleType";

		private readonly string featureName;

		private readonly string codeRuleTypeName;
	}
}
