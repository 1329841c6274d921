// The start: dotnet run --project example [-- WIDTH HEIGHT], then one command a line (see Scene.Run).
using System;

public static class Program {
	public static void Main(string[] args) {
		Scene.Build(args.Length == 2 ? int.Parse(args[0]) : 1136, args.Length == 2 ? int.Parse(args[1]) : 640);
		Console.WriteLine("commands: press NAME, tap [X Y], back, wait SECONDS, show [NAME]");
		string line;
		while((line = Console.ReadLine()) != null) {
			try {
				Scene.Run(line);
			} catch(Exception e) {
				Console.WriteLine("error: " + e);
			}
		}
	}
}
