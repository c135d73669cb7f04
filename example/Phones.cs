// The start: does Unity's part for one or more phones, each a copy of the game in its own load context.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using PhotonServer;

public static class Phones {
	public static void Main () {
		Run(Console.In, Console.Out);
	}

	// Runs a command script and returns what it printed.
	public static string Run (string script) {
		StringWriter output = new StringWriter();
		Run(new StringReader(script), output);
		return output.ToString();
	}

	public static void Run (TextReader input, TextWriter output) {
		Server.instance = new Server();
		OrderedDictionary<string, Func<string, string>> phones = new OrderedDictionary<string, Func<string, string>>();
		for (string line; (line = input.ReadLine()) != null; ) {
			string[] words = line.Trim().Split(' ', 2);
			if (words[0] == "" || words[0].StartsWith("#")) continue;
			string rest = words.Length > 1 ? words[1].Trim() : "";
			if (words[0] == "wait") {
				for (int i = int.Parse(rest); i > 0; i--) foreach (Func<string, string> phone in phones.Values) phone("frame");
			}
			else if (words[0] == "server") {
				Server.instance.SetUp(rest == "up");
			}
			else {
				if (!phones.ContainsKey(words[0])) phones[words[0]] = Boot(words[0]);
				output.Write(phones[words[0]](rest));
			}
		}
	}

	// A phone: this assembly and the game's, loaded again in a context of their own.
	static Func<string, string> Boot (string name) {
		Assembly example = new PhoneContext().LoadFromAssemblyName(typeof(Phones).Assembly.GetName());
		return (Func<string, string>)example.GetType("Phone").GetMethod("Boot").Invoke(null, new object[] { name });
	}

	class PhoneContext : AssemblyLoadContext {
		protected override Assembly Load (AssemblyName name) {
			if (name.Name != "Game" && name.Name != typeof(Phones).Assembly.GetName().Name) return null;
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}
}
