using System;

namespace Beebyte.Obfuscator
{
	[AttributeUsage(AttributeTargets.Method)]
	public class ObfuscateLiteralsAttribute : System.Attribute{}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	public class SkipRenameAttribute : System.Attribute{}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	public class SkipAttribute : System.Attribute{}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public class DoNotFakeAttribute : System.Attribute{}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
	public class RenameAttribute : System.Attribute
	{
		/// <summary>
		/// The name given at construction; it is set once and exposed only through GetTarget.
		/// </summary>
		private readonly string target;

        /// <summary>
        /// Being private, this constructor can't be used in an attribute, so every [Rename] must
        /// supply a target string or it won't compile.
        /// </summary>
        private RenameAttribute() {}

        public RenameAttribute(string target)
        {
            this.target = target;
        }

		/// <summary>
		/// Returns the string exactly as passed to the constructor, including null if null was
		/// given.
		/// </summary>
		public string GetTarget() { return target; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
	public class ReplaceLiteralsWithNameAttribute : System.Attribute{}
}
