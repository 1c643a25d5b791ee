/*
 * Reports a running time as a base DateTime plus the milliseconds a Stopwatch has counted since
 * that base was set. Setting CurrentTime replaces the base and restarts counting, and any
 * exception raised there goes to OnException subscribers instead of the caller.
 */
using System;
using System.Collections.Generic;
namespace DorroRo.WinIEClient
{
	public class ClientClock
	{
		public delegate void OnExceptionEventHandler(Exception ex);

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private OnExceptionEventHandler OnExceptionEvent;

		public event OnExceptionEventHandler OnException
		{
			// Retries the compare-exchange until no other thread has swapped the handler list
			// between reading it and writing the combined one.
			add
			{
				OnExceptionEventHandler current = OnExceptionEvent;
				OnExceptionEventHandler expected;
				do
				{
					expected = current;
					OnExceptionEventHandler updated = (OnExceptionEventHandler)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref OnExceptionEvent, updated, expected);
				}
				while ((object)current != expected);
			}
			remove
			{
				OnExceptionEventHandler current = OnExceptionEvent;
				OnExceptionEventHandler expected;
				do
				{
					expected = current;
					OnExceptionEventHandler updated = (OnExceptionEventHandler)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref OnExceptionEvent, updated, expected);
				}
				while ((object)current != expected);
			}
		}

		private System.Diagnostics.Stopwatch StopWatch = new System.Diagnostics.Stopwatch();

		private DateTime InitialTime = DateTime.MinValue;

		/// <summary>
		/// The stopwatch stays stopped, so CurrentTime reads DateTime.MinValue until it is set.
		/// </summary>
		public ClientClock()
		{
		}

		public ClientClock(DateTime initialTime)
		{
			InitialTime = initialTime;
			StopWatch.Start();
		}

		public DateTime CurrentTime
		{
			get
			{
				// For example, a base of 10:00:00 with 1500 ms elapsed gives 10:00:01.500.
				return InitialTime.AddMilliseconds(StopWatch.ElapsedMilliseconds);
			}
			set
			{
				try
				{
					InitialTime = value;
					// Restart zeroes the count and starts it, including after the parameterless
					// constructor.
					StopWatch.Restart();
				}
				catch (Exception ex)
				{
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					OnExceptionEvent?.Invoke(ex);
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
			}
		}
	}
}
