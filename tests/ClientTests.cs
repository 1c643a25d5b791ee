/*
 * xUnit checks that ClientClock runs on from a fixed or newly set start, reports setter failures
 * to OnException subscribers, and that ClientError keeps its message and count through XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Xunit;

namespace DorroRo.WinIEClient.Tests
{
	public class ClientTests
	{
		[Fact]
		public void ClockReadsOnFromItsFixedStart()
		{
			DateTime start = new DateTime(2026, 12, 13, 10, 0, 0);
			ClientClock clock = new ClientClock(start);
			Thread.Sleep(200);
			// Only the lower bound checks that time advanced; the one-minute upper bound allows
			// for slow scheduling.
			Assert.InRange(clock.CurrentTime, start.AddMilliseconds(200), start.AddMinutes(1));
		}

		[Fact]
		public void SettingTheTimeRestartsTheCountFromIt()
		{
			ClientClock clock = new ClientClock();
			Thread.Sleep(100);
			// A clock built without a start is expected to read MinValue and not advance until
			// set.
			Assert.Equal(DateTime.MinValue, clock.CurrentTime);
			DateTime first = new DateTime(2026, 12, 13, 10, 0, 0);
			clock.CurrentTime = first;
			Thread.Sleep(500);
			Assert.InRange(clock.CurrentTime, first.AddMilliseconds(500), first.AddMinutes(1));
			DateTime second = new DateTime(2030, 1, 1);
			clock.CurrentTime = second;
			// The 499 ms bound shows the 500 ms counted from first was dropped when second was
			// set.
			Assert.InRange(clock.CurrentTime, second, second.AddMilliseconds(499));
		}

		[Fact]
		public void SetterErrorsReachEverySubscriberUntilRemoved()
		{
			ClientClock clock = new ClientClock();
			// Clearing the private StopWatch field makes the setter throw NullReferenceException,
			// which goes to the handlers.
			typeof(ClientClock).GetField("StopWatch", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(clock, null);
			List<Exception> removed = new List<Exception>();
			List<Exception> kept = new List<Exception>();
			clock.OnException += removed.Add;
			clock.OnException += kept.Add;
			clock.CurrentTime = DateTime.Now;
			// Delegates for the same method on the same list compare equal, so this unsubscribes
			// the earlier removed.Add.
			clock.OnException -= removed.Add;
			clock.CurrentTime = DateTime.Now;
			Assert.IsType<NullReferenceException>(Assert.Single(removed));
			Assert.Equal(2, kept.Count);
		}

		[Fact]
		public void ClientErrorHoldsItsMessageAndCountThroughXml()
		{
			ClientError empty = new ClientError();
			Assert.Equal(("", 0), (empty.Message, empty.Count));
			ClientError error = new ClientError("disk full");
			Assert.Equal(("disk full", 1), (error.Message, error.Count));
			XmlSerializer serializer = new XmlSerializer(typeof(ClientError));
			StringWriter writer = new StringWriter();
			serializer.Serialize(writer, error);
			ClientError read = (ClientError)serializer.Deserialize(new StringReader(writer.ToString()));
			Assert.Equal((error.Message, error.Count), (read.Message, read.Count));
		}
	}
}
