using System;

#pragma warning disable 1591

namespace FeatureMarkers
{
    #region Pragma definitions
    /// <summary>
    /// Code attribute for specifying obfuscation features for the marked code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum
		| AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field
		| AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, Inherited = false, AllowMultiple = true)]
    public sealed class FeatureRuleAttribute : Attribute
    {
        /// <summary>
        /// Defaults for a bare attribute with no named arguments: it also covers the members of a
        /// marked class, it is an exclude rule, it targets every feature ("all") and it is stripped
        /// from the output assembly. Set any of these explicitly to change that.
        /// </summary>
        private bool m_applyToMembers = true;
        private bool m_exclude = true;
        private string m_feature = "all";
        private bool m_strip = true;

        /// <summary>
        /// Defines whether the attribute applies to members of a class, if the attribute if attached to a class
        /// </summary>
        public bool ApplyToMembers { get { return m_applyToMembers; } set { m_applyToMembers = value; } }
        /// <summary>
        /// Defines whether this feature is an include or an exclude feature
        /// </summary>
        public bool Exclude { get { return m_exclude; } set { m_exclude = value; } }
        /// <summary>
        /// Defines the Feature that the attribute is to control.
        /// </summary>
        public string Feature { get { return m_feature; } set { m_feature = value; } }
        /// <summary>
        /// Flag to denote that this attribute should be removed completely from the obfuscated assembly
        /// </summary>
        public bool StripAfterObfuscation { get { return m_strip; } set { m_strip = value; } }
    }
    #endregion
}
#pragma warning restore 1591
