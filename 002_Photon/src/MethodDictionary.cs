/*
 * The one-argument overloads of a method on a target, keyed by their parameter type, so a call can
 * pick the overload by an argument's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class MethodDictionary
{
	private readonly object _target;
	private readonly Dictionary<Type, MethodInfo> _methods = new Dictionary<Type, MethodInfo>();

	public MethodDictionary(object target, string name)
	{
		_target = target;
		foreach (var method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			var parameters = method.GetParameters();
			if (method.Name == name && parameters.Length == 1)
			{
				_methods[parameters[0].ParameterType] = method;
			}
		}
	}

	/// <summary>
	/// Calls the overload for the argument's type (or its nearest base type); false when none.
	/// </summary>
	public bool TryInvoke(object arg)
	{
		for (var type = arg.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method;
			if (_methods.TryGetValue(type, out method))
			{
				method.Invoke(_target, new[] { arg });
				return true;
			}
		}
		return false;
	}
}
