/*
 * Sets a ClientClock from the first argument and prints its time before and one second after, then
 * tallies repeated messages among the other arguments and writes the tally to standard output as
 * XML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Xml.Serialization;

namespace DorroRo.WinIEClient.Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			ClientClock clock = new ClientClock();
			clock.OnException += ex => Console.Error.WriteLine(ex.Message);
			Console.WriteLine(clock.CurrentTime.ToString("o"));
			clock.CurrentTime = DateTime.Parse(args[0], CultureInfo.InvariantCulture);
			Thread.Sleep(1000);
			Console.WriteLine(clock.CurrentTime.ToString("o"));

			List<ClientError> errors = new List<ClientError>();
			foreach (string message in args[1..])
			{
				// Find searches linearly by message, so the arguments a b a give two entries, with
				// a holding count 2.
				ClientError error = errors.Find(e => e.Message == message);
				if (error == null)
				{
					errors.Add(new ClientError(message));
				}
				else
				{
					error.Count++;
				}
			}
			new XmlSerializer(typeof(List<ClientError>)).Serialize(Console.Out, errors);
			Console.WriteLine();
		}
	}
}
