using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

// The game's classes load their resources once a process and keep their state in statics, so each
// test runs its body in a process of its own: the test calls Fork, which starts this assembly on
// that test and, in the child, returns false so that the body runs there.
public static class Child
{
	const string Variable = "GAME_TEST_CHILD";

	public static bool Fork(object test, int seed = 1, [CallerMemberName] string method = null)
	{
		if (Environment.GetEnvironmentVariable(Variable) != null) return false;
		string data = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
		info.ArgumentList.Add(Assembly.GetExecutingAssembly().Location);
		info.ArgumentList.Add(test.GetType().FullName);
		info.ArgumentList.Add(method);
		info.Environment[Variable] = "1";
		info.Environment["UNITY_DATA_PATH"] = data;
		info.Environment["UNITY_RANDOM_SEED"] = seed.ToString();
		using (Process p = Process.Start(info)) {
			var err = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			try { Directory.Delete(data, true); } catch (IOException) { }
			if (p.ExitCode != 0) throw new Xunit.Sdk.XunitException(method + " failed in its process:\n" + Tail(output + err.Result));
		}
		return true;
	}

	static string Tail(string s) { return s.Length > 6000 ? s.Substring(s.Length - 6000) : s; }

	public static int Main(string[] args)
	{
		Type type = Type.GetType(args[0]);
		try {
			type.GetMethod(args[1]).Invoke(Activator.CreateInstance(type), null);
			return 0;
		} catch (TargetInvocationException e) {
			Console.WriteLine(e.InnerException);
			return 1;
		}
	}
}
