using System;
using System.Reflection;

/// <summary>
/// The environment the hot-fix scripts run in. Every script class is compiled into the game here,
/// so a static call by class name is a reflection call.
/// </summary>
public class RefEnv
{
	private static RefEnv instance_;

	public static RefEnv Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new RefEnv();
			}
			return instance_;
		}
	}

	public object CallStatic(string typeName, string methodName, Type[] argTypes, object[] args)
	{
		// A script class not in the game is not loaded: the call does nothing.
		Type type = typeof(RefEnv).Assembly.GetType(typeName, false);
		if (type == null)
		{
			BJDebug.LogError("RefEnv: no script class " + typeName);
			return null;
		}
		MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, argTypes, null);
		return method.Invoke(null, args);
	}

	// The scripts are never reloaded while running, so no restart is ever under way.
	public bool IsRestartGame()
	{
		return false;
	}
}
