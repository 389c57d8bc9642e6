/*
 * Adds broken-rule results whose message is the property's FriendlyName plus a fixed ending, so a
 * property shown as "User name" gives "User name is required".
 */
using Csla.Core;
using Csla.Rules;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// Broken-rule results whose message names the property.
	/// </summary>
	public static class RuleContextExtensions
	{
		public static void AddErrorResultRequiredRule(this IRuleContext context, IPropertyInfo property)
		{
			context.AddErrorResult(property, property.FriendlyName + " is required");
		}
		public static void AddErrorResultIsNotUnique(this IRuleContext context, IPropertyInfo property)
		{
			context.AddErrorResult(property, property.FriendlyName + " must be unique");
		}
	}
}
