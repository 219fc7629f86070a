/*
 * A command that calls a static method; it is kept by the method's class and name, so it can be
 * stored and run later.
 */
using System;

namespace game.registry.msgPack
{
	public class StaticCodingCommand
	{
		public readonly string typeName;
		public readonly string methodName;

		public StaticCodingCommand(Action action)
		{
			typeName = action.Method.DeclaringType.AssemblyQualifiedName;
			methodName = action.Method.Name;
		}

		public void Execute()
		{
			Type.GetType(typeName).GetMethod(methodName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);
		}
	}
}
