/*
 * Returns the accessed member's name, so () => speed gives "speed".
 */
using System;
using System.Linq.Expressions;
using System.Reflection.Emit;
using UnityEngine;

public static class VariableTool {
	public static string GetVariableName<T>(Expression<Func<T>> expression) {
		return ((MemberExpression)expression.Body).Member.Name;
	}
}
