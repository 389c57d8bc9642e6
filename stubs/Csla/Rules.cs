// Stand-in for CSLA .NET, which the package registry here does not serve: only the members that
// Dravidor.Business.Csla calls, written from those callers.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Csla.Core;

namespace Csla.Rules
{
	/// <summary>
	/// A rule of one property (PrimaryProperty); it reads the values of its InputProperties.
	/// </summary>
	public abstract class BusinessRule
	{
		protected BusinessRule() { }
		protected BusinessRule(IPropertyInfo primaryProperty)
		{
			PrimaryProperty = primaryProperty;
		}
		public IPropertyInfo PrimaryProperty { get; set; }
		public List<IPropertyInfo> InputProperties { get; } = new List<IPropertyInfo>();
		/// <summary>
		/// Properties whose rules are checked again after this rule.
		/// </summary>
		internal List<IPropertyInfo> AffectedProperties { get; } = new List<IPropertyInfo>();
		public bool IsAsync { get; protected set; }
		protected internal virtual void Execute(IRuleContext context) { }
	}

	public interface IRuleContext
	{
		object Target { get; }
		T GetInputValue<T>(IPropertyInfo property);
		void AddErrorResult(IPropertyInfo property, string description);
		void Complete();
	}

	public record BrokenRule(string Property, string Description);

	public class ValidationException : Exception
	{
		public ValidationException(string message) : base(message) { }
	}

	/// <summary>
	/// The rules of one object and the rules they broke when they last ran.
	/// </summary>
	public class BusinessRules
	{
		private readonly object m_target;
		private readonly List<BusinessRule> m_rules = new List<BusinessRule>();
		private readonly Dictionary<BusinessRule, List<BrokenRule>> m_brokenRules = new Dictionary<BusinessRule, List<BrokenRule>>();

		internal BusinessRules(object target)
		{
			m_target = target;
		}
		public void AddRule(BusinessRule rule)
		{
			m_rules.Add(rule);
		}
		public void CheckRules()
		{
			foreach (BusinessRule rule in m_rules) Execute(rule);
		}
		internal void CheckRules(IPropertyInfo property)
		{
			foreach (BusinessRule rule in m_rules.Where(r => r.PrimaryProperty == property))
			{
				Execute(rule);
				foreach (IPropertyInfo affected in rule.AffectedProperties) CheckRules(affected);
			}
		}
		internal List<BrokenRule> GetBrokenRules()
		{
			return m_brokenRules.Values.SelectMany(r => r).ToList();
		}
		private void Execute(BusinessRule rule)
		{
			RuleContext context = new RuleContext(m_target, rule);
			rule.Execute(context);
			m_brokenRules[rule] = context.BrokenRules;
		}
	}

	internal class RuleContext : IRuleContext
	{
		private readonly Dictionary<IPropertyInfo, object> m_inputValues = new Dictionary<IPropertyInfo, object>();

		/// <summary>
		/// Reads the input values through the target's property getters.
		/// </summary>
		internal RuleContext(object target, BusinessRule rule)
		{
			Target = target;
			foreach (IPropertyInfo property in rule.InputProperties)
				m_inputValues[property] = target.GetType().GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
		}
		public object Target { get; }
		internal List<BrokenRule> BrokenRules { get; } = new List<BrokenRule>();
		public T GetInputValue<T>(IPropertyInfo property)
		{
			return (T)m_inputValues[property];
		}
		public void AddErrorResult(IPropertyInfo property, string description)
		{
			BrokenRules.Add(new BrokenRule(property.Name, description));
		}
		/// <summary>
		/// Rules run synchronously: their results are taken when Execute returns.
		/// </summary>
		public void Complete() { }
	}

	/// <summary>
	/// A DataAnnotations validation attribute ([Required], [StringLength]) as a rule of its property.
	/// </summary>
	internal class DataAnnotation : BusinessRule
	{
		private readonly ValidationAttribute m_attribute;

		internal DataAnnotation(IPropertyInfo primaryProperty, ValidationAttribute attribute) : base(primaryProperty)
		{
			m_attribute = attribute;
			InputProperties.Add(primaryProperty);
		}
		protected internal override void Execute(IRuleContext context)
		{
			if (!m_attribute.IsValid(context.GetInputValue<object>(PrimaryProperty)))
				context.AddErrorResult(PrimaryProperty, m_attribute.FormatErrorMessage(PrimaryProperty.FriendlyName));
		}
	}
}

namespace Csla.Rules.CommonRules
{
	/// <summary>
	/// A change of the primary property checks the rules of the dependent properties again.
	/// </summary>
	public class Dependency : BusinessRule
	{
		public Dependency(IPropertyInfo primaryProperty, params IPropertyInfo[] dependencyProperties) : base(primaryProperty)
		{
			AffectedProperties.AddRange(dependencyProperties);
		}
	}
}
