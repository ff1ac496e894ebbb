/*
 * Main branches on the first argument. In receive mode, an instance of this class is registered as
 * the receiver before the "Example" server is added, and OnMessageReceived prints each message's
 * fields until the sleep ends. Otherwise, a logger for component "Orders" at location "Main"
 * writes three rounds of info, debug and warn lines, then one error.
 */
using System;
using System.Threading;
using com.dalrilia.openkernel.factory;
using com.dalrilia.openkernel.log;
using com.dalrilia.openlog.receiver;

// OpenLog over PMB: "receive <milliseconds>" prints what the application "Example" logs,
// "send" logs a few lines at several levels as "Example".
class Program : OpenLogReceiverInterface
{
	public void OnMessageReceived(OpenLogMessage m)
	{
		Console.WriteLine("{0} {1} [{2}] {3}/{4}: {5}", m.GetTime(), m.GetServer(), m.GetLevel(), m.GetComponent(), m.GetLocation(), m.GetMessage());
	}

	static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "receive")
		{
			OpenLogClientService.SetReceiverInterface(new Program());
			OpenLogClientService.AddServer("Example");
			// The wait defaults to 10000 ms when no duration is given; Main returns as soon as it
			// ends.
			Thread.Sleep(args.Length > 1 ? int.Parse(args[1]) : 10000);
			return;
		}
		IOKLogService service = OKLogFactory.getInstance("Example", false);
		IOKLogger log = service.GetLogger(service.GetComponent("Orders"), "Main");
		for (int i = 1; i <= 3; i++)
		{
			log.Info("order {0} received", i);
			log.Debug("order {0} has {1} lines", i, i * 2);
			log.Warn("order {0} is late", i);
			Thread.Sleep(200);
		}
		log.Error("order {0} failed", 4);
		Thread.Sleep(500);
	}
}
