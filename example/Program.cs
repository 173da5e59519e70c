/*
 * Loads the logger config from the JSON file named by the first argument and hands it to
 * LoggerConfigurator. It then logs each input line as severity, category and message until input
 * ends.
 */
#:project ../FilteredLogger.csproj
using Coredian;
using FilteredLogger;
using FilteredLogger.CoreModule;

Core.Config[LoggerConfig.ConfigKey] = new Coredian.Data.Container(File.ReadAllText(args[0]));
var configurator = new LoggerConfigurator();
configurator.InitializeModule(ok => Console.WriteLine("Started: " + ok));
string? line;
while ((line = Console.ReadLine()) != null)
{
	// A limit of 3 keeps spaces in the message: "Error net link down" gives Error, net and "link
	// down".
	var parts = line.Split(' ', 3);
	Log.Write(Enum.Parse<Severity>(parts[0]), parts[1], parts[2]);
}
configurator.DeinitializeModule(() => Console.WriteLine("Stopped"));
